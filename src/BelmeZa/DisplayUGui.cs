using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BelmeZa
{
	/// <summary>
	/// The uGUI cheat panel that CheatControllerInput drives. It builds its view in code: a window
	/// whose top bar holds previous section, the section (category) name, next section, close and
	/// the move handle, then one CheatLineDisplay row per cheat of the current section, a resize
	/// handle at the bottom right, a selection image over the hovered element, and, when the
	/// CheatControllerInput beside it has none, the number and word keyboards the rows type with.
	/// </summary>
	public class DisplayUGui : MonoBehaviour, IDisplayCheat
	{
		#region Enum
		/// <summary>
		/// What the controller hovers. The first four values are the top bar from left to right,
		/// which CheatControllerInput walks by value.
		/// </summary>
		public enum ESelectionState
		{
			EselectionPrevious = 0,
			EselectionNext,
			EselectionClose,
			EselectionWindow,
			EselectionCheat,
			EselectionResize
		}
		#endregion

		#region Static members
		/// <summary>
		/// Sizes are in inches as pixels over a 96 DPI reference, multiplied by Screen.dpi.
		/// </summary>
		static readonly float DPI_REF = 96;
		static readonly float LINE_PHYSICAL_HEIGHT = 30 / DPI_REF;
		static readonly float KEY_PHYSICAL_SIZE = 30 / DPI_REF;

		static readonly Color WINDOW_COLOR = new Color(0f, 0f, 0f, 0.75f);
		static readonly Color HOVER_COLOR = new Color(1f, 1f, 1f, 0.25f);
		static readonly Color PRESSED_COLOR = new Color(1f, 0.5f, 0f, 0.5f);

		/// <summary>
		/// Keys row by row, as CheatNumKeyboard deals its children: cell [3][0] is the point.
		/// </summary>
		static readonly string[][] NUM_KEYS =
		{
			new[] { "7", "8", "9", "Backspace" },
			new[] { "4", "5", "6", "-" },
			new[] { "1", "2", "3", "Left" },
			new[] { ".", "0", "Right", "Enter" }
		};

		/// <summary>
		/// Rows of 11, 11, 10, 9 and 1 keys, as CheatWordKeyboard deals its children: row 0 holds
		/// no letter and the last row is the space bar.
		/// </summary>
		static readonly string[][] WORD_KEYS =
		{
			new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "Backspace" },
			new[] { "q", "w", "e", "r", "t", "y", "u", "i", "o", "p", "Left" },
			new[] { "a", "s", "d", "f", "g", "h", "j", "k", "l", "Enter" },
			new[] { "Shift", "z", "x", "c", "v", "b", "n", "m", "Right" },
			new[] { "Space" }
		};
		#endregion

		#region Members
		readonly List<string> m_Category = new List<string>();
		readonly Dictionary<string, List<AbstractCheatManager.MethodCheat>> m_CatMethods = new Dictionary<string, List<AbstractCheatManager.MethodCheat>>();
		readonly List<CheatLineDisplay> m_Lines = new List<CheatLineDisplay>();

		int m_Section;
		int m_FirstVisibleLine;
		Vector2 m_WindowSize;

		Transform m_Window;
		Transform m_Content;
		Transform m_Resize;
		Transform[] m_BarItems;
		Text m_SectionText;
		Image m_SelectionImage;
		#endregion

		#region Properties
		float LineHeight
		{
			get { return LINE_PHYSICAL_HEIGHT * Screen.dpi; }
		}

		/// <summary>
		/// How many rows fit under the top bar.
		/// </summary>
		int VisibleLineCount
		{
			get { return Mathf.Max(1, (int)(m_WindowSize.y / LineHeight) - 1); }
		}
		#endregion

		#region Unity Callback
		protected virtual void Awake()
		{
			if (GetComponent<Canvas>() == null)
				gameObject.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;

			m_WindowSize = new Vector2(Screen.width * 0.9f, Screen.height * 0.85f);
			m_Window = CreateImage("Window", transform, WINDOW_COLOR).transform;

			m_BarItems = new Transform[4];
			m_BarItems[(int)ESelectionState.EselectionPrevious] = CreateText("Previous", m_Window, "<").transform;
			m_SectionText = CreateText("Section", m_Window, string.Empty);
			m_BarItems[(int)ESelectionState.EselectionNext] = CreateText("Next", m_Window, ">").transform;
			m_BarItems[(int)ESelectionState.EselectionClose] = CreateText("Close", m_Window, "Close").transform;
			m_BarItems[(int)ESelectionState.EselectionWindow] = CreateText("Move", m_Window, "Move").transform;
			m_Content = CreateUiObject("Content", m_Window).transform;
			m_Resize = CreateText("Resize", m_Window, "Resize").transform;
			m_SelectionImage = CreateImage("Selection", m_Window, HOVER_COLOR);

			// The controller's keyboard fields are what a screen prefab would set; when empty, the
			// panel's own keyboards fill them before the controller starts.
			CheatControllerInput lInput = GetComponent<CheatControllerInput>();
			if (lInput != null)
			{
				if (!lInput.m_CustomNumKeyboard)
					lInput.m_CustomNumKeyboard = CreateKeyboard<CheatNumKeyboard>("NumKeyboard", NUM_KEYS);
				if (!lInput.m_CustomWordKeyboard)
					lInput.m_CustomWordKeyboard = CreateKeyboard<CheatWordKeyboard>("WordKeyboard", WORD_KEYS);
			}

			Layout();
		}
		#endregion

		#region IDisplayCheat
		/// <summary>
		/// Groups the entries by category, in alphabetical order; within a category method cheats
		/// come before property cheats. The first section is shown.
		/// </summary>
		public void SetContent(List<AbstractCheatManager.MethodCheat> aMethods)
		{
			foreach (bool lProperties in new[] { false, true })
			{
				foreach (AbstractCheatManager.MethodCheat lMethodCheat in aMethods)
				{
					if (lMethodCheat.IsPropertyCheat != lProperties)
						continue;

					string lKey = lMethodCheat.m_Cheat.Category;
					if (!m_CatMethods.ContainsKey(lKey))
					{
						m_Category.Add(lKey);
						m_CatMethods.Add(lKey, new List<AbstractCheatManager.MethodCheat>());
					}
					m_CatMethods[lKey].Add(lMethodCheat);
				}
			}
			m_Category.Sort();

			m_Section = 0;
			ShowSection();
		}

		public void ShowContent()
		{
			m_Window.gameObject.SetActive(true);
			RepositionSelectionImage(ESelectionState.EselectionPrevious, 0);
		}

		public void HideContent()
		{
			m_Window.gameObject.SetActive(false);
		}
		#endregion

		#region Controller entries
		/// <summary>
		/// Parents a keyboard to the window, below it, and hides it until a row requests input.
		/// </summary>
		public void AttachKeyboardToConsole(RectTransform aKeyboard)
		{
			Transform lKeyboard = aKeyboard.transform;
			lKeyboard.SetParent(m_Window, false);
			lKeyboard.localPosition = new Vector3(0f, -m_WindowSize.y, 0f);
			lKeyboard.gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows the previous (-1) or next (1) section, wrapping around.
		/// </summary>
		public void OnSectionChangePressed(int aDirection)
		{
			if (m_Category.Count == 0)
				return;

			m_Section = ((m_Section + aDirection) % m_Category.Count + m_Category.Count) % m_Category.Count;
			ShowSection();
		}

		public void ToggleSelectionColor(bool aPressed)
		{
			m_SelectionImage.color = aPressed ? PRESSED_COLOR : HOVER_COLOR;
		}

		/// <summary>
		/// Called by name through Invoke after a short flash, and by a row when its input ends.
		/// </summary>
		public void RevertSelectionColor()
		{
			ToggleSelectionColor(false);
		}

		public CheatLineDisplay GetCheatLineDisplay(int aIndex)
		{
			return m_Lines[aIndex];
		}

		public int GetCheatLineDisplayCount()
		{
			return m_Lines.Count;
		}

		/// <summary>
		/// Puts the selection image over the hovered element: a top bar item, a row, or the resize
		/// handle.
		/// </summary>
		public void RepositionSelectionImage(ESelectionState aState, int aLine)
		{
			Transform lTarget;
			if (aState == ESelectionState.EselectionCheat)
				lTarget = aLine >= 0 && aLine < m_Lines.Count ? m_Lines[aLine].transform : null;
			else if (aState == ESelectionState.EselectionResize)
				lTarget = m_Resize;
			else
				lTarget = m_BarItems[(int)aState];

			m_SelectionImage.gameObject.SetActive(lTarget != null);
			if (lTarget != null)
				m_SelectionImage.transform.position = lTarget.position;
		}

		/// <summary>
		/// Grows or shrinks the window from its bottom right corner. The controller passes the push
		/// with its sign inverted: a push right or down makes the window wider or taller. The size
		/// stays between one row and the screen.
		/// </summary>
		public void OnResizeWindow(Vector2 aDelta)
		{
			m_WindowSize.x = Mathf.Min(Screen.width, Mathf.Max(LineHeight * 4, m_WindowSize.x - aDelta.x));
			m_WindowSize.y = Mathf.Min(Screen.height, Mathf.Max(LineHeight * 2, m_WindowSize.y + aDelta.y));
			Layout();
		}

		/// <summary>
		/// Moves the window; the controller passes the push with its sign inverted.
		/// </summary>
		public void OnRepositionWindow(Vector2 aDelta)
		{
			Vector3 lPosition = m_Window.localPosition;
			lPosition.x -= aDelta.x;
			lPosition.y -= aDelta.y;
			m_Window.localPosition = lPosition;
		}

		/// <summary>
		/// Scrolls the rows so that the given one is visible; rows out of view are hidden.
		/// </summary>
		public void RepositionScrollRect(int aLine)
		{
			if (aLine < m_FirstVisibleLine)
				m_FirstVisibleLine = aLine;
			else if (aLine >= m_FirstVisibleLine + VisibleLineCount)
				m_FirstVisibleLine = aLine - VisibleLineCount + 1;
			Layout();
		}
		#endregion

		#region View
		void ShowSection()
		{
			foreach (CheatLineDisplay lLine in m_Lines)
			{
				lLine.gameObject.SetActive(false);
				Destroy(lLine.gameObject);
			}
			m_Lines.Clear();
			m_FirstVisibleLine = 0;

			if (m_Category.Count > 0)
			{
				string lCategory = m_Category[m_Section];
				m_SectionText.text = lCategory;
				foreach (AbstractCheatManager.MethodCheat lMethodCheat in m_CatMethods[lCategory])
				{
					CheatLineDisplay lLine = CreateUiObject("Line" + m_Lines.Count, m_Content).AddComponent<CheatLineDisplay>();
					lLine.Init(this, lMethodCheat);
					m_Lines.Add(lLine);
				}
			}
			Layout();
		}

		/// <summary>
		/// Places the top bar in five equal slots, the rows in view under it and the resize handle
		/// at the bottom right.
		/// </summary>
		void Layout()
		{
			float lSlot = m_WindowSize.x / 5;
			for (int i = 0; i < m_BarItems.Length; i++)
				m_BarItems[i].localPosition = new Vector3((i == 0 ? 0 : i + 1) * lSlot, 0f, 0f);
			m_SectionText.transform.localPosition = new Vector3(lSlot, 0f, 0f);

			m_Content.localPosition = new Vector3(0f, -LineHeight, 0f);
			for (int i = 0; i < m_Lines.Count; i++)
			{
				bool lVisible = i >= m_FirstVisibleLine && i < m_FirstVisibleLine + VisibleLineCount;
				m_Lines[i].gameObject.SetActive(lVisible);
				m_Lines[i].transform.localPosition = new Vector3(0f, -(i - m_FirstVisibleLine) * LineHeight, 0f);
			}
			m_Resize.localPosition = new Vector3(m_WindowSize.x, -m_WindowSize.y, 0f);
		}

		/// <summary>
		/// Builds a keyboard inactive: it reads its "Display" text and its "Keys" children in Awake,
		/// which runs when the first RequestInput activates it. Each key's name is its character,
		/// or the name of its function.
		/// </summary>
		T CreateKeyboard<T>(string aName, string[][] aRows) where T : CheatKeyboard
		{
			GameObject lKeyboard = CreateUiObject(aName, m_Window);
			lKeyboard.SetActive(false);
			CreateText("Display", lKeyboard.transform, string.Empty);
			Transform lKeys = CreateUiObject("Keys", lKeyboard.transform).transform;

			float lSize = KEY_PHYSICAL_SIZE * Screen.dpi;
			for (int i = 0; i < aRows.Length; i++)
			{
				for (int j = 0; j < aRows[i].Length; j++)
				{
					GameObject lKey = CreateUiObject(aRows[i][j], lKeys);
					lKey.transform.localPosition = new Vector3(j * lSize, -(i + 1) * lSize, 0f);
					lKey.AddComponent<Image>();
					CreateText("Label", lKey.transform, aRows[i][j]);
					lKey.AddComponent<CheatKeyboardKey>().m_Type = GetKeyType(aRows[i][j]);
				}
			}
			return lKeyboard.AddComponent<T>();
		}

		static CheatKeyboardKey.ECheatKeyType GetKeyType(string aName)
		{
			switch (aName)
			{
				case ".": return CheatKeyboardKey.ECheatKeyType.CheatKeyTypePoint;
				case "-": return CheatKeyboardKey.ECheatKeyType.CheatKeyTypeMinus;
				case "Enter": return CheatKeyboardKey.ECheatKeyType.CheatKeyTypeEnter;
				case "Space": return CheatKeyboardKey.ECheatKeyType.CheatKeyTypeSpace;
				case "Backspace": return CheatKeyboardKey.ECheatKeyType.CheatKeyTypeBackspace;
				case "Left": return CheatKeyboardKey.ECheatKeyType.CheatKeyTypeMoveLeft;
				case "Right": return CheatKeyboardKey.ECheatKeyType.CheatKeyTypeMoveRight;
				case "Shift": return CheatKeyboardKey.ECheatKeyType.CheatKeyTypeShift;
				default: return CheatKeyboardKey.ECheatKeyType.CheatKeyTypeClassic;
			}
		}

		internal static GameObject CreateUiObject(string aName, Transform aParent)
		{
			GameObject lObject = new GameObject(aName, typeof(RectTransform));
			lObject.transform.SetParent(aParent, false);
			return lObject;
		}

		internal static Text CreateText(string aName, Transform aParent, string aText)
		{
			Text lText = CreateUiObject(aName, aParent).AddComponent<Text>();
			lText.font = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
			lText.text = aText;
			return lText;
		}

		internal static Image CreateImage(string aName, Transform aParent, Color aColor)
		{
			Image lImage = CreateUiObject(aName, aParent).AddComponent<Image>();
			lImage.color = aColor;
			return lImage;
		}
		#endregion
	}
}
