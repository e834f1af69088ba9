// Engine stand-in (Unity): IMGUI layout controls; each records what it shows and returns what the host put in.
namespace UnityEngine
{
	public static class GUILayout
	{
		#region Options

		public static GUILayoutOption Width(float aWidth) { return new GUILayoutOption(GUILayoutOption.Kind.Width, aWidth); }
		public static GUILayoutOption Height(float aHeight) { return new GUILayoutOption(GUILayoutOption.Kind.Height, aHeight); }
		public static GUILayoutOption MaxWidth(float aMaxWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, aMaxWidth); }

		#endregion

		#region Groups

		public static void BeginArea(Rect aScreenRect) { GUILayoutUtility.Begin("Area", false, aScreenRect); }
		/// <summary>
		/// Text, image, content and style are ignored here, unlike Unity, which draws them behind
		/// the area.
		/// </summary>
		public static void BeginArea(Rect aScreenRect, string aText) { BeginArea(aScreenRect); }
		public static void BeginArea(Rect aScreenRect, Texture aImage) { BeginArea(aScreenRect); }
		public static void BeginArea(Rect aScreenRect, GUIContent aContent) { BeginArea(aScreenRect); }
		public static void BeginArea(Rect aScreenRect, GUIStyle aStyle) { BeginArea(aScreenRect); }
		public static void BeginArea(Rect aScreenRect, string aText, GUIStyle aStyle) { BeginArea(aScreenRect); }
		public static void BeginArea(Rect aScreenRect, Texture aImage, GUIStyle aStyle) { BeginArea(aScreenRect); }
		public static void BeginArea(Rect aScreenRect, GUIContent aContent, GUIStyle aStyle) { BeginArea(aScreenRect); }
		public static void EndArea() { GUILayoutUtility.End("Area"); }

		/// <summary>
		/// Options and style are ignored here; the group's size comes only from the controls inside
		/// it.
		/// </summary>
		public static void BeginHorizontal(params GUILayoutOption[] aOptions) { GUILayoutUtility.Begin("Horizontal", true, null); }
		public static void BeginHorizontal(GUIStyle aStyle, params GUILayoutOption[] aOptions) { BeginHorizontal(aOptions); }
		public static void BeginHorizontal(string aText, GUIStyle aStyle, params GUILayoutOption[] aOptions) { BeginHorizontal(aOptions); }
		public static void BeginHorizontal(Texture aImage, GUIStyle aStyle, params GUILayoutOption[] aOptions) { BeginHorizontal(aOptions); }
		public static void BeginHorizontal(GUIContent aContent, GUIStyle aStyle, params GUILayoutOption[] aOptions) { BeginHorizontal(aOptions); }
		public static void EndHorizontal() { GUILayoutUtility.End("Horizontal"); }

		public static void BeginVertical(params GUILayoutOption[] aOptions) { GUILayoutUtility.Begin("Vertical", false, null); }
		public static void BeginVertical(GUIStyle aStyle, params GUILayoutOption[] aOptions) { BeginVertical(aOptions); }
		public static void BeginVertical(string aText, GUIStyle aStyle, params GUILayoutOption[] aOptions) { BeginVertical(aOptions); }
		public static void BeginVertical(Texture aImage, GUIStyle aStyle, params GUILayoutOption[] aOptions) { BeginVertical(aOptions); }
		public static void BeginVertical(GUIContent aContent, GUIStyle aStyle, params GUILayoutOption[] aOptions) { BeginVertical(aOptions); }
		public static void EndVertical() { GUILayoutUtility.End("Vertical"); }

		/// <summary>Returns the scroll position (the host doesn't scroll).</summary>
		public static Vector2 BeginScrollView(Vector2 aScrollPosition, params GUILayoutOption[] aOptions)
		{
			GUILayoutUtility.Begin("ScrollView", false, null);
			return aScrollPosition;
		}

		public static Vector2 BeginScrollView(Vector2 aScrollPosition, bool aAlwaysShowHorizontal, bool aAlwaysShowVertical, params GUILayoutOption[] aOptions) { return BeginScrollView(aScrollPosition, aOptions); }
		public static Vector2 BeginScrollView(Vector2 aScrollPosition, GUIStyle aHorizontalScrollbar, GUIStyle aVerticalScrollbar, params GUILayoutOption[] aOptions) { return BeginScrollView(aScrollPosition, aOptions); }
		public static Vector2 BeginScrollView(Vector2 aScrollPosition, GUIStyle aStyle) { return BeginScrollView(aScrollPosition); }
		public static Vector2 BeginScrollView(Vector2 aScrollPosition, GUIStyle aStyle, params GUILayoutOption[] aOptions) { return BeginScrollView(aScrollPosition, aOptions); }
		public static Vector2 BeginScrollView(Vector2 aScrollPosition, bool aAlwaysShowHorizontal, bool aAlwaysShowVertical, GUIStyle aHorizontalScrollbar, GUIStyle aVerticalScrollbar, params GUILayoutOption[] aOptions) { return BeginScrollView(aScrollPosition, aOptions); }
		public static Vector2 BeginScrollView(Vector2 aScrollPosition, bool aAlwaysShowHorizontal, bool aAlwaysShowVertical, GUIStyle aHorizontalScrollbar, GUIStyle aVerticalScrollbar, GUIStyle aBackground, params GUILayoutOption[] aOptions) { return BeginScrollView(aScrollPosition, aOptions); }
		public static void EndScrollView() { GUILayoutUtility.End("ScrollView"); }

		public static void Space(float aPixels) { GUILayoutUtility.Space(aPixels); }
		/// <summary>
		/// Takes no room here, unlike Unity, where it grows to fill the group's free space.
		/// </summary>
		public static void FlexibleSpace() { }

		#endregion

		#region Controls

		/// <summary>
		/// Draws nothing: the label is only recorded with its text and rect, and the style serves
		/// only to size it.
		/// </summary>
		public static void Label(string aText, GUIStyle aStyle, params GUILayoutOption[] aOptions)
		{
			Player.Record("Label", aText, null, GUILayoutUtility.Reserve(aStyle, aText, aOptions));
		}

		public static void Box(string aText, GUIStyle aStyle, params GUILayoutOption[] aOptions)
		{
			Player.Record("Box", aText, null, GUILayoutUtility.Reserve(aStyle, aText, aOptions));
		}

		/// <summary>True in the pass of a host click on it.</summary>
		public static bool Button(string aText, GUIStyle aStyle, params GUILayoutOption[] aOptions)
		{
			return (bool)Player.Record("Button", aText, false, GUILayoutUtility.Reserve(aStyle, aText, aOptions));
		}

		public static bool Toggle(bool aValue, string aText, GUIStyle aStyle, params GUILayoutOption[] aOptions)
		{
			return (bool)Player.Record("Toggle", aText, aValue, GUILayoutUtility.Reserve(aStyle, aText, aOptions));
		}

		public static string TextField(string aText, GUIStyle aStyle, params GUILayoutOption[] aOptions)
		{
			return (string)Player.Record("TextField", aText, aText, GUILayoutUtility.Reserve(aStyle, aText, aOptions));
		}

		/// <summary>The host's value is clamped between the ends.</summary>
		public static float HorizontalSlider(float aValue, float aLeftValue, float aRightValue, GUIStyle aSlider, GUIStyle aThumb, params GUILayoutOption[] aOptions)
		{
			// Sized from the slider style's fixed size or 100 by 12 pixels; the thumb style is
			// ignored.
			Vector2 lSize = new Vector2(aSlider.fixedWidth > 0f ? aSlider.fixedWidth : 100f, aSlider.fixedHeight > 0f ? aSlider.fixedHeight : 12f);
			float lValue = (float)Player.Record("HorizontalSlider", null, aValue, GUILayoutUtility.Reserve(lSize, aOptions));
			return lValue == aValue ? aValue : Mathf.Clamp(lValue, Mathf.Min(aLeftValue, aRightValue), Mathf.Max(aLeftValue, aRightValue));
		}

		#endregion
	}
}
