// Engine stand-in (Unity): keyboard and mouse state; the host presses keys with Player.PressKey / ReleaseKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		/// <summary>Presses (true) and releases (false) that take effect on the next frame.</summary>
		internal static readonly List<KeyValuePair<KeyCode, bool>> s_Pending = new List<KeyValuePair<KeyCode, bool>>();
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetKey(KeyCode aKey)
		{
			return s_Held.Contains(aKey);
		}

		/// <summary>True on the frame the key went down only.</summary>
		public static bool GetKeyDown(KeyCode aKey)
		{
			return s_Down.Contains(aKey);
		}

		public static bool GetKeyUp(KeyCode aKey)
		{
			return s_Up.Contains(aKey);
		}

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Up.Clear();
			foreach (KeyValuePair<KeyCode, bool> lChange in s_Pending)
			{
				if (lChange.Value && s_Held.Add(lChange.Key))
				{
					s_Down.Add(lChange.Key);
				}
				else if (!lChange.Value && s_Held.Remove(lChange.Key))
				{
					s_Up.Add(lChange.Key);
				}
			}
			s_Pending.Clear();
		}

		internal static void Clear()
		{
			s_Pending.Clear();
			s_Held.Clear();
			s_Down.Clear();
			s_Up.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
