using UnityEngine.UI;

namespace BelmeZa
{
	/// <summary>
	/// Sprite state data : Contains the sprites referencing the iGloo atlas
	/// </summary>
	/// <remarks>
	/// Image Extension system, it is inspired by Image Texture swap opensources inspector
	/// https://bitbucket.org/Unity-Technologies/ui/wiki/Image%20Texture%20Swap
	/// </remarks>
	public struct SpriteStateData
	{
		/// <summary>
		/// A null SpriteData means this state has no sprite; the loader leaves that slot empty.
		/// </summary>
		public SpriteData HighlightedSpriteData { get; set; }

		public SpriteData PressedSpriteData { get; set; }

		public SpriteData DisabledSpriteData { get; set; }
	}
}
