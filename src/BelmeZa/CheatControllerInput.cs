/*
 * Drives the cheat console built by DisplayUGui from EventSystem submit, cancel and move events.
 * m_HoveringState records the highlighted area: the top bar buttons, the window move or resize
 * handles, or a cheat line tracked by m_SelectedLine. Move events go to a handler for each area,
 * submit activates the area, and cancel backs out or closes the console through the manager
 * singleton; cancel and move end by repositioning DisplayUGui's selection image. On the window and
 * resize handles, m_IsStateSelected switches moves from navigating to moving or resizing the
 * window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BelmeZa
{
    [RequireComponent(typeof(DisplayUGui))]
    public class CheatControllerInput : MonoBehaviour, ISubmitHandler, ICancelHandler, IMoveHandler
    {
        #region Members

        /// <summary>
        /// Shared through static fields and assigned from this component's inspector references in
        /// SetupVirtualKeyboard, so the last controller started sets them.
        /// </summary>
        public static CheatKeyboard s_WordKeyboard;
        public static CheatKeyboard s_NumKeyboard;

        public CheatKeyboard m_CustomWordKeyboard;
        public CheatKeyboard m_CustomNumKeyboard;

        protected DisplayUGui m_DisplayUGui;
        protected GameObject m_LastFocusGo;
        /// <summary>
        /// Index of the highlighted cheat line, clamped by OnMoveLineCheat and reset to 0 on a
        /// section change.
        /// </summary>
        protected int m_SelectedLine;

        protected DisplayUGui.ESelectionState m_HoveringState;
        /// <summary>
        /// True while the window or resize handle is grabbed, so moves change the window instead of
        /// the highlight.
        /// </summary>
        protected bool m_IsStateSelected;
        #endregion

        #region Methods and Functions

        // Unity Methods, Functions

        #region Init
        protected virtual void Start()
        {
            m_DisplayUGui = this.GetComponent<DisplayUGui>();
            // Without the display the controller disables itself and skips taking focus and the
            // keyboard setup.
            if (!m_DisplayUGui)
            {
                enabled = false;
                return;
            }
            // Takes EventSystem focus so that submit, cancel and move events reach this object.
            // The previous selection is restored in OnDestroy, while an event system is left.
            OnFocusChanged(true);
            SetupVirtualKeyboard();
        }

        protected virtual void OnDestroy()
        {
            OnFocusChanged(false);
        }

        /// <summary>
        /// Each assigned keyboard becomes the shared static and is attached to the console by its
        /// RectTransform; a missing one only logs a warning.
        /// </summary>
        protected void SetupVirtualKeyboard()
        {
            if (m_CustomWordKeyboard)
            {
                s_WordKeyboard = m_CustomWordKeyboard;
                m_DisplayUGui.AttachKeyboardToConsole(s_WordKeyboard.GetComponent<RectTransform>());
            }
            else
                Debug.LogWarning("CheatControllerInput : Missing WordKeyboard!", this.gameObject);

            if (m_CustomNumKeyboard)
            {
                s_NumKeyboard = m_CustomNumKeyboard;
                m_DisplayUGui.AttachKeyboardToConsole(s_NumKeyboard.GetComponent<RectTransform>());
            }
            else
                Debug.LogWarning("CheatControllerInput : Missing NumKeyboard!", this.gameObject);
        }
        #endregion
        // Internal Functions
        protected virtual void OnFocusChanged(bool aFocusGained)
        {
            if (aFocusGained)
            {
                m_LastFocusGo = EventSystem.current.currentSelectedGameObject;
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
            else if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(m_LastFocusGo);
            }
        }
        // Public Functions
        public void OnSubmit(BaseEventData aEventData)
        {
            ProcessOnSubmit(aEventData);
        }

        public void OnCancel(BaseEventData aEventData)
        {
            ProcessOnCancel(aEventData);
        }

        public void OnMove(AxisEventData aEventData)
        {
            DetermineMoveOrientation(aEventData);
            ProcessOnMove(aEventData);
        }

        /// <summary>
        /// Sets moveDir from the axis with the larger magnitude; equal magnitudes, a zero vector
        /// included, give None. Example: (0.6, -0.8) gives Down.
        /// </summary>
        protected void DetermineMoveOrientation(AxisEventData aEventData)
        {
            if (Mathf.Abs(aEventData.moveVector.x) > Mathf.Abs(aEventData.moveVector.y))
                aEventData.moveDir = aEventData.moveVector.x > 0 ? MoveDirection.Right : MoveDirection.Left;
            else if (Mathf.Abs(aEventData.moveVector.x) < Mathf.Abs(aEventData.moveVector.y))
                aEventData.moveDir = aEventData.moveVector.y > 0 ? MoveDirection.Up : MoveDirection.Down;
            else
                aEventData.moveDir = MoveDirection.None;
        }

        public void ProcessOnSubmit(BaseEventData aEventData)
        {
            switch (m_HoveringState)
            {
                case DisplayUGui.ESelectionState.EselectionPrevious:
                    m_DisplayUGui.OnSectionChangePressed(-1);
                    m_DisplayUGui.ToggleSelectionColor(true);
                    m_SelectedLine = 0;
                    m_DisplayUGui.Invoke("RevertSelectionColor", 0.1f);
                    break;
                case DisplayUGui.ESelectionState.EselectionNext:
                    m_DisplayUGui.OnSectionChangePressed(1);
                    m_DisplayUGui.ToggleSelectionColor(true);
                    m_SelectedLine = 0;
                    m_DisplayUGui.Invoke("RevertSelectionColor", 0.1f);
                    break;
                case DisplayUGui.ESelectionState.EselectionClose:
                    MonoSingleton<AbstractCheatManager>.Instance.HideCheats();
                    break;
                case DisplayUGui.ESelectionState.EselectionCheat:
                    m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnSubmit(aEventData);
                    m_DisplayUGui.ToggleSelectionColor(true);
                    if (!m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).GetIsSelected())
                        m_DisplayUGui.Invoke("RevertSelectionColor", 0.1f);
                    break;
                case DisplayUGui.ESelectionState.EselectionWindow:
                case DisplayUGui.ESelectionState.EselectionResize:
                    m_IsStateSelected = !m_IsStateSelected;
                    m_DisplayUGui.ToggleSelectionColor(m_IsStateSelected);
                    break;
            } 
        }

        /// <summary>
        /// Closes the console from the top bar or from an ungrabbed handle. On a cheat line it
        /// cancels the line's own edit when the line is selected, otherwise it moves the highlight
        /// to Previous. In every case the grab is then released and the highlight is redrawn.
        /// </summary>
        public void ProcessOnCancel(BaseEventData aEventData)
        {
            switch (m_HoveringState)
            {
                case DisplayUGui.ESelectionState.EselectionPrevious:
                case DisplayUGui.ESelectionState.EselectionNext:
                case DisplayUGui.ESelectionState.EselectionClose:
                    MonoSingleton<AbstractCheatManager>.Instance.HideCheats();
                    break;
                case DisplayUGui.ESelectionState.EselectionWindow:
                case DisplayUGui.ESelectionState.EselectionResize:
                    if (!m_IsStateSelected)
                        MonoSingleton<AbstractCheatManager>.Instance.HideCheats();
                    break;
                case DisplayUGui.ESelectionState.EselectionCheat:
                    if (m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).GetIsSelected())
                        m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnCancel(aEventData);
                    else
                        m_HoveringState = DisplayUGui.ESelectionState.EselectionPrevious;
                    break;
            }
            m_IsStateSelected = false;
            m_DisplayUGui.ToggleSelectionColor(m_IsStateSelected);
            m_DisplayUGui.RepositionSelectionImage(m_HoveringState, m_SelectedLine);
        }

        public void ProcessOnMove(AxisEventData aEventData)
        {
            switch (m_HoveringState)
            {
                case DisplayUGui.ESelectionState.EselectionPrevious:
                case DisplayUGui.ESelectionState.EselectionNext:
                case DisplayUGui.ESelectionState.EselectionClose:
                    OnMoveTopConsole(aEventData);
                    break;
                case DisplayUGui.ESelectionState.EselectionWindow:
                    OnMoveWindow(aEventData);
                    break;
                case DisplayUGui.ESelectionState.EselectionResize:
                    OnMoveResize(aEventData);
                    break;
                case DisplayUGui.ESelectionState.EselectionCheat:
                    OnMoveLineCheat(aEventData);
                    break;
            }

            m_DisplayUGui.RepositionSelectionImage(m_HoveringState, m_SelectedLine);
        }

        /// <summary>
        /// Right and Left step the state by one through the first four enum values and ignore steps
        /// outside 0 to 3, so value 3 with Right stays 3. Down goes to the cheat lines; Up and None
        /// leave the state unchanged.
        /// </summary>
        protected void OnMoveTopConsole(AxisEventData aEventData)
        {
            int curStateInt = (int)m_HoveringState;
            switch (aEventData.moveDir)
            {
                case MoveDirection.Right:
                    curStateInt++;
                    break;
                case MoveDirection.Left:
                    curStateInt--;
                    break;
                case MoveDirection.Down:
                    m_HoveringState = DisplayUGui.ESelectionState.EselectionCheat;
                    return;
                case MoveDirection.Up: break;
                default:
                    return;
            }

            if (curStateInt >= 0 && curStateInt < 4)
                m_HoveringState = (DisplayUGui.ESelectionState)curStateInt;
        }

        /// <summary>
        /// Ungrabbed, Left moves to the cheat lines and Up to Close. Grabbed, the normalized move
        /// is scaled by 5% of the screen and negated on both axes: on a 1920x1080 screen, moving
        /// right sends (-96, 0) to OnResizeWindow.
        /// </summary>
        protected void OnMoveResize(AxisEventData aEventData)
        {
            if (!m_IsStateSelected)
            {
                switch (aEventData.moveDir)
                {
                    case MoveDirection.Left:
                        m_HoveringState = DisplayUGui.ESelectionState.EselectionCheat;
                        break;
                    case MoveDirection.Up:
                        m_HoveringState = DisplayUGui.ESelectionState.EselectionClose;
                        break;
                }
                return;
            }

            Vector2 valResize = aEventData.moveVector.normalized;
            valResize.x *= -Screen.width * 0.05f;
            valResize.y *= -Screen.height * 0.05f;
            m_DisplayUGui.OnResizeWindow(valResize);
        }

        /// <summary>
        /// Ungrabbed, it navigates like the top bar. Grabbed, it sends the same scaled and negated
        /// step as OnMoveResize to OnRepositionWindow.
        /// </summary>
        protected void OnMoveWindow(AxisEventData aEventData)
        {
            if (!m_IsStateSelected)
            {
                OnMoveTopConsole(aEventData);
                return;
            }

            Vector2 valResize = aEventData.moveVector.normalized;
            valResize.x *= -Screen.width * 0.05f;
            valResize.y *= -Screen.height * 0.05f;
            m_DisplayUGui.OnRepositionWindow(valResize);
        }

        /// <summary>
        /// A selected line receives every move itself. Otherwise Up and Down change the line, Left
        /// goes to the line, and Right goes to the line and then to the resize handle when the line
        /// reports it did not use the move.
        /// </summary>
        protected void OnMoveLineCheat(AxisEventData aEventData)
        {
            if (m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).GetIsSelected())
            {
                m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnMove(aEventData);
                return;
            }

            switch (aEventData.moveDir)
            {
                case MoveDirection.Up:
                    m_SelectedLine--;
                    break;
                case MoveDirection.Down:
                    m_SelectedLine++;
                    break;
                case MoveDirection.Left:
                    m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnMove(aEventData);
                    return;
                case MoveDirection.Right:
                    if (!m_DisplayUGui.GetCheatLineDisplay(m_SelectedLine).OnMove(aEventData))
                        m_HoveringState = DisplayUGui.ESelectionState.EselectionResize;
                    return;
            }

            // Going above the first line moves the highlight to Previous and resets the index to
            // 0.
            if (m_SelectedLine < 0)
            {
                m_HoveringState = DisplayUGui.ESelectionState.EselectionPrevious;
                m_SelectedLine = 0;
                return;
            }

            // Past the last line the index is clamped to the last line and the scroll position is
            // left as is.
            if (m_SelectedLine >= m_DisplayUGui.GetCheatLineDisplayCount())
            {
                m_SelectedLine = m_DisplayUGui.GetCheatLineDisplayCount() - 1;
                return;
            }
            m_DisplayUGui.RepositionScrollRect(m_SelectedLine);
        }
        #endregion
    }
}
