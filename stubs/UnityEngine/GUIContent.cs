// Engine stand-in (Unity): what an IMGUI control shows.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text { get; set; }

		public GUIContent(string aText)
		{
			text = aText ?? "";
		}
	}
}
