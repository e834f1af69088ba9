// Engine stand-in (Unity): the look of a GUI style in one state.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;

		public Texture2D background { get; set; }

		internal GUIStyleState Copy()
		{
			return new GUIStyleState { textColor = textColor, background = background };
		}
	}
}
