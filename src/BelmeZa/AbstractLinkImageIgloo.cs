/*
 * Drives an image from the selection state of a separate selectable control, so this graphic can
 * tint, swap sprites or fire animator triggers as that control changes. On Awake the image looks
 * for an ISpriteSelectableOverride on m_Link, or on its parent when m_Link has none, and
 * subscribes UpdateStateSprite to its StateUpdated event. Update keeps retrying that lookup while
 * m_Link is set and nothing was found. Each reported state goes through DoStateTransition, which
 * applies this image's own transition mode, colours and triggers. In sprite swap modes, Refresh
 * loads the state sprites from the atlas through a lazily created SpriteDataController, and its
 * callback stores them and reapplies the current state.
 */
using UnityEngine;
using UnityEngine.UI;

using BelmeZa.Extension.Dotnet;

namespace BelmeZa
{
    public abstract class AbstractLinkImageIgloo<T> : AbstractImageIgloo<T>, ISpriteSwapOverride where T : class, IAtlasIgloo
    {
        private static InternalLogWrapper m_Logger;

        /// <summary>
        /// Sprite names looked up in the atlas data by UpdateSelectionStateSprite to build the
        /// highlight, pressed and disabled sprites; they only matter when the transition is a
        /// sprite swap mode.
        /// </summary>
        public string           m_HighlightSpriteName;
        public string           m_PressedSpriteName;
        public string           m_DisabledSpriteName;
        /// <summary>
        /// Optional object whose ISpriteSelectableOverride component supplies the state; when it is
        /// unset or has no such component, the parent transform is searched instead.
        /// </summary>
        public GameObject       m_Link;

        [SerializeField]
        protected ColorBlock                     m_Colors    = ColorBlock.defaultColorBlock;
        [SerializeField]
        protected UGUITransitionState            m_Transition = UGUITransitionState.ColorTint;
        [SerializeField]
        protected SpriteState                    m_SpriteState;
        [SerializeField]
        protected AnimationTriggers              m_AnimationTriggers;

        /// <summary>
        /// Source of selection states; while it is null, Refresh returns at once and
        /// LinkSelectionState reports Normal.
        /// </summary>
        protected ISpriteSelectableOverride    m_Selectable;
        /// <summary>
        /// Created on first use by GetSpriteController and released in ReleaseControllers outside
        /// the editor.
        /// </summary>
        protected SpriteDataController         m_SpriteStateController;

        public abstract System.Collections.Generic.List<IImageOverride> ChildrenImages { get; }
        public string HighlightSpriteName{ get { return m_HighlightSpriteName; } set { m_HighlightSpriteName = value; } }
        public string PressedSpriteName{ get { return m_PressedSpriteName; } set { m_PressedSpriteName = value; } }
        public string DisabledSpriteName{ get { return m_DisabledSpriteName; } set { m_DisabledSpriteName = value; } }

        public UGUITransitionState transition { get { return m_Transition; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
        public AnimationTriggers animationTriggers { get { return m_AnimationTriggers; } set { m_AnimationTriggers = value; } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

        /// <summary>
        /// State of the linked control as an int, falling back to Normal so a state can always be
        /// applied.
        /// </summary>
        private int LinkSelectionState
        {
            get
            {
                if (!m_Selectable.IsNullExt()) return m_Selectable.CurrentSelectionState;
                else                           return (int)UGUISelectionState.Normal;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            if (m_Logger == null)
            {
                m_Logger = Debug.GetInternalLogger(typeof(AbstractLinkImageIgloo<T>));
            }

            InitLinkObject();
        }

        /// <summary>
        /// Retries the lookup each frame only while m_Link is assigned and no selectable has been
        /// found; once one is found and subscribed, this check stops calling InitLinkObject.
        /// </summary>
        void Update()
        {
            if (m_Link && m_Selectable.IsNullExt())
            {
                InitLinkObject();
            }
        }

        protected void InitLinkObject()
        {
            if (m_Link) m_Selectable = m_Link.GetComponent(typeof(ISpriteSelectableOverride)) as ISpriteSelectableOverride;
            if (m_Selectable.IsNullExt()) m_Selectable = this.transform.parent.GetComponent(typeof(ISpriteSelectableOverride)) as ISpriteSelectableOverride;
            // OnDestroy removes this same handler, so subscription and removal stay paired on the
            // one m_Selectable.
            if (m_Selectable.IsNotNullExt()) m_Selectable.StateUpdated += this.UpdateStateSprite;
        }

        protected override void OnDestroy()
        {
            if (m_Selectable.IsNotNullExt()) m_Selectable.StateUpdated -= this.UpdateStateSprite;
            base.OnDestroy();
        }

        public override void Refresh()
        {
            if (m_Selectable.IsNullExt()) return;
            // The base refresh is skipped only when sprite swapping is on and the linked control
            // is in a state other than Normal.
            if (m_Selectable.IsNullExt() || m_Selectable.CurrentSelectionState == (int)UGUISelectionState.Normal || !HasSpriteSwap()) base.Refresh();
            // Sprite swap modes rebuild the state sprites, which come back through
            // RefreshSpriteState; other modes apply the linked state instantly here.
            if (HasSpriteSwap()) UpdateSelectionStateSprite();
            else                 UpdateStateSprite(LinkSelectionState, true);
            // Child images are refreshed after this image's own state has been applied.
            RefreshImages();
        }

        private void RefreshImages()
        {
            foreach (IImageOverride image in ChildrenImages) image.Refresh();
        }

        private bool HasSpriteSwap()
        {
            return transition == UGUITransitionState.SpriteSwap || transition == UGUITransitionState.SpriteSwapAndColor;
        }

        protected override void ReleaseControllers()
        {
            base.ReleaseControllers();
            if (!Application.isEditor && m_SpriteStateController.IsNotNullExt())
            {
                m_SpriteStateController.Release();
                m_SpriteStateController = null;
            }
        }

        protected void UpdateSelectionStateSprite()
        {
            // Needs both the atlas data and its texture; before they are loaded this returns
            // without doing anything.
            if (AtlasData.IsNullExt() || !Texture) return;
            SpriteStateData stateData = new SpriteStateData();
            stateData.HighlightedSpriteData = this.AtlasData.FindSpriteData(m_HighlightSpriteName);
            stateData.PressedSpriteData     = this.AtlasData.FindSpriteData(m_PressedSpriteName);
            stateData.DisabledSpriteData    = this.AtlasData.FindSpriteData(m_DisabledSpriteName);
            // Pixel units are scaled by the current resolution ratio, e.g. 100 units at a ratio of
            // 0.5 gives 50.
            GetSpriteController().LoadSpriteState(stateData, this.Texture, this.AtlasData.m_PixelUnits * ResolutionManager.CurrentResolutionRefRatio, false, false);
        }

        private SpriteDataController GetSpriteController()
        {
            if (m_SpriteStateController.IsNullExt())
            {
                // Refresh and RefreshSpriteState are handed to the controller as its two
                // callbacks, which is how its results reach this image.
                m_SpriteStateController = new SpriteDataController(this.Refresh, RefreshSpriteState);
            }
            return m_SpriteStateController;
        }

        private void RefreshSpriteState(SpriteState aSpriteState)
        {
            // A callback that comes in after the component is destroyed is ignored.
            if (IsDestroyed()) return;
            spriteState = aSpriteState;
            // Reapplies the current linked state instantly so the new sprites show without waiting
            // for the next state change.
            UpdateStateSprite(LinkSelectionState, true);
        }

        private void UpdateStateSprite(int aState, bool aInstant)
        {
            DoStateTransition((UGUISelectionState)aState, aInstant);
        }

        protected virtual void DoStateTransition(UGUISelectionState aState, bool aInstant)
        {
            Color tintColor;
            Sprite transitionSprite;
            string       triggerName;

            // Picks the colour, sprite and trigger for the state first; Normal uses a null sprite
            // so the override is cleared and the image's own sprite shows, and unknown values get
            // black, no sprite and an empty trigger, which TriggerAnimation ignores.
            switch (aState)
            {
                case UGUISelectionState.Normal:
                    tintColor = this.colors.normalColor;
                    transitionSprite = null;
                    triggerName = m_AnimationTriggers.normalTrigger;
                    break;
                case UGUISelectionState.Highlighted:
                    tintColor = this.colors.highlightedColor;
                    transitionSprite = spriteState.highlightedSprite;
                    triggerName = m_AnimationTriggers.highlightedTrigger;
                    break;
                case UGUISelectionState.Pressed:
                    tintColor = this.colors.pressedColor;
                    transitionSprite = spriteState.pressedSprite;
                    triggerName = m_AnimationTriggers.pressedTrigger;
                    break;
                case UGUISelectionState.Disabled:
                    tintColor = this.colors.disabledColor;
                    transitionSprite = spriteState.disabledSprite;
                    triggerName = m_AnimationTriggers.disabledTrigger;
                    break;
                default:
                    tintColor = Color.black;
                    transitionSprite = null;
                    triggerName = string.Empty;
                    break;
            }

            // Applies them according to this image's own transition mode, not the linked
            // control's.
            switch (m_Transition)
            {
                case UGUITransitionState.None:
                    break;

                case UGUITransitionState.ColorTint:
                    StartColorTween(tintColor * this.colors.colorMultiplier, aInstant);
                    break;

                case UGUITransitionState.SpriteSwap:
                    // Plain sprite swap still tweens, but to white times the multiplier, so with a
                    // multiplier of 1 the sprite keeps its own colours; SpriteSwapAndColor also
                    // tints with the state colour.
                    StartColorTween(Color.white * this.colors.colorMultiplier, aInstant);
                    DoSpriteSwap(transitionSprite);
                    break;

                case UGUITransitionState.Animation:
                    TriggerAnimation(triggerName);
                    break;

                case UGUITransitionState.SpriteSwapAndColor:
                    StartColorTween(tintColor * this.colors.colorMultiplier, aInstant);
                    DoSpriteSwap(transitionSprite);
                    break;
            }
        }

        private void DoSpriteSwap(Sprite aSprite)
        {
            this.overrideSprite = aSprite;
        }

        private void StartColorTween(Color aTargetColor, bool aInstant)
        {
            // Instant transitions use a zero duration; the two true flags make the fade ignore
            // time scale and include alpha.
            CrossFadeColor(aTargetColor, aInstant ? 0f : m_Colors.fadeDuration, true, true);
        }

        private void TriggerAnimation(string aTriggername)
        {
            Animator animator = GetComponent<Animator>();
            // Returns quietly when the trigger is empty or there is no active, enabled animator
            // with a controller.
            if (string.IsNullOrEmpty(aTriggername) || animator.IsNullExt() || !animator.isActiveAndEnabled || animator.runtimeAnimatorController.IsNullExt()) return;
            // All four triggers are reset before the new one is set, so an earlier unconsumed
            // trigger cannot fire after it.
            animator.ResetTrigger(m_AnimationTriggers.normalTrigger);
            animator.ResetTrigger(m_AnimationTriggers.pressedTrigger);
            animator.ResetTrigger(m_AnimationTriggers.highlightedTrigger);
            animator.ResetTrigger(m_AnimationTriggers.disabledTrigger);
            animator.SetTrigger(aTriggername);
        }

    }
}
