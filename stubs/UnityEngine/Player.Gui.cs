// Engine stand-in (Unity): the host's IMGUI entries — read what OnGUI showed, click a control, set a field.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace UnityEngine
{
	public static partial class Player
	{
		/// <summary>One IMGUI control as OnGUI showed it.</summary>
		public sealed class GuiControl
		{
			/// <summary>"Label", "Box", "Button", "Toggle", "TextField" or "HorizontalSlider".</summary>
			public string Kind { get; internal set; }

			/// <summary>Its text (a TextField's text is its value; a slider has none).</summary>
			public string Text { get; internal set; }

			/// <summary>Toggle: bool, TextField: string, HorizontalSlider: float; null for the others.</summary>
			public object Value { get; internal set; }

			public Rect Rect { get; internal set; }

			public override string ToString()
			{
				return Kind + " '" + Text + "'" + (Value == null ? "" : " = " + Value);
			}
		}

		internal sealed class GuiInput
		{
			internal EventType m_Type;
			internal Vector2 m_Mouse;
			internal int m_Index = -1;
			internal string m_Text;
			internal bool m_Click;
			internal object m_Value;
			internal bool m_AfterLabel;
			internal bool m_Done;
		}

		internal static readonly List<GuiInput> s_GuiInputs = new List<GuiInput>();
		internal static GuiInput s_GuiInput;
		internal static List<GuiControl> s_GuiControls = new List<GuiControl>();
		internal static ReadOnlyCollection<GuiControl> s_GuiShown = s_GuiControls.AsReadOnly();

		/// <summary>The controls the last frame's Repaint pass showed, in order (all behaviours' OnGUI).</summary>
		public static IList<GuiControl> GuiControls
		{
			get { return s_GuiShown; }
		}

		/// <summary>Next frame: the first Button (returns true) or Toggle (flips) with this text is clicked.</summary>
		public static void Click(string aText)
		{
			s_GuiInputs.Add(new GuiInput { m_Type = EventType.MouseUp, m_Text = aText, m_Click = true });
		}

		/// <summary>Next frame: the Button or Toggle at this index of GuiControls is clicked.</summary>
		public static void Click(int aIndex)
		{
			s_GuiInputs.Add(new GuiInput { m_Type = EventType.MouseUp, m_Index = aIndex, m_Click = true });
		}

		/// <summary>
		/// Next frame: the first Toggle, TextField or HorizontalSlider whose text is aText, or else the first one
		/// after a control showing aText (e.g. its label), returns aValue.
		/// </summary>
		public static void SetValue(string aText, object aValue)
		{
			s_GuiInputs.Add(new GuiInput { m_Type = EventType.KeyDown, m_Text = aText, m_Value = aValue });
		}

		/// <summary>Next frame: the Toggle, TextField or HorizontalSlider at this index of GuiControls returns aValue.</summary>
		public static void SetValue(int aIndex, object aValue)
		{
			s_GuiInputs.Add(new GuiInput { m_Type = EventType.KeyDown, m_Index = aIndex, m_Value = aValue });
		}

		/// <summary>Next frame: an OnGUI pass with a left MouseDown event at this GUI position.</summary>
		public static void MouseDown(Vector2 aPosition)
		{
			s_GuiInputs.Add(new GuiInput { m_Type = EventType.MouseDown, m_Mouse = aPosition });
		}

		public static void SetScreen(int aWidth, int aHeight, float aDpi)
		{
			Screen.width = aWidth;
			Screen.height = aHeight;
			Screen.dpi = aDpi;
		}

		/// <summary>Records a control of this pass; returns the host's input when it targets it, else aValue.</summary>
		internal static object Record(string aKind, string aText, object aValue, Rect aRect)
		{
			int lIndex = s_GuiControls.Count;
			object lResult = aValue;
			GuiInput lInput = s_GuiInput;
			if (lInput != null && !lInput.m_Done && (lInput.m_Index >= 0 || lInput.m_Text != null))
			{
				bool lKind = lInput.m_Click ? aKind == "Button" || aKind == "Toggle" : aKind == "Toggle" || aKind == "TextField" || aKind == "HorizontalSlider";
				bool lHit = lKind && (lInput.m_Index >= 0 ? lIndex == lInput.m_Index : aText == lInput.m_Text || (!lInput.m_Click && lInput.m_AfterLabel));
				if (lHit)
				{
					lInput.m_Done = true;
					lResult = lInput.m_Click ? (aValue is bool && aKind == "Toggle" ? !(bool)aValue : (object)true)
						: Convert.ChangeType(lInput.m_Value, aKind == "Toggle" ? typeof(bool) : aKind == "TextField" ? typeof(string) : typeof(float), CultureInfo.InvariantCulture);
				}
				else if (!lInput.m_Click && aText == lInput.m_Text)
				{
					lInput.m_AfterLabel = true;
				}
			}
			s_GuiControls.Add(new GuiControl { Kind = aKind, Text = aText, Value = aValue, Rect = aRect });
			return lResult;
		}
	}
}
