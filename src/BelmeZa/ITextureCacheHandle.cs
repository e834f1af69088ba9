using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// Used to preload Packed Texture with ITexture object.
	/// Normally we'll pass ITexture which is CompressedTexture, but also we should be able to increment load progress.
	/// </summary>
	internal interface ITextureCacheHandle : IAtlasMakerCacheHandle<Texture2D>
	{
		/// <summary>
		/// Describes the atlas the cached texture was packed from.
		/// </summary>
		AtlasData AtlasData { get; }
	}
}
