// Engine stand-in (Unity UI): the tint of each selection state.
using System;

namespace UnityEngine.UI
{
	/// <summary>
	/// Colours per state, a multiplier applied to them and the fade time.
	/// </summary>
	[Serializable]
	public struct ColorBlock
	{
		public Color normalColor { get; set; }

		public Color highlightedColor { get; set; }

		public Color pressedColor { get; set; }

		public Color disabledColor { get; set; }

		public float colorMultiplier { get; set; }

		public float fadeDuration { get; set; }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				ColorBlock lBlock = new ColorBlock();
				lBlock.normalColor = new Color(1f, 1f, 1f, 1f);
				lBlock.highlightedColor = new Color(0.95f, 0.95f, 0.95f, 1f);
				lBlock.pressedColor = new Color(0.8f, 0.8f, 0.8f, 1f);
				lBlock.disabledColor = new Color(0.8f, 0.8f, 0.8f, 0.5f);
				lBlock.colorMultiplier = 1f;
				lBlock.fadeDuration = 0.1f;
				return lBlock;
			}
		}
	}
}
