/*
 * A UGUI Toggle whose highlighted, pressed and disabled sprites are cut from an atlas, and which
 * broadcasts its selection state to listeners such as color links. Enabling loads the atlas
 * texture through a lazily created SpriteDataController. Once the texture is loaded, the
 * controller calls Refresh, which announces the current state and builds a SpriteStateData from
 * the three sprite names; the resulting SpriteState comes back through RefreshSpriteState.
 * StateUpdated is raised on enable, on disable, on each state transition, on each Refresh and at
 * Start in edit mode, always with the int from CurrentSelectionState.
 */
using BelmeZa.Extension.Dotnet;
using BelmeZa.ScreenResolution;
using UnityEngine;
using UnityEngine.UI;

namespace BelmeZa
{
    public abstract class AbstractToggleIgloo<T> : Toggle, ISpriteSelectableOverride, ISpriteSwapOverride, ISelectable where T : Object, IAtlasIgloo
    {
        private static InternalLogWrapper m_Logger;
        public string m_HighlightSpriteName;
        public string m_PressedSpriteName;
        public string m_DisabledSpriteName;
        private SpriteDataController m_SpriteController;
        /// <summary>
        /// Backing store for the StateUpdated event; listeners receive the state as an int plus a
        /// flag saying whether the change should be instant.
        /// </summary>
        protected AllalorEvent<int, bool> m_StateUpdated;

        public abstract T Atlas { get; set; }

        public abstract System.Collections.Generic.List<IImageOverride> ChildrenImages { get; }

        protected AtlasData AtlasData
        {
            get
            {
                return m_SpriteController.IsNullExt() ? null : m_SpriteController.AtlasData;
            }
        }

        protected Texture2D Texture
        {
            get
            {
                return m_SpriteController.IsNullExt() ? null : m_SpriteController.Texture;
            }
        }

        #region ISelectable members

        public void ClearStateUpdate()
        {
            m_StateUpdated.Clear();
        }

        public event System.Action<int, bool> StateUpdated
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

        #region Unity build-in methods

        protected override void Awake()
        {
            base.Awake();
            if (m_Logger == null)
            {
                m_Logger = global::Debug.GetInternalLogger(typeof(AbstractToggleIgloo<T>));
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            OnAtlasChanged();
            // Listeners receive the state on each enable, after the atlas load has been started,
            // without the instant flag.
            m_StateUpdated.Invoke(CurrentSelectionState, false);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            m_StateUpdated.Invoke(CurrentSelectionState, false);
        }

        protected override void Start()
        {
            base.Start();
            // Only in edit mode outside play, listeners get the state instantly at Start, so
            // edit-mode listeners start in step with the toggle.
            if (Application.isEditor && !Application.isPlaying)
            {
                m_StateUpdated.Invoke(CurrentSelectionState, true);
            }
        }

        #endregion

        #region AbstractIgloo specific methods

        private void OnAtlasChanged()
        {
            if (Atlas.IsNullExt())
            {
                if (m_SpriteController.IsNotNullExt())
                {
                    m_SpriteController.ReleaseAtlasTexture();
                }
            }
            else
            {
                LoadAtlasTexture();
            }
        }

        public void Refresh()
        {
            // The state is announced before the texture check, so listeners update even when no
            // atlas texture has loaded yet.
            m_StateUpdated.Invoke(CurrentSelectionState, true);
            if (!Texture)
            {
                return;
            }
            UpdateSelectionStateSprite();
        }

        public void SetAtlas(IAtlasIgloo aAtlas)
        {
            // The direct cast throws InvalidCastException for an atlas that is not a T. The
            // comparison uses UnityEngine.Object's ==, so a destroyed atlas compares equal to
            // null.
            if ((T)aAtlas == Atlas)
            {
                return;
            }
            Atlas = (T)aAtlas;
            OnAtlasChanged();
        }

        #endregion

        protected override void OnDestroy()
        {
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

        /// <summary>
        /// Maps Selectable.Transition to UGUITransitionState by member name, so every Transition
        /// name must exist in UGUITransitionState or Enum.Parse throws ArgumentException.
        /// </summary>
        public new UGUITransitionState transition
        {
            get
            {
                object parsedTransition = System.Enum.Parse(typeof(UGUITransitionState), base.transition.ToString());
                if (parsedTransition.IsNullExt())
                {
                    return UGUITransitionState.None;
                }
                return (UGUITransitionState)parsedTransition;
            }
        }

        public IAtlasIgloo GetAtlas
        {
            get
            {
                return Atlas;
            }
        }

        #region SpriteSwapImageIgloo members

        /// <summary>
        /// All three names are looked up on every call, so changing one name reloads the whole
        /// sprite state. Pixels per unit scale with resolution; for example, 100 × 0.5 gives 50.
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
            GetSpriteController().LoadSpriteState(spriteStateData, Texture, AtlasData.m_PixelUnits * ResolutionManager.CurrentResolutionRefRatio);
        }

        private SpriteDataController GetSpriteController()
        {
            if (m_SpriteController.IsNullExt())
            {
                // Refresh doubles as the texture-loaded callback, so every texture load
                // re-announces the state and rebuilds the sprite state.
                m_SpriteController = new SpriteDataController(Refresh, RefreshSpriteState);
            }
            return m_SpriteController;
        }

        protected void LoadAtlasTexture()
        {
            GetSpriteController().LoadTexture(Atlas);
        }

        private void RefreshSpriteState(SpriteState aSpriteState)
        {
            // The controller's callback can arrive after the toggle has been destroyed.
            if (IsDestroyed())
            {
                return;
            }
            // Replaces all three transition sprites at once.
            spriteState = aSpriteState;
        }

        public string HighlightSpriteName
        {
            get
            {
                return m_HighlightSpriteName;
            }
            set
            {
                // Each of the three setters reloads only when the name actually changes. Before
                // the texture has loaded, the reload returns early and the new name is used at the
                // next Refresh.
                if (m_HighlightSpriteName != value)
                {
                    m_HighlightSpriteName = value;
                    UpdateSelectionStateSprite();
                }
            }
        }

        public string PressedSpriteName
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

        public string DisabledSpriteName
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

        #endregion

        public int CurrentSelectionState
        {
            get
            {
                // A non-interactable toggle always reports Disabled, whatever Selectable's own
                // state is. For example, a pressed toggle whose interactable is switched off
                // reports Disabled.
                if (!this.IsInteractable())
                {
                    return (int)UGUISelectionState.Disabled;
                }
                return (int)currentSelectionState;
            }
        }

        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData aEventData)
        {
            base.OnPointerUp(aEventData);
            // Deselects after every pointer release, so the toggle does not keep the selection
            // after a click.
            OnDeselect(aEventData);
        }

        protected override void DoStateTransition(SelectionState aState, bool aInstant)
        {
            base.DoStateTransition(aState, aInstant);
            // Raised after the base transition, so listeners see the state Selectable has just
            // applied, with its instant flag passed through.
            m_StateUpdated.Invoke(CurrentSelectionState, aInstant);
        }

        bool ISpriteSelectableOverride.interactable
        {
            get
            {
                return base.interactable;
            }
        }

        SpriteState ISpriteSwapOverride.spriteState
        {
            get
            {
                return spriteState;
            }
            set
            {
                spriteState = value;
            }
        }

        AnimationTriggers ISpriteSwapOverride.animationTriggers
        {
            get
            {
                return animationTriggers;
            }
            set
            {
                animationTriggers = value;
            }
        }

        ColorBlock ISelectable.colors
        {
            get
            {
                return colors;
            }
        }

        GameObject ISelectable.gameObject
        {
            get
            {
                return gameObject;
            }
        }
    }
}
