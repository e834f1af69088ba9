/*
 * Drives an on-screen word keyboard of 42 keys in rows of 11, 11, 10, 9 and 1, worked by
 * directional input. Awake maps the children of "Keys" into the jagged grid, Init resets the
 * colours and selects [1][0], OnMove moves the highlight, and OnSubmit edits the shared m_Result
 * text at m_CarretPosition. The rows have unequal lengths, so vertical moves clamp the column.
 * m_PreviousKey remembers the cell the highlight came from, so leaving the space key returns to
 * that column.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using BelmeZa.Extension.Unity;

namespace BelmeZa
{
  public class CheatWordKeyboard : CheatKeyboard
  {
    #region Attribute
    readonly CheatKeyboardKey[][] m_Keys = new CheatKeyboardKey[][]
    {
      new CheatKeyboardKey[11],
      new CheatKeyboardKey[11],
      new CheatKeyboardKey[10],
      new CheatKeyboardKey[9],
      new CheatKeyboardKey[1]
    };

    /// <summary>
    /// Selected cell as (row, column): x indexes the row and y the column.
    /// </summary>
    Vector2 m_Current;

    public CheatKeyboardKey Current
    {
      get
      {
        return m_Keys[(int)m_Current.x][(int)m_Current.y];
      }
    }

    /// <summary>
    /// The cell held before the latest move that changed the selection. It is used when moving off
    /// the space key.
    /// </summary>
    Vector2 m_PreviousKey;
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

      m_Current = new Vector2(1, 0);
      Current.Color = m_KeyActiveColor;
    }
    #endregion

    #region Unity Callback
    protected override void Awake()
    {
      base.Awake();
      Transform lKeyTransform = gameObject.transform.FindChildByNameExt("Keys");

      CheatKeyboardKey[] lKeys = new CheatKeyboardKey[42];

      int i;

      for(i = 0; i < lKeyTransform.childCount; i++)
      {
        CheatKeyboardKey lkey = lKeyTransform.GetChild(i).GetComponent<CheatKeyboardKey>();
        if(lkey != null)
        {
          lKeys[i] = lkey;
        }
      }

      // Children fill the rows in order: 0–10 form row 0, 11–21 row 1, 22–31 row 2, 32–40 row 3,
      // and child 41 sits alone in row 4.
      int cpt = 0;

      for(int j = 0; j < m_Keys.Length; j++)
      {
        for(int k = 0; k < m_Keys[j].Length; k++)
        {
          m_Keys[j][k] = lKeys[cpt++];
        }
      }
    }
    #endregion

    #region InputSystem Callbacks
    public override void OnSubmit(BaseEventData aEventData)
    {
      switch(Current.m_Type)
      {
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeClassic:
          m_Result.Insert(m_CarretPosition, Current.Key);
          MoveCarret(1);
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeEnter:
          Confirm();
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeBackspace:
          EraseChar();
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeSpace:
          AddSpace();
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeMoveLeft:
          MoveCarret(-1);
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeMoveRight:
          MoveCarret(1);
          break;
        case CheatKeyboardKey.ECheatKeyType.CheatKeyTypeShift:
          ToggleUpperCase();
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
        int tPreviousX = (int)m_Current.x;
        int tPreviousY = (int)m_Current.y;
        Current.Color = m_KeyInactiveColor;
        switch(m_MoveDirectionList[i])
        {
          case MoveDirection.Up:
            // From the space key, Up goes to row m_Keys.Length - 2 (row 3) in the column the key
            // was entered from. For example, after Down from [3][4], Up returns to [3][4].
            if(Current.m_Type == CheatKeyboardKey.ECheatKeyType.CheatKeyTypeSpace)
            {
              m_Current = m_PreviousKey;
              m_Current.x = m_Keys.Length - 2;
            }
            else
              m_Current.x--;

            m_Current = CheckForXKeyboardBounds(m_Current, m_Keys);
            // Lower rows are shorter, so the column is clamped to the new row's last key. For
            // example, Down from [1][10] into the 10-key row lands on [2][9].
            m_Current.y = Mathf.Min(m_Current.y, m_Keys[(int)m_Current.x].Length - 1);

            break;
          case MoveDirection.Right:
            m_Current.y++;
            m_Current = CheckForYKeyboardBounds(m_Current, m_Keys);
            break;
          case MoveDirection.Down:
            if(Current.m_Type == CheatKeyboardKey.ECheatKeyType.CheatKeyTypeSpace)
            {
              m_Current = m_PreviousKey;
              // Down from the space key goes to row 0 in the remembered column.
              m_Current.x = 0;
            }
            else
              m_Current.x++;

            m_Current = CheckForXKeyboardBounds(m_Current, m_Keys);
            m_Current.y = Mathf.Min(m_Current.y, m_Keys[(int)m_Current.x].Length - 1);
            break;
          case MoveDirection.Left:
            m_Current.y--;
            m_Current = CheckForYKeyboardBounds(m_Current, m_Keys);
            break;
        }

        // The cell is recorded only when the selection actually changed, so a move that leaves it
        // in place keeps the remembered cell.
        if(tPreviousX != (int)m_Current.x || tPreviousY != (int)m_Current.y)
        {
          m_PreviousKey = new Vector2(tPreviousX, tPreviousY);
        }

        Current.Color = m_KeyActiveColor;
      }
    }
    #endregion

    #region Methods
    protected void EraseChar()
    {
      // At caret 0 there is nothing to the left to erase, so the method returns without redrawing.
      if(m_CarretPosition == 0)
      {
        return;
      }

      if(m_Result.Length > 0)
      {
        m_Result.Remove(m_CarretPosition - 1, 1);
        MoveCarret(-1);
      }
      UpdateDisplay();
    }

    protected void AddSpace()
    {
      m_Result.Insert(m_CarretPosition, ' ');
      MoveCarret(1);
      UpdateDisplay();
    }

    protected void ToggleUpperCase()
    {
      IsUpper = !IsUpper;

      // Row 0 is skipped. After IsUpper flips, only keys in the later rows whose IsLetter is set
      // refresh their text.
      for(int i = 1; i < m_Keys.Length; i++)
      {
        for(int j = 0; j < m_Keys[i].Length; j++)
        {
          if(m_Keys[i][j].IsLetter)
          {
            m_Keys[i][j].UpdateText();
          }
        }
      }

      UpdateDisplay();
    }
    #endregion
  }
}
