/*
 * Extends Unity's Slider so it broadcasts its selection state to subscribed components and builds
 * its sprite-swap sprites from an atlas. The state is pushed through m_StateUpdated after every
 * Unity transition and on enable, disable, Refresh and edit-mode Start, as the Disabled value
 * whenever the slider is not interactable. Enabling it or changing the atlas first passes the
 * atlas to each child image, then loads the texture through a SpriteDataController created on
 * first use. Refresh, one of the controller's callbacks, rebuilds the highlight, pressed and
 * disabled sprites from their names, and RefreshSpriteState, the other, installs the result on the
 * slider.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BelmeZa.Extension.Dotnet;

namespace BelmeZa
{
    public abstract class AbstractSliderIgloo<T> : Slider, ISpriteSelectableOverride, ISelectable
        where T : UnityEngine.Object, IAtlasIgloo
    {
        private static InternalLogWrapper m_Logger;

        public string               m_HighlightSpriteName;
        public string               m_PressedSpriteName;
        public string               m_DisabledSpriteName;

        private   SpriteDataController m_SpriteController;
        /// <summary>
        /// Listener list behind StateUpdated; ClearStateUpdate empties it.
        /// </summary>
        protected AllalorEvent<int, bool>  m_StateUpdated;

        public abstract T Atlas { get; set; }
        public abstract System.Collections.Generic.List<IImageOverride> ChildrenImages { get; }
        protected AtlasData  AtlasData { get { return m_SpriteController.IsNotNullExt() ? m_SpriteController.AtlasData : null; } }
        protected Texture2D  Texture   { get { return m_SpriteController.IsNotNullExt() ? m_SpriteController.Texture : null; } }

        public void ClearStateUpdate()
        {
            m_StateUpdated.Clear();
        }

        public void SetAtlas(IAtlasIgloo aAtlas)
        {
            // Returns early when the same atlas is assigned again; the argument must be castable
            // to T.
            if ((T)aAtlas == Atlas) return;
            Atlas = (T)aAtlas;
            OnAtlasChanged();
        }

        /// <summary>
        /// Converts Unity's Transition by member name, e.g. Transition.ColorTint becomes
        /// UGUITransitionState.ColorTint.
        /// </summary>
        public UGUITransitionState transition { get { return Enum.Parse(typeof(UGUITransitionState), base.transition.ToString()).IsNullExt() ? UGUITransitionState.None : (UGUITransitionState)Enum.Parse(typeof(UGUITransitionState), base.transition.ToString()); } }
        bool ISpriteSelectableOverride.interactable { get { return base.interactable; } }
        public IAtlasIgloo GetAtlas { get { return Atlas; } }
        /// <summary>
        /// The setters rebuild the state sprites only when the name differs from the stored one.
        /// </summary>
        public string HighlightSpriteName { get { return m_HighlightSpriteName; } set { if (m_HighlightSpriteName != value) { m_HighlightSpriteName = value; UpdateSelectionStateSprite(); } } }
        public string PressedSpriteName { get { return m_PressedSpriteName; } set { if (m_PressedSpriteName != value) { m_PressedSpriteName = value; UpdateSelectionStateSprite(); } } }
        public string DisabledSpriteName { get { return m_DisabledSpriteName; } set { if (m_DisabledSpriteName != value) { m_DisabledSpriteName = value; UpdateSelectionStateSprite(); } } }

        SpriteState ISpriteSwapOverride.spriteState { get { return base.spriteState; } set { base.spriteState = value; } }
        AnimationTriggers ISpriteSwapOverride.animationTriggers { get { return base.animationTriggers; } set { base.animationTriggers = value; } }
        ColorBlock ISelectable.colors { get { return base.colors; } }
        GameObject ISelectable.gameObject { get { return base.gameObject; } }

        public int CurrentSelectionState
        {
            get
            {
                // Not interactable always reads as Disabled, whatever Unity's own state is.
                if (!IsInteractable()) return (int)UGUISelectionState.Disabled;
                return (int)this.currentSelectionState;
            }
        }

        public event Action<int, bool> StateUpdated
        {
            add    { m_StateUpdated += value; }
            remove { m_StateUpdated -= value; }
        }

        protected override void Awake()
        {
            base.Awake();

            if (m_Logger == null)
            {
                m_Logger = Debug.GetInternalLogger(typeof(AbstractSliderIgloo<T>));
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The atlas is applied before listeners are told the state, which is sent as animated
            // rather than instant.
            OnAtlasChanged();
            m_StateUpdated.Invoke(CurrentSelectionState, false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Disabling the slider also notifies listeners.
            m_StateUpdated.Invoke(CurrentSelectionState, false);
        }

        protected override void Start()
        {
            base.Start();
            // Only in the editor outside play mode do listeners get an instant state at Start, so
            // linked graphics look right while editing.
            if (Application.isEditor && !Application.isPlaying)
            {
                m_StateUpdated.Invoke(CurrentSelectionState, true);
            }
        }

        private void OnAtlasChanged()
        {
            if(Atlas.IsNullExt())
            {
                // A null atlas releases any loaded texture, leaves the controller in place and is
                // not passed on to the children.
                if (m_SpriteController.IsNotNullExt()) m_SpriteController.ReleaseAtlasTexture();
                return;
            }

            // Child images get the same atlas before the slider loads its own texture.
            foreach (IImageOverride image in ChildrenImages)
                image.SetAtlas(Atlas);

            LoadAtlasTexture();
        }

        public void Refresh()
        {
            // Listeners hear the state instantly even when no texture is loaded yet.
            m_StateUpdated.Invoke(CurrentSelectionState, true);
            if (!Texture) return;
            UpdateSelectionStateSprite();
        }

        protected override void OnDestroy()
        {
            // Coroutines are stopped and controllers released before Unity's teardown.
            StopAllCoroutines();
            ReleaseControllers();

            base.OnDestroy();
        }

        protected virtual void ReleaseControllers()
        {
            if (!Application.isEditor && m_SpriteController.IsNotNullExt())
            {
                m_SpriteController.Release();
                m_SpriteController = null;
            }
        }

        protected void UpdateSelectionStateSprite()
        {
            // Skipped until atlas data and texture exist; pixel units are scaled by the resolution
            // ratio, e.g. 100 at 2.0 gives 200.
            if (AtlasData.IsNullExt() || !Texture) return;
            SpriteStateData stateData = new SpriteStateData();
            stateData.HighlightedSpriteData = this.AtlasData.FindSpriteData(m_HighlightSpriteName);
            stateData.PressedSpriteData     = this.AtlasData.FindSpriteData(m_PressedSpriteName);
            stateData.DisabledSpriteData    = this.AtlasData.FindSpriteData(m_DisabledSpriteName);
            GetSpriteController().LoadSpriteState(stateData, this.Texture, this.AtlasData.m_PixelUnits * ResolutionManager.CurrentResolutionRefRatio, false, false);
        }

        private SpriteDataController GetSpriteController()
        {
            if (m_SpriteController.IsNullExt())
            {
                m_SpriteController = new SpriteDataController(this.Refresh, RefreshSpriteState);
            }
            return m_SpriteController;
        }

        protected void LoadAtlasTexture()
        {
            GetSpriteController().LoadTexture(this.Atlas);
        }

        private void RefreshSpriteState(SpriteState aSpriteState)
        {
            if (IsDestroyed()) return;
            // Stores the atlas sprites on Unity's spriteState, which the built-in sprite swap then
            // uses.
            base.spriteState = aSpriteState;
        }

        public override void OnPointerUp(PointerEventData aEventData)
        {
            base.OnPointerUp(aEventData);
            // Dropping selection after release keeps the slider from remaining in the Selected
            // state after the pointer lifts.
            OnDeselect(aEventData);
        }

        protected override void DoStateTransition(SelectionState aState, bool aInstant)
        {
            base.DoStateTransition(aState, aInstant);
            // Listeners receive the state once Unity's own transition has been applied, with the
            // same instant flag.
            m_StateUpdated.Invoke(CurrentSelectionState, aInstant);
        }
    }
}
