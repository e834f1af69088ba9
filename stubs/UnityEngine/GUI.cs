// Engine stand-in (Unity): IMGUI state and the OnGUI passes of a frame (Layout, one per host input, Repaint).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static GUISkin s_Skin;

		public static Color color { get; set; } = Color.white;

		public static Color backgroundColor { get; set; } = Color.white;

		public static Color contentColor { get; set; } = Color.white;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static GUISkin skin
		{
			get { return s_Skin ?? (s_Skin = new GUISkin { name = "GameSkin" }); }
			set { s_Skin = value; }
		}

		public static void Box(Rect aPosition, string aText)
		{
			Box(aPosition, aText, skin.box);
		}

		public static void Box(Rect aPosition, string aText, GUIStyle aStyle)
		{
			// Draws nothing and ignores the style, unlike Unity; the box is only recorded with its
			// text and rect.
			Player.Record("Box", aText, null, aPosition);
		}

		/// <summary>Every running behaviour's OnGUI: a Layout pass, a pass per queued host input, then Repaint.</summary>
		internal static void RunPasses()
		{
			List<MonoBehaviour> lTargets = Player.s_Behaviours.FindAll(aBehaviour => Player.FindMessage(aBehaviour.GetType(), "OnGUI") != null);
			RunPass(lTargets, EventType.Layout, null);
			foreach (Player.GuiInput lInput in Player.s_GuiInputs.ToArray())
			{
				RunPass(lTargets, lInput.m_Type, lInput);
				if (!lInput.m_Done && (lInput.m_Index >= 0 || lInput.m_Text != null))
				{
					Debug.LogWarning("Player: no IMGUI control matched " + (lInput.m_Text != null ? "'" + lInput.m_Text + "'" : "#" + lInput.m_Index) + ".");
				}
			}
			Player.s_GuiInputs.Clear();
			RunPass(lTargets, EventType.Repaint, null);
			Player.s_GuiShown = Player.s_GuiControls.AsReadOnly();
		}

		static void RunPass(List<MonoBehaviour> aTargets, EventType aType, Player.GuiInput aInput)
		{
			Player.s_GuiControls = new List<Player.GuiControl>();
			Player.s_GuiInput = aInput;
			// The mouse position is used as given, with no flip of Input.mousePosition's upward y
			// into the downward y of Unity's Event.mousePosition.
			Event.current = new Event { type = aType, mousePosition = aInput != null ? aInput.m_Mouse : (Vector2)Input.mousePosition };
			foreach (MonoBehaviour lBehaviour in aTargets)
			{
				if (!lBehaviour.m_Running || !lBehaviour.m_Started || lBehaviour.m_Destroyed)
				{
					continue;
				}
				color = Color.white;
				backgroundColor = Color.white;
				contentColor = Color.white;
				matrix = Matrix4x4.identity;
				GUILayoutUtility.BeginPass();
				Player.SendMessage(lBehaviour, "OnGUI");
				if (!GUILayoutUtility.EndPass())
				{
					Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced.");
				}
			}
			Player.s_GuiInput = null;
			Event.current = null;
		}

		internal static void Clear()
		{
			s_Skin = null;
			color = Color.white;
			backgroundColor = Color.white;
			contentColor = Color.white;
			matrix = Matrix4x4.identity;
			Player.s_GuiInputs.Clear();
			Player.s_GuiControls = new List<Player.GuiControl>();
			Player.s_GuiShown = Player.s_GuiControls.AsReadOnly();
		}
	}
}
