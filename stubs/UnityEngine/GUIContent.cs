// Engine stand-in (Unity): what an IMGUI control shows.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text { get; set; }

		public Texture image { get; set; }

		public string tooltip { get; set; }

		public GUIContent() : this("")
		{
		}

		public GUIContent(string aText)
		{
			text = aText ?? "";
			tooltip = "";
		}

		public GUIContent(Texture aImage) : this("")
		{
			image = aImage;
		}

		public static GUIContent none
		{
			get { return new GUIContent(""); }
		}
	}
}
