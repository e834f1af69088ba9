/*
 * A Unity UI Image that draws one named sprite from an atlas, with optional horizontal and
 * vertical flipping. ChangeAtlas and ChangeSprite, and the properties built on them, update Atlas
 * or m_SpriteName. They then either start a texture load or look the name up and hand its
 * SpriteData, texture, pixel scale and flip flags to a lazily created SpriteDataController. The
 * controller is built with Refresh and RefreshSprite as its callbacks; RefreshSprite assigns the
 * resulting sprite. OnPopulateMesh adds an ImageIglooUtils pass that uses m_SpriteData and the
 * flip flags. The first enable for each constructed type replaces Graphic's shared white texture
 * with a 4×4 texture made by ImageIglooUtils.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BelmeZa.Extension.Dotnet;

namespace BelmeZa
{
    public abstract class AbstractImageIgloo<T> : Image, IImageOverride
        where T : class, IAtlasIgloo
    {
        #region Static members

        private static InternalLogWrapper m_Logger;

        #endregion

        #region Public members

        public Boolean m_FlipHorizontal;
        public Boolean m_FlipVertical;
        public String m_SpriteName;

        protected SpriteData m_SpriteData;
        protected SpriteDataController m_SpriteController;
        /// <summary>
        /// Static in a generic class, so it is tracked separately for each T, while the
        /// s_WhiteTexture it guards is shared by every Graphic.
        /// </summary>
        private static Boolean s_IsWhiteTextureSet;

        #endregion

        #region Public properties

        public new Sprite Sprite
        {
            get
            {
                return base.sprite;
            }
            set
            {
                base.sprite = value;
            }
        }

        public abstract T Atlas { get; set; }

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

        public IAtlasIgloo GetAtlas
        {
            get { return Atlas; }
        }
        #endregion

        #region Public members

        /// <summary>
        /// The setter calls ChangeSprite only when the name differs. The flip setters reload the
        /// sprite through OnSpriteChanged.
        /// </summary>
        public String SpriteName
        {
            get
            {
                return m_SpriteName;
            }
            set
            {
                if (m_SpriteName != value)
                {
                    ChangeSprite(value);
                }
            }
        }

        public Boolean FlipVertical
        {
            get
            {
                return m_FlipVertical;
            }
            set
            {
                if (m_FlipVertical != value)
                {
                    m_FlipVertical = value;
                    OnSpriteChanged();
                }
            }
        }

        public Boolean FlipHorizontal
        {
            get
            {
                return m_FlipHorizontal;
            }
            set
            {
                if (m_FlipHorizontal != value)
                {
                    m_FlipHorizontal = value;
                    OnSpriteChanged();
                }
            }
        }

        #endregion

        #region Unity methods

        protected override void Awake()
        {
            base.Awake();
            if (m_Logger == null)
            {
                m_Logger = Debug.GetInternalLogger(typeof(AbstractImageIgloo<T>));
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The texture swap happens before base.OnEnable, then an atlas load is requested.
        /// </summary>
        protected override void OnEnable()
        {
            if (!s_IsWhiteTextureSet)
            {
                s_WhiteTexture = ImageIglooUtils.CreateInvisibleTexture(4, 4);
                s_IsWhiteTextureSet = true;
            }
            base.OnEnable();
            OnAtlasChanged();
        }

        /// <summary>
        /// The reference comparison avoids a reload for the same atlas. An atlas that is not a T
        /// becomes null through as, and that clears the atlas.
        /// </summary>
        public void SetAtlas(IAtlasIgloo aAtlas)
        {
            if (aAtlas == Atlas)
            {
                return;
            }
            ChangeAtlas(aAtlas as T);
        }

        public void DisableAtlasSelection()
        {}

        /// <summary>
        /// The controller's sprite is released only when a sprite is currently set. The name and
        /// data are always cleared.
        /// </summary>
        private void ClearSprite()
        {
            if (sprite.IsNotNullExt())
            {
                if (m_SpriteController.IsNotNullExt())
                {
                    m_SpriteController.ReleaseSprite();
                }
                sprite = null;
            }
            m_SpriteName = null;
            m_SpriteData = null;
        }

        /// <summary>
        /// A null atlas keeps the sprite name for the next atlas.
        /// </summary>
        private void OnAtlasChanged()
        {
            if (Atlas.IsNullExt())
            {
                String spriteName = m_SpriteName;
                ClearSprite();
                m_SpriteName = spriteName;
                SetAllDirty();
                if (m_SpriteController.IsNotNullExt())
                {
                    m_SpriteController.ReleaseAtlasTexture();
                }
                return;
            }
            LoadAtlasTexture();
        }

        /// <summary>
        /// With no atlas data loaded yet, nothing happens and the name stays for Refresh to apply
        /// later. A name not found in the atlas clears the sprite, including its name.
        /// </summary>
        private void OnSpriteChanged()
        {
            if (AtlasData.IsNotNullExt())
            {
                m_SpriteData = AtlasData.FindSpriteData(m_SpriteName);
                if (m_SpriteData.IsNullExt())
                {
                    ClearSprite();
                    return;
                }
                LoadSprite(m_SpriteData);
            }
        }

        /// <summary>
        /// The base mesh is built first, and the ImageIglooUtils pass then works on it.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper aVertexHelper)
        {
            base.OnPopulateMesh(aVertexHelper);
            ImageIglooUtils.PopulateMesh(aVertexHelper, m_SpriteData, Texture, m_FlipHorizontal, m_FlipVertical);
        }

        /// <summary>
        /// Runs only once the atlas data and texture exist. An empty name clears the sprite and
        /// marks the graphic dirty. A name not found is logged at debug level and clears the
        /// sprite.
        /// </summary>
        public virtual void Refresh()
        {
            if (AtlasData.IsNullExt() || Texture.IsNullExt())
            {
                return;
            }

            if (String.IsNullOrEmpty(SpriteName))
            {
                ClearSprite();
                SetAllDirty();
                return;
            }

            m_SpriteData = AtlasData.FindSpriteData(SpriteName);
            if (m_SpriteData.IsNullExt())
            {
                m_Logger.Debug(String.Format("{0}::Refresh -- Couldn't load spritedata for sprite {1}", GetType(), SpriteName));
                ClearSprite();
                return;
            }

            LoadSprite(m_SpriteData);
        }

        /// <summary>
        /// A result that arrives once the component is destroyed is ignored.
        /// </summary>
        protected virtual void RefreshSprite(Sprite aSprite)
        {
            if (IsDestroyed())
            {
                return;
            }
            sprite = aSprite;
        }

        /// <summary>
        /// The atlas is changed first, so the name lookup happens after the new atlas has been
        /// assigned.
        /// </summary>
        public void ChangeAtlasAndSprite(T aAtlas, String aSpriteName)
        {
            ChangeAtlas(aAtlas);
            ChangeSprite(aSpriteName);
        }

        /// <summary>
        /// Unlike SetAtlas, this does not compare atlases, so passing the current atlas reloads it.
        /// Clearing m_SpriteData stops the mesh from using the previous atlas's entry.
        /// </summary>
        public void ChangeAtlas(T aAtlas)
        {
            Atlas = aAtlas;
            m_SpriteData = null;
            OnAtlasChanged();
        }

        public void ChangeSprite(String aSpriteName)
        {
            m_SpriteName = aSpriteName;
            OnSpriteChanged();
        }

        /// <summary>
        /// Sets both flags and reloads once, or does nothing when neither flag changes.
        /// </summary>
        public void Flip(Boolean aHorizontal, Boolean aVertial)
        {
            if (m_FlipHorizontal == aHorizontal && m_FlipVertical == aVertial)
            {
                return;
            }
            m_FlipHorizontal = aHorizontal;
            m_FlipVertical = aVertial;
            OnSpriteChanged();
        }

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
                
        private SpriteDataController GetSpriteController()
        {
            if (m_SpriteController.IsNullExt())
            {
                m_SpriteController = new SpriteDataController(Refresh, RefreshSprite);
            }
            return m_SpriteController;
        }

        protected void LoadAtlasTexture()
        {
            GetSpriteController().LoadTexture(Atlas);
        }

        /// <summary>
        /// AtlasData must not be null here, because its pixel units are read. Both OnSpriteChanged
        /// and Refresh check this before calling.
        /// </summary>
        protected void LoadSprite(SpriteData aSpriteData)
        {
            GetSpriteController().LoadSprite(aSpriteData, Texture,
                                             AtlasData.m_PixelUnits * ResolutionManager.CurrentResolutionRefRatio,
                                             m_FlipHorizontal, m_FlipVertical);
        }

        #endregion

    }
}
