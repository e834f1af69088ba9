// Engine stand-in (Unity UI): base of the interactive controls, with its selection state machine.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>
	/// A control that is Normal, Highlighted (pointer over it or selected), Pressed (pointer down)
	/// or Disabled (not interactable). Each pointer or select event re-evaluates the state and
	/// shows it through <see cref="DoStateTransition"/>: a colour tint of the target graphic, a
	/// sprite swap on the image, or an animator trigger.
	/// </summary>
	public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		public enum Transition
		{
			None,
			ColorTint,
			SpriteSwap,
			Animation
		}

		protected enum SelectionState
		{
			Normal,
			Highlighted,
			Pressed,
			Disabled
		}

		[SerializeField]
		private Transition m_Transition = Transition.ColorTint;

		[SerializeField]
		private ColorBlock m_Colors = ColorBlock.defaultColorBlock;

		[SerializeField]
		private SpriteState m_SpriteState;

		[SerializeField]
		private AnimationTriggers m_AnimationTriggers = new AnimationTriggers();

		[SerializeField]
		private bool m_Interactable = true;

		[SerializeField]
		private Graphic m_TargetGraphic;

		private bool m_PointerInside;

		private bool m_PointerDown;

		private bool m_HasSelection;

		public Transition transition
		{
			get { return m_Transition; }
			set
			{
				m_Transition = value;
				OnSetProperty();
			}
		}

		public ColorBlock colors
		{
			get { return m_Colors; }
			set
			{
				m_Colors = value;
				OnSetProperty();
			}
		}

		public SpriteState spriteState
		{
			get { return m_SpriteState; }
			set
			{
				m_SpriteState = value;
				OnSetProperty();
			}
		}

		public AnimationTriggers animationTriggers
		{
			get { return m_AnimationTriggers; }
			set
			{
				m_AnimationTriggers = value;
				OnSetProperty();
			}
		}

		public Graphic targetGraphic
		{
			get { return m_TargetGraphic; }
			set
			{
				m_TargetGraphic = value;
				OnSetProperty();
			}
		}

		public Image image
		{
			get { return m_TargetGraphic as Image; }
		}

		public Animator animator
		{
			get { return GetComponent<Animator>(); }
		}

		/// <summary>
		/// Turning it off also gives up the event system's selection.
		/// </summary>
		public bool interactable
		{
			get { return m_Interactable; }
			set
			{
				if (m_Interactable == value)
				{
					return;
				}
				m_Interactable = value;
				if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
				{
					EventSystem.current.SetSelectedGameObject(null);
				}
				OnSetProperty();
			}
		}

		public virtual bool IsInteractable()
		{
			// Only the control's own flag counts here, while Unity's Selectable also requires
			// parent CanvasGroups to allow interaction.
			return m_Interactable;
		}

		protected SelectionState currentSelectionState
		{
			get
			{
				if (!IsInteractable())
				{
					return SelectionState.Disabled;
				}
				if (m_PointerDown)
				{
					return SelectionState.Pressed;
				}
				if (m_HasSelection || m_PointerInside)
				{
					return SelectionState.Highlighted;
				}
				return SelectionState.Normal;
			}
		}

		/// <summary>
		/// Without a target graphic set, the graphic on the same object is used.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			if (m_TargetGraphic == null)
			{
				m_TargetGraphic = GetComponent<Graphic>();
			}
		}

		/// <summary>
		/// Shows the current state at once.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
			{
				m_HasSelection = true;
			}
			DoStateTransition(currentSelectionState, true);
		}

		protected override void OnDisable()
		{
			// Only the flags are cleared here, while Unity's Selectable also resets the shown
			// state on disable (white tint, no override sprite, normal trigger).
			m_PointerInside = false;
			m_PointerDown = false;
			m_HasSelection = false;
			base.OnDisable();
		}

		private void OnSetProperty()
		{
			if (IsActive())
			{
				DoStateTransition(currentSelectionState, false);
			}
		}

		private void EvaluateAndTransition()
		{
			if (IsActive())
			{
				DoStateTransition(currentSelectionState, false);
			}
		}

		/// <summary>
		/// Applies the state's colour (times the multiplier), sprite or trigger, as the transition
		/// says.
		/// </summary>
		protected virtual void DoStateTransition(SelectionState aState, bool aInstant)
		{
			if (!gameObject.activeInHierarchy)
			{
				return;
			}
			Color lTint;
			Sprite lSprite;
			string lTrigger;
			switch (aState)
			{
				case SelectionState.Highlighted:
					lTint = m_Colors.highlightedColor;
					lSprite = m_SpriteState.highlightedSprite;
					lTrigger = m_AnimationTriggers.highlightedTrigger;
					break;
				case SelectionState.Pressed:
					lTint = m_Colors.pressedColor;
					lSprite = m_SpriteState.pressedSprite;
					lTrigger = m_AnimationTriggers.pressedTrigger;
					break;
				case SelectionState.Disabled:
					lTint = m_Colors.disabledColor;
					lSprite = m_SpriteState.disabledSprite;
					lTrigger = m_AnimationTriggers.disabledTrigger;
					break;
				default:
					lTint = m_Colors.normalColor;
					lSprite = null;
					lTrigger = m_AnimationTriggers.normalTrigger;
					break;
			}
			switch (m_Transition)
			{
				case Transition.ColorTint:
					if (m_TargetGraphic != null)
					{
						m_TargetGraphic.CrossFadeColor(lTint * m_Colors.colorMultiplier, aInstant ? 0f : m_Colors.fadeDuration, true, true);
					}
					break;
				case Transition.SpriteSwap:
					if (image != null)
					{
						image.overrideSprite = lSprite;
					}
					break;
				case Transition.Animation:
					Animator lAnimator = animator;
					if (string.IsNullOrEmpty(lTrigger) || lAnimator == null || !lAnimator.isActiveAndEnabled || lAnimator.runtimeAnimatorController == null)
					{
						break;
					}
					lAnimator.ResetTrigger(m_AnimationTriggers.normalTrigger);
					lAnimator.ResetTrigger(m_AnimationTriggers.highlightedTrigger);
					lAnimator.ResetTrigger(m_AnimationTriggers.pressedTrigger);
					lAnimator.ResetTrigger(m_AnimationTriggers.disabledTrigger);
					lAnimator.SetTrigger(lTrigger);
					break;
			}
		}

		/// <summary>
		/// An interactable control takes the selection and is pressed.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData aEventData)
		{
			// Any pointer button presses the control here, while Unity's Selectable ignores all
			// but the left button, in OnPointerDown and in OnPointerUp.
			if (!IsActive() || !IsInteractable())
			{
				return;
			}
			if (EventSystem.current != null)
			{
				EventSystem.current.SetSelectedGameObject(gameObject);
			}
			m_PointerDown = true;
			EvaluateAndTransition();
		}

		public virtual void OnPointerUp(PointerEventData aEventData)
		{
			m_PointerDown = false;
			EvaluateAndTransition();
		}

		public virtual void OnPointerEnter(PointerEventData aEventData)
		{
			m_PointerInside = true;
			EvaluateAndTransition();
		}

		public virtual void OnPointerExit(PointerEventData aEventData)
		{
			m_PointerInside = false;
			EvaluateAndTransition();
		}

		public virtual void OnSelect(BaseEventData aEventData)
		{
			m_HasSelection = true;
			EvaluateAndTransition();
		}

		public virtual void OnDeselect(BaseEventData aEventData)
		{
			m_HasSelection = false;
			EvaluateAndTransition();
		}
	}
}
