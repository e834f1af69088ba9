/*
 * A single key of the on-screen keyboard. It takes its character from its GameObject's name and
 * finds its CheatKeyboard among its parents to follow the shift state. A one-character name is
 * stored uppercased; a longer name marks a confirm key with no character.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace BelmeZa
{
	public class CheatKeyboardKey : UnityBehaviour
	{
		#region Enum

		public enum ECheatKeyType
		{
			CheatKeyTypeClassic = 0,
			CheatKeyTypePoint,
			CheatKeyTypeEnter,
			CheatKeyTypeSpace,
			CheatKeyTypeBackspace,

			CheatKeyTypeMoveLeft,
			CheatKeyTypeMoveRight,

			CheatKeyTypeMinus,
			CheatKeyTypeShift
		}
		#endregion
		#region Fields

		public ECheatKeyType m_Type;

		char m_Char;

		Text m_Text;
		Image m_Background;

		CheatKeyboard m_Keyboard;
		#endregion
		#region Property

		public Color Color 
		{
			get
			{
				return m_Background.color;
			}

			set
			{
				m_Background.color = value;
			}
		}

		public char Key
		{
			get
			{
				// Letters are stored uppercase, so adding 32 gives lowercase when shift is off,
				// e.g. 'A' (65) becomes 'a' (97).
				if (IsLetter)
				{
					if (!m_Keyboard.IsUpper)
						return (char)(m_Char + 32);

					
				}

				return m_Char;
			}
		}

		public bool IsConfirm
		{
			get;
			private set;
		}

		public bool IsNumber
		{
			get
			{
				return m_Char >= '0' && m_Char <= '9';
			}
		}

		public bool IsLetter
		{
			get
			{
				return (m_Char >= 'A' && m_Char <= 'Z') || (m_Char >= 'a' && m_Char <= 'z');
			}
		}
		#endregion

		#region Methods

		void Awake()
		{
			// Any longer name, e.g. "Enter", makes a confirm key with a null char.
			if(name.Length > 1)
			{
				IsConfirm = true;
				m_Char = '\0';
			}
			else
			{
				m_Char = name.ToUpper()[0];
			}

			m_Text = GetComponentInChildren<Text>();
			m_Background = GetComponentInChildren<Image>();

			// Key and UpdateText read IsUpper from this parent keyboard.
			m_Keyboard = GetComponentInParent<CheatKeyboard>();
		}

		public void UpdateText()
		{
			// Digits show unchanged whatever the shift state.
			if(m_Char >= '0' && m_Char <= '9')
			{
				m_Text.text = m_Char.ToString();
				return;
			}

			if (m_Text != null)
				m_Text.text = m_Keyboard.IsUpper ? m_Char.ToString() : ((char)(m_Char + 32)).ToString();
		}

		#endregion
	}
}
