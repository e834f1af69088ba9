/*
 * Drives a SpriteRenderer with a sprite cut out of an atlas at runtime. Enabling loads the atlas
 * texture through a lazily created SpriteDataController. When the texture is ready, the controller
 * calls Refresh, which looks up m_SpriteName in the atlas data and requests the sprite; the
 * controller then hands the result to RefreshSprite, which puts it on the renderer. Until a sprite
 * is ready, and whenever the name or atlas yields nothing, a shared invisible 4×4 sprite is shown
 * instead. Texture and sprite handles belong to the controller and are released through it.
 */
using BelmeZa.Extension.Dotnet;
using BelmeZa.Extension.Unity;
using BelmeZa.ScreenResolution;
using UnityEngine;

namespace BelmeZa
{
    [RequireComponent(typeof(SpriteRenderer))]
    [ExecuteInEditMode]
    public abstract class AbstractSpriteRendererIgloo<T> : UnityBehaviour, IImageOverride where T : class, IAtlasIgloo
    {
        /// <summary>
        /// Shared by every instance of the same closed generic type and created on the first Awake.
        /// </summary>
        private static InternalLogWrapper m_Logger;
        /// <summary>
        /// Lazily created placeholder shared per closed type; ClearSprite compares against it to
        /// tell the placeholder apart from a loaded sprite.
        /// </summary>
        private static Sprite m_InvisibleSprite;
        public string m_SpriteName;
        /// <summary>
        /// Pivot sent with each sprite load; it is overwritten from m_Alignment unless the
        /// alignment is one that CalculatePivotFromAlignment leaves alone.
        /// </summary>
        public Vector2 m_Pivot;
        public SpriteAlignment m_Alignment;
        protected SpriteData m_SpriteData;
        /// <summary>
        /// Created on the first load and dropped only outside the editor in ReleaseControllers;
        /// AtlasData and Texture read null until it exists.
        /// </summary>
        private SpriteDataController m_SpriteController;

        public abstract T Atlas { get; set; }

        private AtlasData AtlasData
        {
            get
            {
                return m_SpriteController.IsNullExt() ? null : m_SpriteController.AtlasData;
            }
        }

        private Texture2D Texture
        {
            get
            {
                return m_SpriteController.IsNullExt() ? null : m_SpriteController.Texture;
            }
        }

        private static Sprite InvisibleSprite
        {
            get
            {
                if (m_InvisibleSprite.IsNullExt())
                {
                    m_InvisibleSprite = ImageIglooUtils.CreateInvisibleSprite(4, 4);
                }
                return m_InvisibleSprite;
            }
        }

        #region UnityBehaviour methods

        private void Awake()
        {
            if (m_Logger == null)
            {
                m_Logger = global::Debug.GetInternalLogger(typeof(AbstractSpriteRendererIgloo<T>));
            }
            // Shows the placeholder until the atlas texture and the sprite have loaded.
            RefreshSprite(InvisibleSprite);
        }

        private void OnEnable()
        {
            // Each enable starts a texture load, or a texture release if no atlas is set; the
            // sprite then follows through the Refresh callback.
            OnAtlasChanged();
        }

        #endregion

        #region AbstractIgloo methods

        public void SetAtlas(IAtlasIgloo aAtlas)
        {
            // Reference comparison, so the same atlas is a no-op. An atlas that is not a T becomes
            // null through the as cast, which clears the sprite just like removing the atlas.
            if (ReferenceEquals(aAtlas, Atlas))
            {
                return;
            }
            ChangeAtlas(aAtlas as T);
        }

        public void DisableAtlasSelection()
        {
        }

        private void ClearSprite()
        {
            // The sprite handle is released only when a real sprite is shown, because the
            // placeholder is not held by the controller.
            if (Sprite.IsNotNullExt() && Sprite != InvisibleSprite)
            {
                if (m_SpriteController.IsNotNullExt())
                {
                    m_SpriteController.ReleaseSprite();
                }
                RefreshSprite(InvisibleSprite);
            }
            // Name and data are reset even when only the placeholder was shown, so a later Refresh
            // finds an empty name and stays cleared.
            m_SpriteName = null;
            m_SpriteData = null;
        }

        /// <summary>
        /// A null atlas clears the sprite before releasing the texture, so the sprite handle is
        /// dropped while its texture is still held. The name is kept for the next atlas.
        /// </summary>
        private void OnAtlasChanged()
        {
            if (Atlas.IsNullExt())
            {
                string spriteName = m_SpriteName;
                ClearSprite();
                m_SpriteName = spriteName;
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

        /// <summary>
        /// Does nothing until the atlas data has loaded; the stored name is then picked up by
        /// Refresh once the texture arrives. A name missing from the atlas is discarded, because
        /// ClearSprite nulls m_SpriteName.
        /// </summary>
        private void OnSpriteChanged()
        {
            if (AtlasData.IsNotNullExt())
            {
                m_SpriteData = AtlasData.FindSpriteData(m_SpriteName);
                if (m_SpriteData.IsNullExt())
                {
                    ClearSprite();
                }
                else
                {
                    LoadSprite(m_SpriteData);
                }
            }
        }

        /// <summary>
        /// Serves as the controller's texture-loaded callback, so it runs after each atlas texture
        /// load; it can also be called directly to reload the current sprite.
        /// </summary>
        public virtual void Refresh()
        {
            if (AtlasData.IsNullExt() || Texture.IsNullExt())
            {
                return;
            }
            if (string.IsNullOrEmpty(SpriteName))
            {
                ClearSprite();
                return;
            }
            m_SpriteData = AtlasData.FindSpriteData(SpriteName);
            if (m_SpriteData.IsNullExt())
            {
                m_Logger.Debug(string.Format("{0}::Refresh -- Couldn't load spritedata for sprite {1}", base.GetType(), SpriteName));
                ClearSprite();
                return;
            }
            LoadSprite(m_SpriteData);
        }

        /// <summary>
        /// Maps the nine fixed alignments to normalized pivots with (0,0) at the bottom left; for
        /// example, TopCenter gives (0.5, 1). Any other value, such as Custom, leaves aPivot as it
        /// was.
        /// </summary>
        private void CalculatePivotFromAlignment(SpriteAlignment aAlignment, ref Vector2 aPivot)
        {
            switch (aAlignment)
            {
                case SpriteAlignment.TopLeft:
                    {
                        aPivot.Set(0f, 1f);
                        break;
                    }
                case SpriteAlignment.TopCenter:
                    {
                        aPivot.Set(0.5f, 1f);
                        break;
                    }
                case SpriteAlignment.TopRight:
                    {
                        aPivot.Set(1f, 1f);
                        break;
                    }
                case SpriteAlignment.LeftCenter:
                    {
                        aPivot.Set(0f, 0.5f);
                        break;
                    }
                case SpriteAlignment.RightCenter:
                    {
                        aPivot.Set(1f, 0.5f);
                        break;
                    }
                case SpriteAlignment.BottomLeft:
                    {
                        aPivot.Set(0f, 0f);
                        break;
                    }
                case SpriteAlignment.Center:
                    {
                        aPivot.Set(0.5f, 0.5f);
                        break;
                    }
                case SpriteAlignment.BottomRight:
                    {
                        aPivot.Set(1f, 0f);
                        break;
                    }
                case SpriteAlignment.BottomCenter:
                    {
                        aPivot.Set(0.5f, 0f);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        private void RefreshSprite(Sprite aSprite)
        {
            // Guards the controller callback, which can arrive after an asynchronous load
            // completes on a destroyed component.
            if (this.IsDestroyedExt())
            {
                return;
            }
            // Stored before the renderer lookup, so Sprite holds the value even when no
            // SpriteRenderer is found.
            Sprite = aSprite;
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer.IsNullExt())
            {
                return;
            }
            spriteRenderer.sprite = aSprite;
        }

        #endregion

        #region SpriteImageIgloo methods

        public void ChangeAtlas(T aAtlas)
        {
            Atlas = aAtlas;
            // Clears the data from the previous atlas but keeps m_SpriteName, so the same name is
            // looked up in the new atlas once its texture loads.
            m_SpriteData = null;
            OnAtlasChanged();
        }

        public void ChangeSprite(string aSpriteName)
        {
            m_SpriteName = aSpriteName;
            OnSpriteChanged();
        }

        #endregion

        #region Life cycle

        protected void OnDestroy()
        {
            // Coroutines are stopped before the controller releases its handles.
            StopAllCoroutines();
            ReleaseControllers();
            base.OnDestroy();
        }

        protected virtual void ReleaseControllers()
        {
            // In the editor the controller is kept and its handles are not released.
            if (!Application.isEditor && m_SpriteController.IsNotNullExt())
            {
                m_SpriteController.Release();
                m_SpriteController = null;
            }
        }

        #endregion

        #region Private methods

        private SpriteDataController GetSpriteController()
        {
            if (m_SpriteController.IsNullExt())
            {
                // Refresh is the texture-loaded callback and RefreshSprite is the sprite-loaded
                // callback. Either can run synchronously inside the load call when the data is
                // already available.
                m_SpriteController = new SpriteDataController(Refresh, RefreshSprite);
            }
            return m_SpriteController;
        }

        protected void LoadAtlasTexture()
        {
            GetSpriteController().LoadTexture(Atlas);
        }

        protected void LoadSprite(SpriteData aSpriteData)
        {
            CalculatePivotFromAlignment(m_Alignment, ref m_Pivot);
            // Pixels per unit scale with the current resolution. For example, m_PixelUnits 100 and
            // a ref ratio of 0.5 give 50, which doubles the sprite's world size.
            GetSpriteController().LoadSprite(aSpriteData, Texture, AtlasData.m_PixelUnits*ResolutionManager.CurrentResolutionRefRatio, m_Pivot);
        }

        #endregion
        public Sprite Sprite { get; set; }

        public string SpriteName
        {
            get
            {
                return m_SpriteName;
            }
            set
            {
                // Setting the same name again does not reload; a different name goes through
                // ChangeSprite.
                if (m_SpriteName != value)
                {
                    ChangeSprite(value);
                }
            }
        }

        public bool FlipVertical { get; set; }

        public bool FlipHorizontal { get; set; }

        public IAtlasIgloo GetAtlas
        {
            get
            {
                return Atlas;
            }
        }
    }
}
