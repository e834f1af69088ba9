/*
 * Base class for an on-screen keyboard that collects a string through Unity's UI event system and
 * passes it to a callback. RequestInput starts a session: it stores the callback and validator,
 * activates the object, loads the default text, calls the subclass's Init and takes the UI
 * selection. Confirm, if the text is non-empty and accepted, or Cancel then deactivates the
 * keyboard, gives the selection back and calls the callback with the text or null. Subclasses
 * handle navigation, using DetermineMoveOrientation and the two bounds helpers to wrap a (column,
 * row) cursor over a jagged key grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using BelmeZa.Extension.Unity;

namespace BelmeZa
{
	public abstract class CheatKeyboard : UnityBehaviour, ISubmitHandler, ICancelHandler, IMoveHandler
	{
		#region Fields

		/// <summary>
		/// An axis counts as a move only above this magnitude; e.g. a move vector (0.5, 0.2) yields
		/// just Right.
		/// </summary>
		protected const float AXIS_MOVE_TRESHOLD = 0.3f;

		protected Color m_KeyActiveColor = Color.red;
		protected Color m_KeyInactiveColor = Color.gray;

		/// <summary>
		/// Holds at most one horizontal and one vertical direction, horizontal first.
		/// </summary>
		protected List<MoveDirection> m_MoveDirectionList = new List<MoveDirection>(2);
		/// <summary>
		/// Insertion index into m_Result, kept within 0..length by MoveCarret.
		/// </summary>
		protected int m_CarretPosition;

		protected StringBuilder m_Result = new StringBuilder("");
		protected GameObject m_LastFocusGo;

		private Action<string> m_Callback;
		private Predicate<string> m_Validator;

		private Text m_Display;

		#endregion
		#region Properties

		public bool AllowFloatingPoint { get; set; }

		public bool IsUpper { get; protected set; }
		#endregion
		#region Methods

		protected abstract void Init();

		protected virtual void Awake()
		{
			// Expects a child named "Display" holding a Text, which UpdateDisplay mirrors the
			// buffer into.
			m_Display = transform.FindChildByNameExt("Display").GetComponentInChildren<Text>();   
		}

		public virtual void RequestInput(Action<string> aCallback, Predicate<string> aValidator = null, string aDefaultValue = null)
		{
			m_Callback = aCallback;
			m_Validator = aValidator;

			gameObject.SetActive(true);

			// Clearing first keeps an earlier session's text out of a new request.
			m_Result.Remove(0, m_Result.Length);
			if(aDefaultValue != null)
			{
				m_Result.Append(aDefaultValue);
			}
			Init();
			UpdateDisplay();

			// The caret starts at the end, e.g. default "abc" gives 3.
			m_CarretPosition = m_Result.Length;

			// Activation happens first, so that the selected keyboard receives submit, cancel and
			// move events.
			OnFocusChanged(true);
			UpdateDisplay();
		}

		public virtual void Confirm()
		{
			// Empty input is ignored: no validation, no callback, and the keyboard stays open.
			if(m_Result.Length == 0) //nothing to confirm yet
			{
				return;
			}

			// With no validator, any non-empty text is accepted; rejected text stays in place for
			// editing.
			if(m_Validator == null ||  m_Validator(m_Result.ToString()))
			{
				gameObject.SetActive(false);
				OnFocusChanged(false);

				m_Callback(m_Result.ToString());
			}
			else
			{
				Debug.LogWarning("Invalid input");
			}
		}

		public virtual void Cancel()
		{
			gameObject.SetActive(false);
			OnFocusChanged(false);

			// Null tells the caller the input was cancelled, since confirmed text is never empty.
			m_Callback(null);
		}

		protected virtual void UpdateDisplay()
		{
			m_Display.text = m_Result.ToString();
		}

		public abstract void OnMove(AxisEventData aAxisData);

		public abstract void OnSubmit(BaseEventData aEventData);

		public abstract void OnCancel(BaseEventData aEventData);

		public virtual void MoveCarret(int aDirection)
		{
			m_CarretPosition += aDirection;
			// E.g. with length 5, a caret at 5 moved by +2 stays at 5.
			m_CarretPosition = Mathf.Clamp(m_CarretPosition, 0, m_Result.Length);
		}

		protected virtual void OnFocusChanged(bool aFocusGained)
		{
			if(aFocusGained)
			{
				// Read before selecting the keyboard; otherwise the keyboard itself would be
				// stored.
				m_LastFocusGo = EventSystem.current.currentSelectedGameObject;
				EventSystem.current.SetSelectedGameObject(gameObject);
			}
			else
			{
				EventSystem.current.SetSelectedGameObject(m_LastFocusGo);
			}

		}

		protected void DetermineMoveOrientation(AxisEventData aEventData)
		{
			m_MoveDirectionList.Clear();

			//check horizontal
			if(Mathf.Abs(aEventData.moveVector.x) > AXIS_MOVE_TRESHOLD)
			{
				m_MoveDirectionList.Add(aEventData.moveVector.x > 0 ? MoveDirection.Right : MoveDirection.Left);
			}

			//check vertical
			if(Mathf.Abs(aEventData.moveVector.y) > AXIS_MOVE_TRESHOLD)
			{
				m_MoveDirectionList.Add(aEventData.moveVector.y > 0 ? MoveDirection.Up : MoveDirection.Down);
			}
		}

		/// <summary>
		/// Wraps the column index: below 0 goes to the last column, past the end to the first. The
		/// row is then clamped to the new column, e.g. row 4 in a 3-key column becomes 2.
		/// </summary>
		protected Vector2 CheckForXKeyboardBounds(Vector2 aCurrent, CheatKeyboardKey[][] aKeyboard)
		{
			Vector2 keyPressed = aCurrent;

			//between different columns

			//top bounds
			if(keyPressed.x < 0)
			{
				keyPressed.x = aKeyboard.Length -1;
				keyPressed.y = Mathf.Min(keyPressed.y, aKeyboard[(int)keyPressed.x].Length-1);
			}
			//bottom bounds
			else if(keyPressed.x >= aKeyboard.Length)
			{
				keyPressed.x = 0;
				keyPressed.y = Mathf.Min(keyPressed.y, aKeyboard[(int)keyPressed.x].Length-1);
			}

			return keyPressed;
		}

		/// <summary>
		/// Wraps the row within the current column; x must already be in range.
		/// </summary>
		protected Vector2 CheckForYKeyboardBounds(Vector2 aCurrent, CheatKeyboardKey[][] aKeyboard)
		{
			Vector2 keyPressed = aCurrent;

			//inside a column
			if(keyPressed.y >= aKeyboard[(int)keyPressed.x].Length)
			{
				keyPressed.y = 0;
			}
			else if(keyPressed.y < 0)
			{
				keyPressed.y = aKeyboard[(int)keyPressed.x].Length -1;
			}

			return keyPressed;
		}

		#endregion
	}
}
