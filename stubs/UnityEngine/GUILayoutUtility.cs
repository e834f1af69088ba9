// Engine stand-in (Unity): the IMGUI layout — groups stack controls top to bottom or left to right (no drawing).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayoutUtility
	{
		sealed class Group
		{
			internal string m_Kind;
			internal Rect m_Rect;
			internal bool m_Horizontal;
			internal float m_Cursor;
			internal float m_Extent;
		}

		static readonly Stack<Group> s_Groups = new Stack<Group>();
		static Rect s_LastRect;
		static bool s_Balanced = true;

		/// <summary>The rect of the last control or group.</summary>
		public static Rect GetLastRect()
		{
			return s_LastRect;
		}

		internal static void BeginPass()
		{
			s_Groups.Clear();
			s_Groups.Push(new Group { m_Kind = "Root", m_Rect = new Rect(0f, 0f, Screen.width, Screen.height) });
			s_LastRect = new Rect();
			s_Balanced = true;
		}

		/// <summary>True when every Begin had its End.</summary>
		internal static bool EndPass()
		{
			bool lBalanced = s_Balanced && s_Groups.Count == 1;
			s_Groups.Clear();
			return lBalanced;
		}

		/// <summary>Places a control of the style's size for the content (options override it).</summary>
		internal static Rect Reserve(GUIStyle aStyle, string aText, GUILayoutOption[] aOptions)
		{
			Vector2 lSize = aStyle.CalcSize(new GUIContent(aText));
			if (aStyle.fixedHeight > 0f)
			{
				lSize.y = aStyle.fixedHeight;
			}
			return Reserve(lSize, aOptions);
		}

		internal static Rect Reserve(Vector2 aSize, GUILayoutOption[] aOptions)
		{
			foreach (GUILayoutOption lOption in aOptions ?? new GUILayoutOption[0])
			{
				switch (lOption.m_Kind)
				{
					case GUILayoutOption.Kind.Width: aSize.x = lOption.m_Value; break;
					case GUILayoutOption.Kind.Height: aSize.y = lOption.m_Value; break;
					case GUILayoutOption.Kind.MaxWidth: aSize.x = Mathf.Min(aSize.x, lOption.m_Value); break;
				}
			}
			if (s_Groups.Count == 0)
			{
				return s_LastRect = new Rect(0f, 0f, aSize.x, aSize.y);
			}
			Group lGroup = s_Groups.Peek();
			Rect lRect = lGroup.m_Horizontal
				? new Rect(lGroup.m_Rect.x + lGroup.m_Cursor, lGroup.m_Rect.y, aSize.x, aSize.y)
				: new Rect(lGroup.m_Rect.x, lGroup.m_Rect.y + lGroup.m_Cursor, aSize.x, aSize.y);
			lGroup.m_Cursor += lGroup.m_Horizontal ? aSize.x : aSize.y;
			lGroup.m_Extent = Mathf.Max(lGroup.m_Extent, lGroup.m_Horizontal ? aSize.y : aSize.x);
			return s_LastRect = lRect;
		}

		internal static void Space(float aPixels)
		{
			if (s_Groups.Count > 0)
			{
				s_Groups.Peek().m_Cursor += aPixels;
			}
		}

		/// <summary>Opens a group at aArea, or where the next control of the enclosing group goes.</summary>
		internal static void Begin(string aKind, bool aHorizontal, Rect? aArea)
		{
			Rect lRect;
			if (aArea.HasValue || s_Groups.Count == 0)
			{
				lRect = aArea ?? new Rect();
			}
			else
			{
				Group lParent = s_Groups.Peek();
				lRect = lParent.m_Horizontal
					? new Rect(lParent.m_Rect.x + lParent.m_Cursor, lParent.m_Rect.y, 0f, 0f)
					: new Rect(lParent.m_Rect.x, lParent.m_Rect.y + lParent.m_Cursor, 0f, 0f);
			}
			s_Groups.Push(new Group { m_Kind = aKind, m_Rect = lRect, m_Horizontal = aHorizontal });
		}

		/// <summary>Closes the innermost group, which must be of that kind; the group then takes its place in its parent.</summary>
		internal static void End(string aKind)
		{
			if (s_Groups.Count <= 1 || s_Groups.Peek().m_Kind != aKind)
			{
				s_Balanced = false;
				Debug.LogError("GUI Error: End" + aKind + " without a matching Begin" + aKind + ".");
				return;
			}
			Group lGroup = s_Groups.Pop();
			if (aKind == "Area")
			{
				s_LastRect = lGroup.m_Rect;
				return;
			}
			Vector2 lSize = lGroup.m_Horizontal ? new Vector2(lGroup.m_Cursor, lGroup.m_Extent) : new Vector2(lGroup.m_Extent, lGroup.m_Cursor);
			Reserve(lSize, null);
		}
	}
}
