/*
 * A Unity UI Button whose highlighted, pressed and disabled sprites are named entries in an atlas,
 * with an added SpriteSwapAndColor transition that applies the tint and the sprite together.
 * Enabling the button, or changing its atlas, asks a lazily created SpriteDataController to load
 * the atlas texture. The controller is built with Refresh and RefreshSpriteState as its callbacks:
 * Refresh looks the three names up in the atlas data and asks the controller for a SpriteState,
 * and RefreshSpriteState stores that state in the base spriteState. DoStateTransition reads that
 * spriteState and m_TransitionOverride, and every path through it raises m_StateUpdated. The
 * serialization callbacks keep m_TransitionOverride and Button.transition in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BelmeZa.Extension.Dotnet;

namespace BelmeZa
{
    public abstract class AbstractButtonIgloo<T> : Button, ISpriteSelectableOverride, ISpriteSwapOverride, ISelectable, ISerializationCallbackReceiver
        where T : UnityEngine.Object, IAtlasIgloo
    {
        #region Static members

        /// <summary>
        /// Static, so there is one logger per constructed type AbstractButtonIgloo&lt;T&gt;,
        /// created by the first Awake that finds it null.
        /// </summary>
        private static InternalLogWrapper m_Logger;

        #endregion

        #region Public members
        
        /// <summary>
        /// Sprite names looked up in the atlas data. Writing these fields directly skips the
        /// refresh that the matching properties trigger.
        /// </summary>
        public String m_HighlightSpriteName;
        public String m_PressedSpriteName;
        public String m_DisabledSpriteName;
        
        /// <summary>
        /// Created on first need by GetSpriteController and dropped by ReleaseControllers, so
        /// AtlasData and Texture are null until an atlas load has been requested.
        /// </summary>
        private SpriteDataController m_SpriteController;

        #endregion

        #region Member 

        /// <summary>
        /// Transition mode used by DoStateTransition in place of base.transition. Its type has one
        /// value the base enum lacks, SpriteSwapAndColor.
        /// </summary>
        [SerializeField]
        private UGUITransitionState m_TransitionOverride = UGUITransitionState.ColorTint;
        /// <summary>
        /// Stays false until the first OnBeforeSerialize. While it is false, OnAfterDeserialize
        /// adopts base.transition as the override.
        /// </summary>
        [SerializeField]
        private Boolean m_TransitionOverridden;
        /// <summary>
        /// Raised with the state from CurrentSelectionState and a flag saying whether the
        /// transition was instant.
        /// </summary>
        protected AllalorEvent<Int32, Boolean> m_StateUpdated;

        #endregion

        #region Unity methods

        protected override void Awake()
        {
            base.Awake();
            if (m_Logger == null)
            {
                m_Logger = Debug.GetInternalLogger(typeof(AbstractButtonIgloo<T>));
            }
        }

        #endregion

        #region Public properties

        protected AtlasData AtlasData
        {
            get
            {
                return m_SpriteController.IsNotNullExt()
                    ? m_SpriteController.AtlasData
                    : null;
            }
        }

        protected Texture2D Texture
        {
            get
            {
                return m_SpriteController.IsNotNullExt()
                    ? m_SpriteController.Texture
                    : null;
            }
        }

        public void ClearStateUpdate()
        {
            m_StateUpdated.Clear();
        }

        /// <summary>
        /// The argument is cast to T before the comparison, so an atlas of another type throws
        /// InvalidCastException. T is a UnityEngine.Object, so == uses Unity's equality, and
        /// passing the current atlas returns without reloading.
        /// </summary>
        public void SetAtlas(IAtlasIgloo aAtlas)
        {
            if ((T) aAtlas == Atlas)
            {
                return;
            }
            Atlas = (T) aAtlas;
            OnAtlasChanged();
        }

        /// <summary>
        /// Hides Button.transition, so code reading it through this type sees the override mode,
        /// which can be SpriteSwapAndColor.
        /// </summary>
        public new UGUITransitionState transition
        {
            get { return m_TransitionOverride; }
        }

        public IAtlasIgloo GetAtlas
        {
            get { return Atlas; }
        }

        /// <summary>
        /// Each sprite-name setter refreshes only when the value changes. Names set before the
        /// texture has loaded wait, because UpdateSelectionStateSprite returns early until atlas
        /// data and texture exist.
        /// </summary>
        public String HighlightSpriteName
        {
            get
            {
                return m_HighlightSpriteName;
            }
            set
            {
                if (m_HighlightSpriteName != value)
                {
                    m_HighlightSpriteName = value;
                    UpdateSelectionStateSprite();
                }
            }
        }

        public String PressedSpriteName
        {
            get
            {
                return m_PressedSpriteName;
            }
            set
            {
                if (m_PressedSpriteName != value)
                {
                    m_PressedSpriteName = value;
                    UpdateSelectionStateSprite();
                }
            }
        }

        public String DisabledSpriteName
        {
            get
            {
                return m_DisabledSpriteName;
            }
            set
            {
                if (m_DisabledSpriteName != value)
                {
                    m_DisabledSpriteName = value;
                    UpdateSelectionStateSprite();
                }
            }
        }

        /// <summary>
        /// A non-interactable button always reports Disabled, whatever the base
        /// currentSelectionState holds. The value is the SelectionState enum cast to Int32.
        /// </summary>
        public Int32 CurrentSelectionState
        {
            get
            {
                return IsInteractable()
                    ? (Int32) currentSelectionState
                    : (Int32) SelectionState.Disabled;
            }
        }

        #endregion

        #region Public events

        /// <summary>
        /// Subscribers are added to and removed from m_StateUpdated, so DoStateTransition, Refresh,
        /// OnEnable and OnDisable all reach them.
        /// </summary>
        public event Action<Int32, Boolean> StateUpdated
        {
            add
            {
                m_StateUpdated += value;
            }
            remove
            {
                m_StateUpdated -= value;
            }
        }

        #endregion

        #region Abstract properties

        public abstract T Atlas { get; set; }
        public abstract List<IImageOverride> ChildrenImages { get; }

        #endregion

        #region Protected methods

        /// <summary>
        /// Runs the base enable first, then requests the atlas texture, then reports the current
        /// state as a non-instant update.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            OnAtlasChanged();
            m_StateUpdated.Invoke(CurrentSelectionState, false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            m_StateUpdated.Invoke(CurrentSelectionState, false);
        }

        /// <summary>
        /// A null atlas releases the controller's texture but keeps the controller. A non-null
        /// atlas starts a texture load through GetSpriteController, creating the controller if
        /// needed.
        /// </summary>
        private void OnAtlasChanged()
        {
            if (Atlas.IsNullExt())
            {
                if (m_SpriteController.IsNotNullExt())
                {
                    m_SpriteController.ReleaseAtlasTexture();
                }
                return;
            }
            LoadAtlasTexture();
        }

        /// <summary>
        /// Listeners are notified with instant = true even when no texture is loaded yet. The
        /// sprite state is rebuilt only when Texture exists; Unity's bool conversion treats a null
        /// or destroyed texture as false.
        /// </summary>
        public void Refresh()
        {
            m_StateUpdated.Invoke(CurrentSelectionState, true);
            if (!Texture)
            {
                return;
            }
            UpdateSelectionStateSprite();
        }

        /// <summary>
        /// Coroutines are stopped before the controller is released, then the base Button teardown
        /// runs.
        /// </summary>
        protected override void OnDestroy()
        {
            StopAllCoroutines();
            ReleaseControllers();
            base.OnDestroy();
        }

        /// <summary>
        /// Outside the editor the controller is released and cleared. In the editor it is left as
        /// it is.
        /// </summary>
        protected void ReleaseControllers()
        {
            if (!Application.isEditor && m_SpriteController.IsNotNullExt())
            {
                m_SpriteController.Release();
                m_SpriteController = null;
            }
        }

        /// <summary>
        /// Names that the atlas does not contain are passed on as whatever FindSpriteData returns.
        /// The scale is the atlas pixel units times the resolution ratio; for example, 100 × 0.5
        /// gives 50.
        /// </summary>
        protected void UpdateSelectionStateSprite()
        {
            if (AtlasData.IsNullExt() || !Texture)
            {
                return;
            }

            SpriteStateData spriteStateData = new SpriteStateData
            {
                HighlightedSpriteData = AtlasData.FindSpriteData(m_HighlightSpriteName),
                PressedSpriteData = AtlasData.FindSpriteData(m_PressedSpriteName),
                DisabledSpriteData = AtlasData.FindSpriteData(m_DisabledSpriteName)
            };

            GetSpriteController().LoadSpriteState(spriteStateData, Texture,
                                                  AtlasData.m_PixelUnits * ResolutionManager.CurrentResolutionRefRatio,
                                                  false, false);
        }

        /// <summary>
        /// The controller is given Refresh and RefreshSpriteState, which ties the loading callbacks
        /// to this button.
        /// </summary>
        private SpriteDataController GetSpriteController()
        {
            if (m_SpriteController.IsNullExt())
            {
                m_SpriteController = new SpriteDataController(Refresh, RefreshSpriteState);
            }
            return m_SpriteController;
        }

        protected void LoadAtlasTexture()
        {
            GetSpriteController().LoadTexture(Atlas);
        }

        /// <summary>
        /// A result that arrives once the component is destroyed is ignored, so no sprite state is
        /// written to a dead object.
        /// </summary>
        private void RefreshSpriteState(SpriteState aSpriteState)
        {
            if (IsDestroyed())
            {
                return;
            }
            spriteState = aSpriteState;
        }

        #endregion

        #region Pointer implementation

        /// <summary>
        /// After the base release handling, OnDeselect is called so the button drops its selected
        /// state after a press.
        /// </summary>
        public override void OnPointerUp(PointerEventData aEventData)
        {
            base.OnPointerUp(aEventData);
            OnDeselect(aEventData);
        }

        /// <summary>
        /// A destroyed or inactive button makes no visual change but still notifies listeners. For
        /// an active button, each known state picks its tint, sprite and trigger. Normal uses a
        /// null sprite, so the image falls back to its own sprite. Any other state value gets
        /// black, no sprite and an empty trigger, and TriggerAnimation ignores an empty trigger.
        /// </summary>
        protected override void DoStateTransition(SelectionState aState, Boolean aInstant)
        {
            if (IsDestroyed() || !IsActive())
            {
                m_StateUpdated.Invoke(CurrentSelectionState, aInstant);
                return;
            }

            Color tintColor;
            Sprite transitionSprite;
            String triggerName;

            switch (aState)
            {
                case SelectionState.Normal:
                    tintColor = colors.normalColor;
                    transitionSprite = null;
                    triggerName = animationTriggers.normalTrigger;
                    break;
                case SelectionState.Highlighted:
                    tintColor = colors.highlightedColor;
                    transitionSprite = spriteState.highlightedSprite;
                    triggerName = animationTriggers.highlightedTrigger;
                    break;
                case SelectionState.Pressed:
                    tintColor = colors.pressedColor;
                    transitionSprite = spriteState.pressedSprite;
                    triggerName = animationTriggers.pressedTrigger;
                    break;
                case SelectionState.Disabled:
                    tintColor = colors.disabledColor;
                    transitionSprite = spriteState.disabledSprite;
                    triggerName = animationTriggers.disabledTrigger;
                    break;
                default:
                    tintColor = Color.black;
                    transitionSprite = null;
                    triggerName = String.Empty;
                    break;
            }

            // SpriteSwapAndColor applies both the tint and the sprite; a mode not listed here applies no
            // visual change.
            switch (m_TransitionOverride)
            {
                case UGUITransitionState.ColorTint:
                    // The tint is scaled by the color multiplier. For example, a pressed color of
                    // (0.78, 0.78, 0.78, 1) with a multiplier of 1 is applied as is.
                    StartColorTween(tintColor * colors.colorMultiplier, aInstant);
                    break;
                case UGUITransitionState.SpriteSwap:
                    DoSpriteSwap(transitionSprite);
                    break;
                case UGUITransitionState.Animation:
                    TriggerAnimation(triggerName);
                    break;
                case UGUITransitionState.SpriteSwapAndColor:
                    StartColorTween(tintColor * colors.colorMultiplier, aInstant);
                    DoSpriteSwap(transitionSprite);
                    break;
            }
            // Listeners are notified after the visual change has been started.
            m_StateUpdated.Invoke(CurrentSelectionState, aInstant);
        }

        /// <summary>
        /// Without a target graphic there is nothing to tint. An instant transition uses a duration
        /// of 0; otherwise colors.fadeDuration is used. The tween ignores time scale and includes
        /// alpha.
        /// </summary>
        private void StartColorTween(Color aTargetColor, Boolean aInstant)
        {
            if (!targetGraphic)
            {
                return;
            }
            targetGraphic.CrossFadeColor(aTargetColor, aInstant ? 0f : colors.fadeDuration, true, true);
        }

        /// <summary>
        /// Sets overrideSprite on the button's image. A null sprite clears the override, so the
        /// image shows its own sprite.
        /// </summary>
        private void DoSpriteSwap(Sprite aNewSprite)
        {
            if (!image)
            {
                return;
            }
            image.overrideSprite = aNewSprite;
        }

        /// <summary>
        /// All four triggers are reset before the new one is set, so a trigger left pending by an
        /// earlier state cannot fire afterwards.
        /// </summary>
        private void TriggerAnimation(String aTriggername)
        {
            if (string.IsNullOrEmpty(aTriggername) || !animator || !animator.isActiveAndEnabled || !animator.runtimeAnimatorController)
            {
                return;
            }
            animator.ResetTrigger(animationTriggers.normalTrigger);
            animator.ResetTrigger(animationTriggers.pressedTrigger);
            animator.ResetTrigger(animationTriggers.highlightedTrigger);
            animator.ResetTrigger(animationTriggers.disabledTrigger);
            animator.SetTrigger(aTriggername);
        }

        #endregion

        #region ISerializationCallbackReceiver implementation

        /// <summary>
        /// The base Button has no SpriteSwapAndColor value, so the base transition is left unchanged in
        /// that case; the flag marks the override as authoritative from now on.
        /// </summary>
        public void OnBeforeSerialize()
        {
            if (m_TransitionOverride != UGUITransitionState.SpriteSwapAndColor)
            {
                // The cast works by numeric value, so the modes the two enums share must have the
                // same numbers in both.
                base.transition = (Transition) m_TransitionOverride;
            }
            m_TransitionOverridden = true;
        }

        /// <summary>
        /// base.transition is copied only for data never saved by this class (the flag is unset)
        /// and only when it differs from ColorTint, which is already the override's default.
        /// </summary>
        public void OnAfterDeserialize()
        {
            if (base.transition != Transition.ColorTint && !m_TransitionOverridden)
            {
                m_TransitionOverride = (UGUITransitionState) base.transition;
            }
        }

        #endregion

        #region ISpriteSelectableOverride implementation

        /// <summary>
        /// The explicit interface members below only expose the matching base Selectable or Button
        /// members.
        /// </summary>
        bool ISpriteSelectableOverride.interactable
        {
            get
            {
                return base.interactable;
            }
        }

        #endregion

        #region ISpriteSwapOverride implementation

        SpriteState ISpriteSwapOverride.spriteState
        {
            get
            {
                return base.spriteState;
            }
            set
            {
                base.spriteState = value;
            }
        }

        AnimationTriggers ISpriteSwapOverride.animationTriggers
        {
            get
            {
                return base.animationTriggers;
            }
            set
            {
                base.animationTriggers = value;
            }
        }

        #endregion

        #region ISelectable implementation

        ColorBlock ISelectable.colors
        {
            get
            {
                return base.colors;
            }
        }

        GameObject ISelectable.gameObject
        {
            get
            {
                return base.gameObject;
            }
        }

        #endregion
    }
}
