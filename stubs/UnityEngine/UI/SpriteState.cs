// Engine stand-in (Unity UI): the sprite of each selection state for a sprite swap.
using System;

namespace UnityEngine.UI
{
	/// <summary>
	/// Sprites shown while highlighted, pressed or disabled; null keeps the image's own sprite.
	/// </summary>
	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }

		public Sprite pressedSprite { get; set; }

		public Sprite disabledSprite { get; set; }
	}
}
