using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BelmeZa
{
	/// <summary>
	/// One row of DisplayUGui: the cheat's title, one cell per parameter (a property cheat has one,
	/// holding the property's value) and a last cell that runs the cheat. Left and Right move
	/// between the cells. Submit on a parameter cell flips a bool, or opens the number or word
	/// keyboard to type the value; the row stays selected until the keyboard answers. Submit on the
	/// last cell runs the cheat with the values entered.
	/// </summary>
	public class CheatLineDisplay : MonoBehaviour
	{
		#region Static members
		static readonly float DPI_REF = 96;
		static readonly float TITLE_PHYSICAL_WIDTH = 200 / DPI_REF;
		static readonly float CELL_PHYSICAL_WIDTH = 80 / DPI_REF;

		static readonly Color CELL_COLOR = new Color(0.2f, 0.2f, 0.2f, 1f);
		static readonly Color CELL_FOCUS_COLOR = Color.gray;
		#endregion

		#region Members
		DisplayUGui m_Display;
		AbstractCheatManager.MethodCheat m_MethodCheat;
		Type[] m_ParameterTypes;

		readonly List<Image> m_Cells = new List<Image>();
		readonly List<Text> m_CellTexts = new List<Text>();
		int m_CurrentCell;

		bool m_IsSelected;
		CheatKeyboard m_Keyboard;
		#endregion

		#region Methods
		/// <summary>
		/// Builds the row. Empty method parameters get their default (a slider's default value), and
		/// a property cell reads the property's current value.
		/// </summary>
		public void Init(DisplayUGui aDisplay, AbstractCheatManager.MethodCheat aMethodCheat)
		{
			m_Display = aDisplay;
			m_MethodCheat = aMethodCheat;
			DisplayUGui.CreateText("Title", transform, aMethodCheat.m_Cheat.Title);

			object[] lValues = aMethodCheat.m_ParameterValue;
			if (aMethodCheat.IsPropertyCheat)
			{
				m_ParameterTypes = new[] { aMethodCheat.m_Get.ReturnType };
				lValues[0] = aMethodCheat.m_Get.Invoke(null, null);
			}
			else
			{
				m_ParameterTypes = Array.ConvertAll(aMethodCheat.m_Set.GetParameters(), x => x.ParameterType);
				for (int i = 0; i < lValues.Length; i++)
				{
					if (lValues[i] == null)
						lValues[i] = GetDefaultValue(m_ParameterTypes[i]);
				}
			}

			for (int i = 0; i <= m_ParameterTypes.Length; i++)
			{
				Image lCell = DisplayUGui.CreateImage("Cell" + i, transform, CELL_COLOR);
				lCell.transform.localPosition = new Vector3((TITLE_PHYSICAL_WIDTH + i * CELL_PHYSICAL_WIDTH) * Screen.dpi, 0f, 0f);
				m_Cells.Add(lCell);
				m_CellTexts.Add(DisplayUGui.CreateText("Text", lCell.transform, string.Empty));
			}
			m_CellTexts[m_ParameterTypes.Length].text = GetRunText();
			Refresh();
		}

		public void OnSubmit(BaseEventData aEventData)
		{
			if (m_CurrentCell == m_ParameterTypes.Length)
			{
				Run();
				return;
			}

			int lCell = m_CurrentCell;
			Type lType = m_ParameterTypes[lCell];
			if (lType == typeof(bool))
			{
				m_MethodCheat.m_ParameterValue[lCell] = !(bool)m_MethodCheat.m_ParameterValue[lCell];
				Refresh();
				return;
			}

			m_Keyboard = lType == typeof(string) ? CheatControllerInput.s_WordKeyboard : CheatControllerInput.s_NumKeyboard;
			if (m_Keyboard == null)
				return;

			m_IsSelected = true;
			m_Keyboard.AllowFloatingPoint = lType == typeof(float);
			m_Keyboard.RequestInput(x => OnInput(lCell, x), x => ParseValue(x, lType) != null, Convert.ToString(m_MethodCheat.m_ParameterValue[lCell], CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Cancels the keyboard the row is waiting on.
		/// </summary>
		public void OnCancel(BaseEventData aEventData)
		{
			if (m_IsSelected)
				m_Keyboard.Cancel();
			m_IsSelected = false;
		}

		/// <summary>
		/// Left and Right move between the cells. Returns false for a move the row can't use: Right
		/// on the last cell, Up or Down. While selected, the row keeps every move.
		/// </summary>
		public bool OnMove(AxisEventData aEventData)
		{
			if (m_IsSelected)
				return true;

			switch (aEventData.moveDir)
			{
				case MoveDirection.Left:
					m_CurrentCell = Mathf.Max(0, m_CurrentCell - 1);
					break;
				case MoveDirection.Right:
					if (m_CurrentCell >= m_Cells.Count - 1)
						return false;
					m_CurrentCell++;
					break;
				default:
					return false;
			}
			Refresh();
			return true;
		}

		public bool GetIsSelected()
		{
			return m_IsSelected;
		}

		/// <summary>
		/// Invokes the cheat with the values entered; a property cell then reads the value back.
		/// </summary>
		void Run()
		{
			m_MethodCheat.m_Set.Invoke(null, m_MethodCheat.m_ParameterValue);
			if (m_MethodCheat.IsPropertyCheat)
				m_MethodCheat.m_ParameterValue[0] = m_MethodCheat.m_Get.Invoke(null, null);
			Refresh();
		}

		/// <summary>
		/// The keyboard's answer: the typed text, or null when cancelled.
		/// </summary>
		void OnInput(int aCell, string aText)
		{
			m_IsSelected = false;
			if (aText != null)
				m_MethodCheat.m_ParameterValue[aCell] = ParseValue(aText, m_ParameterTypes[aCell]);
			Refresh();
			m_Display.RevertSelectionColor();
		}

		/// <summary>
		/// The typed text as the parameter's type, or null when it doesn't parse or lies outside
		/// a slider's range.
		/// </summary>
		object ParseValue(string aText, Type aType)
		{
			try
			{
				object lValue = Convert.ChangeType(aText, aType, CultureInfo.InvariantCulture);
				CheatSliderAttribute lSlider = m_MethodCheat.m_Cheat as CheatSliderAttribute;
				if (lSlider != null && aType != typeof(string))
				{
					float lNumber = Convert.ToSingle(lValue, CultureInfo.InvariantCulture);
					if (lNumber < lSlider.MinSlider || lNumber > lSlider.MaxSlider)
						return null;
				}
				return lValue;
			}
			catch (FormatException)
			{
				return null;
			}
			catch (OverflowException)
			{
				return null;
			}
		}

		object GetDefaultValue(Type aType)
		{
			if (aType == typeof(string))
				return string.Empty;
			if (aType == typeof(bool))
				return false;
			CheatSliderAttribute lSlider = m_MethodCheat.m_Cheat as CheatSliderAttribute;
			return Convert.ChangeType(lSlider != null ? lSlider.DefaultValue : 0f, aType, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A shortcut cheat (exactly CheatKeyCodeAttribute, as DisplayOnGui) shows its keys on its
		/// run cell.
		/// </summary>
		string GetRunText()
		{
			if (m_MethodCheat.m_Cheat.GetType() != typeof(CheatKeyCodeAttribute))
				return "OK";

			AbstractCheatManager lManager = MonoSingleton<AbstractCheatManager>.Instance;
			return lManager.m_FirstKey + " + " + lManager.m_SecondKey + " + " + ((CheatKeyCodeAttribute)m_MethodCheat.m_Cheat).Key;
		}

		void Refresh()
		{
			for (int i = 0; i < m_ParameterTypes.Length; i++)
				m_CellTexts[i].text = Convert.ToString(m_MethodCheat.m_ParameterValue[i], CultureInfo.InvariantCulture);
			for (int i = 0; i < m_Cells.Count; i++)
				m_Cells[i].color = i == m_CurrentCell ? CELL_FOCUS_COLOR : CELL_COLOR;
		}
		#endregion
	}
}
