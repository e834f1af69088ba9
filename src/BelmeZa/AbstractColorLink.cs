/*
 * Mirrors the selection state of another UI element onto a target component of type T. Awake
 * resolves an ISelectable from m_Link, applies the normal color instantly and subscribes to the
 * link's StateUpdated event. Each state change goes to one of four per-state virtual hooks, which
 * store a color in m_CurrentColor. ColorUpdated then lets a subclass apply that color. Colors come
 * either from the linked selectable or from this component's own m_Colors, chosen on each read by
 * m_UseLinkColors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BelmeZa
{
    public abstract class AbstractColorLink<T> : UnityBehaviour
    {
        public GameObject m_Link;
        /// <summary>
        /// When true, state colors are read from the linked selectable's ColorBlock on every state
        /// change instead of from m_Colors.
        /// </summary>
        public bool m_UseLinkColors;
        [SerializeField]
        protected ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        /// <summary>
        /// Last color chosen by a state hook; subclasses read it in ColorUpdated to apply it.
        /// </summary>
        protected Color m_CurrentColor;

        protected T Target { get; set; }

        protected ISelectable Link { get; set; }

        /// <summary>
        /// Both failure paths disable the component and return before subscribing, so Link is null
        /// afterwards and OnDestroy skips the unsubscribe.
        /// </summary>
        protected void Awake()
        {
            if (m_Link == null)
            {
                UnityEngine.Debug.LogError(string.Format("{0} :: Link needs a ISelectable component", typeof(AbstractColorLink<T>)), gameObject);
                enabled = false;
                return;
            }
            Link = m_Link.GetComponent(typeof(ISelectable)) as ISelectable;
            if (Link == null)
            {
                UnityEngine.Debug.LogError(string.Format("{0} :: Link needs a ISelectable component", typeof(AbstractColorLink<T>)), gameObject);
                enabled = false;
                return;
            }
            // The initial color is applied instantly before subscribing, so the target starts at
            // the normal color until the first state event arrives.
            m_CurrentColor = CurrenColorBlock.normalColor;
            ColorUpdated(true);
            Link.StateUpdated += LinkOnStateUpdated;
        }

        protected void OnDestroy()
        {
            if (Link != null)
            {
                Link.StateUpdated -= LinkOnStateUpdated;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// aState is cast to UGUISelectionState. A value outside the four handled cases leaves
        /// m_CurrentColor unchanged but still calls ColorUpdated, which reapplies the previous
        /// color.
        /// </summary>
        private void LinkOnStateUpdated(int aState, bool aInstant)
        {
            switch ((UGUISelectionState)aState)
            {
                case UGUISelectionState.Normal:
                    Normal(CurrenColorBlock.normalColor, aInstant);
                    break;
                case UGUISelectionState.Highlighted:
                    Highlighted(CurrenColorBlock.highlightedColor, aInstant);
                    break;
                case UGUISelectionState.Pressed:
                    Pressed(CurrenColorBlock.pressedColor, aInstant);
                    break;
                case UGUISelectionState.Disabled:
                    Disabled(CurrenColorBlock.disabledColor, aInstant);
                    break;
            }
            ColorUpdated(aInstant);
        }

        protected virtual void Normal(Color aColor, bool aInstant)
        {
            m_CurrentColor = aColor;
        }

        protected virtual void Highlighted(Color aColor, bool aInstant)
        {
            m_CurrentColor = aColor;
        }

        protected virtual void Pressed(Color aColor, bool aInstant)
        {
            m_CurrentColor = aColor;
        }

        protected virtual void Disabled(Color aColor, bool aInstant)
        {
            m_CurrentColor = aColor;
        }

        protected virtual void ColorUpdated(bool aInstant)
        {
        }

        /// <summary>
        /// Evaluated on every access, so a change to m_UseLinkColors takes effect at the next state
        /// change.
        /// </summary>
        protected ColorBlock CurrenColorBlock
        {
            get
            {
                return m_UseLinkColors ? Link.colors : m_Colors;
            }
        }
    }
}
