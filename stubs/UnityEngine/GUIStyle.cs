// Engine stand-in (Unity): the look of an IMGUI control; CalcSize measures text with a fixed glyph size.
namespace UnityEngine
{
	public class GUIStyle
	{
		/// <summary>Size of the default font, in pixels.</summary>
		const int DEFAULT_FONT_SIZE = 13;

		public string name { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool richText { get; set; }
		public ImagePosition imagePosition { get; set; }
		public RectOffset padding { get; set; } = new RectOffset();
		public RectOffset border { get; set; } = new RectOffset();
		public RectOffset overflow { get; set; } = new RectOffset();
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState focused { get; set; } = new GUIStyleState();

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle aOther)
		{
			name = aOther.name;
			font = aOther.font;
			fontSize = aOther.fontSize;
			fontStyle = aOther.fontStyle;
			fixedWidth = aOther.fixedWidth;
			fixedHeight = aOther.fixedHeight;
			richText = aOther.richText;
			imagePosition = aOther.imagePosition;
			padding = new RectOffset(aOther.padding.left, aOther.padding.right, aOther.padding.top, aOther.padding.bottom);
			border = new RectOffset(aOther.border.left, aOther.border.right, aOther.border.top, aOther.border.bottom);
			overflow = new RectOffset(aOther.overflow.left, aOther.overflow.right, aOther.overflow.top, aOther.overflow.bottom);
			normal = aOther.normal.Copy();
			hover = aOther.hover.Copy();
			focused = aOther.focused.Copy();
		}

		/// <summary>The style of that name in the current skin.</summary>
		public static implicit operator GUIStyle(string aName)
		{
			GUIStyle lStyle = GUI.skin.GetStyle(aName);
			if (lStyle == null)
			{
				Debug.LogError("Unable to find style '" + aName + "' in skin '" + GUI.skin.name + "'");
				return new GUIStyle();
			}
			return lStyle;
		}

		/// <summary>Width and height of the content with padding (a glyph is 0.6 × the font size wide, a line 1.2 × high).</summary>
		public Vector2 CalcSize(GUIContent aContent)
		{
			int lSize = fontSize > 0 ? fontSize : DEFAULT_FONT_SIZE;
			string[] lLines = (aContent == null ? "" : aContent.text ?? "").Split('\n');
			int lLongest = 0;
			foreach (string lLine in lLines)
			{
				lLongest = System.Math.Max(lLongest, lLine.Length);
			}
			return new Vector2(
				fixedWidth > 0f ? fixedWidth : lLongest * lSize * 0.6f + padding.horizontal,
				lLines.Length * lSize * 1.2f + padding.vertical);
		}

		public override string ToString()
		{
			return name;
		}
	}
}
