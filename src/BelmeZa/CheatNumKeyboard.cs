/*
 * Drives a 4×4 on-screen numeric keypad worked by directional input. Awake maps the child keys
 * into a grid, Init resets the colours and the state, OnMove moves the highlighted cell, and
 * OnSubmit applies the highlighted key to the shared m_Result text at m_CarretPosition. HasPoint
 * and HasMinus track whether the text holds a '.' or a leading '-'. The submit, erase and sign
 * paths keep both flags current, so a second point is refused. Awake must run before Init, because
 * Init reads the filled grid.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System;

using BelmeZa.Extension.Unity;

namespace BelmeZa
{
  public class CheatNumKeyboard : CheatKeyboard
  {
    /// <summary>
    /// Rows of four keys, indexed [row][column]. Awake fills them row-major from the children of
    /// "Keys", so child 5 lands at [1][1].
    /// </summary>
    private readonly CheatKeyboardKey[][] m_Keys = new CheatKeyboardKey[][]
      {
        new CheatKeyboardKey[4],
        new CheatKeyboardKey[4],
        new CheatKeyboardKey[4],
        new CheatKeyboardKey[4]
      };

    private Vector2 m_Current;

    public CheatKeyboardKey Current
    {
      get
      {
        return m_Keys[(int)m_Current.x][(int)m_Current.y];
      }
    }

    public bool HasPoint
    {
      get;
      private set;
    }

    public bool HasMinus
    {
      get;
      private set;
    }

    #region Unity Callback
    protected override void Awake()
    {
      base.Awake();

      Transform lKeyTransform = gameObject.transform.FindChildByNameExt("Keys");

      // Slots follow the child index. A child without a CheatKeyboardKey leaves its slot null, and
      // more than 16 children overflow this array.
      CheatKeyboardKey[] lKeys = new CheatKeyboardKey[16];

      int i;

      for(i = 0; i < lKeyTransform.childCount; i++)
      {
        CheatKeyboardKey lkey = lKeyTransform.GetChild(i).GetComponent<CheatKeyboardKey>();
        if(lkey != null)
        {
          lKeys[i] = lkey;
        }
      }

      int cpt = 0;

      for(int j = 0; j < 4; j++)
      {
        for(int k = 0; k < m_Keys[j].Length; k++)
        {
          m_Keys[j][k] = lKeys[cpt++];
        }
      }
    }
    #endregion

    #region Methods
    protected override void Init()
    {
      Current.Color = m_KeyInactiveColor;
      for(int i = 0; i < m_Keys.Length; i++)
      {
        for(int j = 0; j < m_Keys[i].Length; j++)
        {
          m_Keys[i][j].Color = m_KeyInactiveColor;
        }
      }

      // Key [3][0] is shown only when floating point is allowed. When it is hidden, OnMove steers
      // around it.
      m_Keys[3][0].gameObject.SetActive(AllowFloatingPoint);

      // An empty result starts as "0", which the first digit typed then replaces in OnSubmit.
      if(m_Result.Length == 0)
      {
        m_Result.Append(0);
      }

      HasPoint = m_Result.ToString().Contains(".");
      HasMinus = m_Result.Length > 1 && m_Result[0] == '-';

      m_Current = new Vector2(1, 1);
      Current.Color = m_KeyActiveColor;
    }

    public override void OnSubmit(BaseEventData aEventData)
    {
      switch(Current.m_Type)
      {
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeClassic:
          // A lone "0" is dropped and the caret stepped back before inserting, so typing 7 on "0"
          // yields "7", not "07".
          if(m_Result.ToString() == "0")
          {
            m_Result.Remove(0, 1);
            MoveCarret(-1);
          }
          m_Result.Insert(m_CarretPosition, Current.Key);
          MoveCarret(1);
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeEnter:
          Confirm();
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeBackspace:
          EraseChar();
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeMoveLeft:
          MoveCarret(-1);
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeMoveRight:
          MoveCarret(1);
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypePoint:
          if(AllowFloatingPoint && !HasPoint)
          {
            // Only an empty result gets a "0" prefix, and a result becomes empty after every
            // character is erased. The caret then moves past both characters.
            if(m_Result.Length == 0)
            {
              m_Result.Append("0.");
              MoveCarret(2);
            }
            else
            {
              m_Result.Insert(m_CarretPosition, '.');
              MoveCarret(1);
            }
            HasPoint = true;
          }
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeMinus:
          ToggleMinus();
          break;
      }

      UpdateDisplay();
    }


    public override void OnCancel(BaseEventData aEventData)
    {
      Cancel();
    }

    public override void OnMove(AxisEventData aAxisData)
    {
      DetermineMoveOrientation(aAxisData);

      for(int i = 0; i < m_MoveDirectionList.Count; i++)
      {
        Current.Color = m_KeyInactiveColor;

        switch(m_MoveDirectionList[i])
        {
          case MoveDirection.Up:
            // With floating point off, key [3][0] is hidden, so these four cases redirect moves
            // around it. Down from [2][0] goes to [0][0] and Left from [3][1] goes to [3][3]. In
            // the other direction, Up from [0][0] lands on [2][0] and Right from [3][3] lands on
            // [3][1].
            if(!AllowFloatingPoint && m_Current.x == 0 && m_Current.y == 0)
              m_Current.x = 2;
            else
              m_Current.x--;
            break;
          case MoveDirection.Right:
            if(!AllowFloatingPoint && m_Current.x == 3 && m_Current.y == 3)
              m_Current.y = 1;
            else
              m_Current.y++;
            break;
          case MoveDirection.Down:
            if(!AllowFloatingPoint && m_Current.x == 2 && m_Current.y == 0)
              m_Current.x = 0;
            else
              m_Current.x++;
            break;
          case MoveDirection.Left:
            if(!AllowFloatingPoint && m_Current.x == 3 && m_Current.y == 1)
              m_Current.y = 3;
            else
              m_Current.y--;
            break;
        }

        m_Current = CheckForXKeyboardBounds(m_Current, m_Keys);
        m_Current = CheckForYKeyboardBounds(m_Current, m_Keys);

        Current.Color = m_KeyActiveColor;
      }
    }

    protected void EraseChar()
    {
      if(m_CarretPosition == 0)
      {
        return;
      }

      if(m_Result.Length > 0)
      {
        // Clearing a flag when its character is erased lets a point or sign be added again. The
        // '.' check applies only when floating point is on.
        if(AllowFloatingPoint && m_Result[m_CarretPosition - 1] == '.')
        {
          HasPoint = false;
        }
        else if(m_Result[m_CarretPosition - 1] == '-')
        {
          HasMinus = false;
        }

        m_Result.Remove(m_CarretPosition - 1, 1);
        MoveCarret(-1);
      }
      UpdateDisplay();
    }

    protected void ToggleMinus()
    {
      HasMinus = !HasMinus;

      if(HasMinus)
      {
        // The sign always sits at index 0. Shifting the caret by one keeps it beside the same
        // digit, e.g. "12" with caret 2 becomes "-12" with caret 3.
        m_Result.Insert(0, '-');
      }
      else
      {
        m_Result.Remove(0, 1);
      }

      MoveCarret(HasMinus ? 1 : -1);
    }
    #endregion
  }
}
