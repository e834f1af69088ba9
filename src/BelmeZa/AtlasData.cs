/*
 * Describes one packed atlas: its texture reference, its pixels per unit and the sprite regions
 * inside it, with lookup of a sprite by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BelmeZa
{
	public class AtlasData : ScriptableObject
	{
		public const int DEFAULT_PIXEL_PER_UNIT = 100;

		public RData m_Texture;

		public AtlasGenerationState m_State;

		public int m_PixelUnits = DEFAULT_PIXEL_PER_UNIT;

		public string m_AtlasConfig = string.Empty;

		public string m_PackerType = string.Empty;

		public List<SpriteData> m_Sprites = new List<SpriteData>();

		[NonSerialized]
		public int m_UseCount;

		private Dictionary<string, SpriteData> m_SpriteMap;

		public Vector2 GetSize()
		{
			// When the texture reference is not available, the size reads as zero and the texture
			// is never touched.
			if (!m_Texture.IsAvailable)
			{
				return Vector2.zero;
			}
			Texture2D texture2D = (Texture2D)m_Texture.target;
			return new Vector2(texture2D.width, texture2D.height);
		}

		public SpriteData FindSpriteData(string aName)
		{
			SpriteData value;
			// In the editor the list is searched linearly on each call, so edits to m_Sprites show
			// at once. Elsewhere a name map is built once on first lookup and never refreshed
			// afterwards. Duplicate names make Add throw there.
			if (Application.isEditor)
			{
				return m_Sprites.Find((SpriteData aX) => aX.m_Name == aName);
			}
			if (m_SpriteMap == null)
			{
				m_SpriteMap = new Dictionary<string, SpriteData>();
				foreach (SpriteData sprite in m_Sprites)
				{
					m_SpriteMap.Add(sprite.m_Name, sprite);
				}
			}
			m_SpriteMap.TryGetValue(aName, out value);
			return value;
		}
	}
}
