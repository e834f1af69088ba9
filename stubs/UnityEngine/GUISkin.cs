// Engine stand-in (Unity): the set of named IMGUI styles.
namespace UnityEngine
{
	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle label { get; set; } = Named("label", 3);
		public GUIStyle button { get; set; } = Named("button", 6);
		public GUIStyle box { get; set; } = Named("box", 4);
		public GUIStyle toggle { get; set; } = Named("toggle", 3);
		public GUIStyle textField { get; set; } = Named("textfield", 3);
		public GUIStyle horizontalSlider { get; set; } = Named("horizontalslider", 0);
		public GUIStyle horizontalSliderThumb { get; set; } = Named("horizontalsliderthumb", 0);

		static GUIStyle Named(string aName, int aPadding)
		{
			return new GUIStyle { name = aName, padding = new RectOffset(aPadding, aPadding, aPadding, aPadding) };
		}

		/// <summary>A style by name, case-insensitive; null when the skin has none.</summary>
		public GUIStyle GetStyle(string aName)
		{
			// Only these seven styles are searched; the skin here has no custom styles.
			foreach (GUIStyle lStyle in new[] { label, button, box, toggle, textField, horizontalSlider, horizontalSliderThumb })
			{
				if (string.Equals(lStyle.name, aName, System.StringComparison.OrdinalIgnoreCase))
				{
					return lStyle;
				}
			}
			return null;
		}
	}
}
