using UnityEngine;
using System.Text;

namespace BelmeZa
{
	/// <summary>
	/// We have Unity Sprite on top of a Unity build-in atlas
	/// We can create a sub-texture from this big atlas (CreateSpriteTexture, with UVRect) 
	/// and create a new Sprite from this texture. We need flips, Pivot or even both for a Sprite.
	/// 
	/// If the request (which are flips or pivot modification) have been ran previously,
	/// We must use the preloaded Sprite, because we cannot afford to create a now sprite at runtime :p that will create a lag.
	/// So the aim of this Class is :
	/// - fetch a Sprite associated with ITextureCacheHandle. The handle have the link with atlas, texture and sprites
	/// - Create a new Sprite from and atlas sub-texture and store it into the TextureCacheData
	/// - Get the Spite from TextureCacheData
	/// </summary>
	internal interface ICacheSpriteHandleStorage
	{
		/// <summary>
		/// Stores one sprite variant of a single atlas entry, keyed by its flip flags and pivot.
		/// </summary>
		void Add( AbstractAtlasMakerCacheHandle<Sprite> aHandle );

		/// <summary>
		/// Looks for an existing variant with exactly these flips and pivot so a matching sprite is
		/// reused rather than built again at runtime; the result may be null when no variant
		/// matches.
		/// </summary>
		AbstractAtlasMakerCacheHandle<Sprite> Find( bool aHorizontalFlip, bool aVerticalFlip, Vector2 aPivotOverride );

		
		/// <summary>
		/// Releases every stored handle; the storage is empty afterwards.
		/// </summary>
		void ReleaseAll();

		void DebugPrintInfos( StringBuilder aStringBuilder );
	}
}
