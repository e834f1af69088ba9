/*
 * Builds Unity sprites and textures from atlas sprite records, and mirrors UI mesh UVs for flipped
 * sprites. CreateSprite gets its texture and rect from CreateSpriteTexture, which either copies a
 * padded region into a new texture or reuses the atlas with the sprite's pixel UV rect, then wraps
 * the result in Sprite.Create. PopulateMesh reads a VertexHelper's vertices, passes them to
 * ModifyVertexBuffer to mirror their UVs around the sprite's center, and writes them back by
 * index. The invisible helpers produce fully transparent texture and sprite objects flagged
 * HideAndDontSave.
 */
using BelmeZa.Extension.Unity;
using System.Collections.Generic;
using UnityEngine;
using BelmeZa.Extension.Dotnet;
using UnityEngine.UI;

namespace BelmeZa
{
	/// <summary>
	/// Atlas maker's extension utility kit
	/// </summary>
	/// <remarks>
	/// Main idea of this utility is to focus Unity Object methods here
	/// iGloo uses AtlasData instead of Unity Sprite object
	/// </remarks>
	internal class ImageIglooUtils
	{
		/// <summary>
		/// Create Unity Sprite from SpriteData
		/// 
		/// This is only way to create Unity Sprite object from an iGloo atlas
		/// </summary>
		public static Sprite CreateSprite( SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, bool aHorizontalFlip = false, bool aVerticalFlip = false )
		{
			// Null sprite data, or a missing or destroyed texture, yields null instead of a
			// sprite.
			if ( aSpriteData.IsNullExt() || !aTexture )
			{
				return null;
			}
			
			Rect lSpriteRect;
			Vector2 lCenterPivot;
			var lTexture = CreateSpriteTexture( aSpriteData, aTexture, out lSpriteRect, out lCenterPivot );
			
			Vector4 lBorder;
			if ( aSpriteData.HasBorder )
			{
				// When the sprite is flipped, the border sides are swapped accordingly
				if ( aHorizontalFlip || aVerticalFlip )
				{
					// Borders are copied into locals so the swaps below leave the sprite data
					// unchanged.
					var l = aSpriteData.m_BorderLeft;
					var r = aSpriteData.m_BorderRight;
					var u = aSpriteData.m_BorderTop;
					var d = aSpriteData.m_BorderBottom;
					
					if ( aHorizontalFlip )
					{
						IglooHelper.Swap( ref l, ref r );
					}
					if ( aVerticalFlip )
					{
						IglooHelper.Swap( ref u, ref d );
					}
					// Unity orders sprite borders as left, bottom, right, top; with left 4 and
					// right 10, a horizontal flip gives (10, d, 4, u).
					lBorder = new Vector4( l, d, r, u );
				}
				else
				{
					lBorder = aSpriteData.Border;
				}
			}
			else
			{
				lBorder = aSpriteData.Border;
			}
			
			// Zero extrude and a FullRect mesh make a plain quad covering the rect.
			var lSprite = Sprite.Create( lTexture, lSpriteRect, lCenterPivot, aPixelPerUnit, 0, SpriteMeshType.FullRect, lBorder );
			if ( lSprite != null )
			{
				lSprite.name = string.Format( "{0} (from Atlas)", aSpriteData.m_Name );
			}						
			return lSprite;
		}
		
		public static Sprite CreateSprite( SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, Vector2 aPivotOverride )
		{
			if ( aSpriteData.IsNull() || !aTexture )
			{
				return null;
			}
			
			Rect lSpriteRect;
			Vector2 lCenterPivot;
			var lTexture = CreateSpriteTexture( aSpriteData, aTexture, out lSpriteRect, out lCenterPivot );
			
			// The caller's pivot replaces the sprite's own, and the border is passed unchanged
			// because this overload takes no flips.
			var lSprite = Sprite.Create( lTexture, lSpriteRect, aPivotOverride, aPixelPerUnit, 0, SpriteMeshType.FullRect, aSpriteData.Border );
			lSprite.name = string.Format( "{0} (from Atlas)", aSpriteData.m_Name );						
			return lSprite;
		}
		
		public static Texture2D CreateSpriteTexture( SpriteData aSpriteData, Texture2D aSourceTexture, out Rect aRect, out Vector2 aPivot )
		{
			Texture2D lTexture;
			if ( aSpriteData.HasPadding )
			{				
				var lTotalWidth = aSpriteData.TotalWidth;
				var lTotalHeight = aSpriteData.TotalHeight;

				// A padded sprite gets a standalone texture of its full padded size.
				lTexture = new Texture2D( lTotalWidth, lTotalHeight, TextureFormat.ARGB32, false );
				var cols = new Color32[lTotalWidth * lTotalHeight];
				
				
				// The sprite's own pixels sit inside this rect, offset by the left and bottom
				// padding; every other pixel is padding.
				var lSpriteRect = new Rect( aSpriteData.m_PaddingLeft, aSpriteData.m_PaddingBottom, aSpriteData.m_UVWidth, aSpriteData.m_UVHeight );
				for( var ix = 0; ix<lTotalWidth; ++ix )
				{
					for ( var iy = 0; iy<lTotalHeight; ++iy )
					{
						if ( lSpriteRect.Contains( new Vector2( ix, iy ) ) )
						{
							// Maps back into the atlas: with PaddingLeft 2 and UVPosX 40, column
							// ix 5 reads atlas column 40 + (5 - 2) = 43.
							var col = aSourceTexture.GetPixel( aSpriteData.m_UVPosX + (ix-aSpriteData.m_PaddingLeft), aSpriteData.m_UVPosY + (iy-aSpriteData.m_PaddingBottom) );
							// Row-major index with iy as the row, which matches the bottom-up row
							// order SetPixels32 expects.
							cols[iy*lTotalWidth + ix] = col;
						}
						else
						{
							// Padding pixels become fully transparent.
							var col = new Color32( 0, 0, 0, 0 );
							cols[iy*lTotalWidth + ix] = col;
						}
					}
				}
				
				lTexture.SetPixels32( cols );
				lTexture.Apply();
				
				// The whole new texture is the sprite's rect.
				aRect = new Rect( 0, 0, lTexture.width, lTexture.height );
			}
			else
			{
				// Without padding the sprite shares the atlas texture and is cut out by its UV
				// rect in pixels.
				lTexture = aSourceTexture;				
				aRect = aSpriteData.UVRect;
			}
			
			aPivot = new Vector2( aSpriteData.m_PivotX, aSpriteData.m_PivotY );			
			return lTexture;
		}
		
		/// <summary>
		/// Create Invisible texture , currently for iGloo it fills <see cref="Color.clear"/>
		/// </summary>
		public static Texture2D CreateInvisibleTexture( int aWidth, int aHeight )
		{
			var texture = new Texture2D(aWidth, aHeight);
			// HideAndDontSave objects are neither saved nor unloaded automatically, so the caller
			// must destroy them.
			texture.hideFlags = HideFlags.HideAndDontSave;
			
			// Clear the texture first
			var pixels = texture.GetPixels32();
			var fillColor = new Color32( 0, 0, 0, 0 );
			for (var i = 0; i < pixels.Length; ++i)
			{
				pixels[i] = fillColor;
			}
			
			texture.SetPixels32( pixels );
			// The second argument drops the CPU-side copy, so the texture can no longer be read or
			// written from script.
			texture.Apply( false, true );
			return texture;
		}
		
		public static Sprite CreateInvisibleSprite( int aWidth, int aHeight )
		{
			var lTexture = CreateInvisibleTexture( aWidth, aHeight );
			// Centered pivot and the default pixels per unit.
			var lSprite = Sprite.Create( lTexture, new Rect(0, 0, aWidth, aHeight ), new Vector2( 0.5f, 0.5f ) );
			lSprite.hideFlags = HideFlags.HideAndDontSave;
			lSprite.name = "InvisibleSprite (iGloo)";
			return lSprite;
		}
		
		
		internal static void ModifyVertexBuffer( ICollection<UIVertex> aVbo, SpriteData aSpriteData, Texture2D aAtlasTexture, bool aHorizontalFlip, bool aVerticalFlip )
		{
			// With no texture or sprite data the buffer is left exactly as it came in.
			if ( aAtlasTexture.IsNullExt() )
			{
				return;				
			}
			if ( aSpriteData.IsNullExt() )
			{
				return;
			}
						
			// Converts the pixel rect to 0..1 UV space; for example, x 64 in a 256-wide atlas
			// becomes 0.25.
			var uv = aSpriteData.UVRect;
			uv.x /= aAtlasTexture.width;
			uv.y /= aAtlasTexture.height;
			uv.width /= aAtlasTexture.width;
			uv.height /= aAtlasTexture.height;
			
			var uvCenter = new Vector2( uv.x + uv.width / 2, uv.y + uv.height / 2 ); // atlas explicitly needs to be border-less, so UV 'sprite' will directly translate into pixels offsets

			// The vertices are copied before the collection is cleared, because the same
			// collection is refilled below in the same order.
			var list = new List<UIVertex>( aVbo );
			
			aVbo.Clear();
			
			for ( var i=0; i<list.Count; ++i ) // 4 if quad
			{
				// Each vertex is rebuilt from simpleVert, so only position, color, normal,
				// tangent, uv0 and uv1 are carried over.
				var avert = UIVertex.simpleVert;
				avert.position = list[i].position;
				avert.color = list[i].color;
				avert.normal = list[i].normal;				
				avert.tangent = list[i].tangent;

				// Original Vertex UVs
				var uv0 = list[i].uv0;
				var uv1 = list[i].uv1;

				// default flipping axis y/x
				if ( aHorizontalFlip ) 
				{ 
					// Mirrors across the center: with center 0.5, u 0.25 becomes 0.25 + 2 * 0.25 =
					// 0.75.
					uv0.x = uv0.x + 2 * (uvCenter.x - uv0.x);
					uv1.x = uv1.x + 2 * (uvCenter.x - uv1.x);
				}
				
				if ( aVerticalFlip ) 
				{
					uv0.y = uv0.y + 2 * (uvCenter.y - uv0.y);
					uv1.y = uv1.y + 2 * (uvCenter.y - uv1.y);
				}
				
				avert.uv0 = uv0;
				avert.uv1 = uv1;
				aVbo.Add(avert);
			}
		}
		
		internal static void PopulateMesh( VertexHelper aVertexHelper, SpriteData aSpriteData, Texture2D aAtlasTexture, bool aHorizontalFlip, bool aVerticalFlip )
		{			
			// currently this method updates whole VertexBuffer object whereas VertexHelper.PopulateUIVertex gives us information of index.
			// also This algorithm does not support Resizing Rect
			if ( aHorizontalFlip || aVerticalFlip )
			{
				var list = new List<UIVertex>();
				// Vertices are read in index order so each list position matches the index later
				// passed to SetUIVertex.
				for ( var i=0; i<aVertexHelper.currentVertCount; ++i)
				{
					var avert = UIVertex.simpleVert;
					aVertexHelper.PopulateUIVertex(ref avert, i);
					list.Add(avert);
				}
				
				// ModifyVertexBuffer re-adds the vertices in their original order, so index i
				// still refers to the same vertex when written back.
				ImageIglooUtils.ModifyVertexBuffer( list, aSpriteData, aAtlasTexture, aHorizontalFlip, aVerticalFlip );
				var myVerts = list.ToArray();
				for ( var i=0; i<myVerts.Length; ++i )
				{
					aVertexHelper.SetUIVertex(myVerts[i], i);
				}
			}
		}
	}
}
