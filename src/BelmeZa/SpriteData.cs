/*
 * Serializable description of one sprite inside an atlas texture: its pixel rectangle, pivot,
 * borders, padding and rotation. Helpers set, copy, scale and compare these values.
 */
using System;
using BelmeZa.Extension.Dotnet;
using UnityEngine;

namespace BelmeZa
{
	[Serializable]
	public class SpriteData
	{
		public string m_Name = string.Empty;

		public string m_GUIDSprite = string.Empty;

		public int m_UVPosX;

		public int m_UVPosY;

		public int m_UVWidth;

		public int m_UVHeight;

		public int m_PivotX;

		public int m_PivotY;

		public int m_BorderBottom;

		public int m_BorderLeft;

		public int m_BorderRight;

		public int m_BorderTop;

		public int m_PaddingBottom;

		public int m_PaddingLeft;

		public int m_PaddingRight;

		public int m_PaddingTop;

		public Vector3 m_Rotation = Vector3.zero;

		public bool HasBorder
		{
			get
			{
				// OR-ing the four values is non-zero when any one is non-zero; borders of 0, 0, 4,
				// 0 give 4 and so true. Negative values count as well.
				return (m_BorderLeft | m_BorderRight | m_BorderTop | m_BorderBottom) != 0;
			}
		}

		public bool HasPadding
		{
			get
			{
				return (m_PaddingLeft | m_PaddingRight | m_PaddingTop | m_PaddingBottom) != 0;
			}
		}

		public int TotalWidth
		{
			get
			{
				// Adds the padding around the region: 2 left and 3 right around a 10-pixel width
				// gives 15.
				return m_PaddingLeft + m_UVWidth + m_PaddingRight;
			}
		}

		public int TotalHeight
		{
			get
			{
				return m_PaddingTop + m_UVHeight + m_PaddingBottom;
			}
		}

		public Rect UVRect
		{
			get
			{
				return new Rect(m_UVPosX, m_UVPosY, m_UVWidth, m_UVHeight);
			}
			set
			{
				// The int casts truncate toward zero, so an x of 10.9 is stored as 10 and -0.5 as
				// 0.
				SetRect((int)value.x, (int)value.y, (int)value.width, (int)value.height);
			}
		}

		public Vector4 Border
		{
			get
			{
				// The components run left, bottom, right, top, the same order as the parameters of
				// SetBorder and the order Unity uses for sprite borders.
				return new Vector4(m_BorderLeft, m_BorderBottom, m_BorderRight, m_BorderTop);
			}
		}

		public void SetRect(int aPosX, int aPosY, int aWidth, int aHeight)
		{
			m_UVPosX = aPosX;
			m_UVPosY = aPosY;
			m_UVWidth = aWidth;
			m_UVHeight = aHeight;
		}

		public void SetPadding(int aLeft, int aBottom, int aRight, int aTop)
		{
			m_PaddingLeft = aLeft;
			m_PaddingBottom = aBottom;
			m_PaddingRight = aRight;
			m_PaddingTop = aTop;
		}

		public void SetBorder(int aLeft, int aBottom, int aRight, int aTop)
		{
			m_BorderLeft = aLeft;
			m_BorderBottom = aBottom;
			m_BorderRight = aRight;
			m_BorderTop = aTop;
		}

		public void CopyFrom(SpriteData aSpriteData)
		{
			// Copies every field, including name and GUID, so afterwards IsEqual holds against the
			// source.
			m_Name = aSpriteData.m_Name;
			m_GUIDSprite = aSpriteData.m_GUIDSprite;
			m_PivotX = aSpriteData.m_PivotX;
			m_PivotY = aSpriteData.m_PivotY;
			m_UVPosX = aSpriteData.m_UVPosX;
			m_UVPosY = aSpriteData.m_UVPosY;
			m_UVWidth = aSpriteData.m_UVWidth;
			m_UVHeight = aSpriteData.m_UVHeight;
			m_BorderLeft = aSpriteData.m_BorderLeft;
			m_BorderRight = aSpriteData.m_BorderRight;
			m_BorderTop = aSpriteData.m_BorderTop;
			m_BorderBottom = aSpriteData.m_BorderBottom;
			m_PaddingLeft = aSpriteData.m_PaddingLeft;
			m_PaddingRight = aSpriteData.m_PaddingRight;
			m_PaddingTop = aSpriteData.m_PaddingTop;
			m_PaddingBottom = aSpriteData.m_PaddingBottom;
			m_Rotation = aSpriteData.m_Rotation;
		}

		public void CopyBorderFrom(SpriteData aSpriteData)
		{
			// Only the borders change; name, rectangle, pivot and padding stay as they are.
			m_BorderLeft = aSpriteData.m_BorderLeft;
			m_BorderRight = aSpriteData.m_BorderRight;
			m_BorderTop = aSpriteData.m_BorderTop;
			m_BorderBottom = aSpriteData.m_BorderBottom;
		}

		public void CopyBorderFrom(SpriteData aSpriteData, float aRatio)
		{
			// Scales each border and rounds to the nearest integer, with halves going to even. At
			// a ratio of 0.5, a border of 5 gives 2.5 and then 2, while 7 gives 3.5 and then 4.
			m_BorderLeft = Mathf.RoundToInt(aSpriteData.m_BorderLeft * aRatio);
			m_BorderRight = Mathf.RoundToInt(aSpriteData.m_BorderRight * aRatio);
			m_BorderTop = Mathf.RoundToInt(aSpriteData.m_BorderTop * aRatio);
			m_BorderBottom = Mathf.RoundToInt(aSpriteData.m_BorderBottom * aRatio);
		}

		public bool IsEqual(SpriteData aSpriteData)
		{
			// Compares field by field. Unity's Vector3 equality allows a small tolerance, so
			// nearly equal rotations compare as equal, and a null argument throws.
			return m_Name == aSpriteData.m_Name && m_GUIDSprite == aSpriteData.m_GUIDSprite && m_UVPosX == aSpriteData.m_UVPosX && m_UVPosY == aSpriteData.m_UVPosY && m_UVWidth == aSpriteData.m_UVWidth && m_UVHeight == aSpriteData.m_UVHeight && m_PivotX == aSpriteData.m_PivotX && m_PivotY == aSpriteData.m_PivotY && m_BorderBottom == aSpriteData.m_BorderBottom && m_BorderLeft == aSpriteData.m_BorderLeft && m_BorderRight == aSpriteData.m_BorderRight && m_BorderTop == aSpriteData.m_BorderTop && m_PaddingBottom == aSpriteData.m_PaddingBottom && m_PaddingLeft == aSpriteData.m_PaddingLeft && m_PaddingRight == aSpriteData.m_PaddingRight && m_PaddingTop == aSpriteData.m_PaddingTop && m_Rotation == aSpriteData.m_Rotation;
		}
	}
}
