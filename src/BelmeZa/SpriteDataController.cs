/*
 * Owns the loading and releasing of one atlas texture and of the sprite or sprite state cut from
 * it, reporting each result through callbacks given at construction. Every load first releases the
 * previous handle of its kind. It then either asks the atlas cache for a handle, or, with caching
 * off, reads or builds the result directly and completes synchronously. A cached handle completes
 * at once if it is already loaded; otherwise the controller subscribes to its LoadComplete. The
 * completion methods unsubscribe, copy out the result and invoke the owner's callback. The sprite
 * renderer and toggle owners chain their sprite load from the texture callback.
 */
using BelmeZa.Extension.Dotnet;
using BelmeZa.ScreenResolution;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace BelmeZa
{
    public class SpriteDataController
    {
        private static readonly InternalLogWrapper s_Logger = global::Debug.GetInternalLogger(typeof(SpriteDataController));

        /// <summary>
        /// Only one of the sprite and sprite-state callbacks is set, depending on which constructor
        /// is used; the other stays null.
        /// </summary>
        private readonly System.Action m_TextureLoadedCallback;
        private readonly System.Action<Sprite> m_SpriteLoadedCallback;
        private readonly System.Action<SpriteState> m_SpriteStateLoadedCallback;

        private IAtlasIgloo m_Atlas;
        /// <summary>
        /// Cache handles exist only while caching is on; with caching off they stay null and
        /// results are assigned directly.
        /// </summary>
        private ITextureCacheHandle m_TextureHandle;
        private IAtlasMakerCacheHandle<Sprite> m_SpriteHandle;
        private SpriteStateLoader m_SpriteStateLoader;

        private Sprite m_Sprite;
        private SpriteState m_SpriteState;

        public AtlasData AtlasData { get; private set; }

        public Texture2D Texture { get; private set; }

        public SpriteDataController(System.Action aTextureLoadedCallback, System.Action<Sprite> aSpriteLoadedCallback)
        {
            m_TextureLoadedCallback = aTextureLoadedCallback;
            m_SpriteLoadedCallback = aSpriteLoadedCallback;
        }

        public SpriteDataController(System.Action aTextureLoadedCallback, System.Action<SpriteState> aSpriteStateLoadedCallback)
        {
            m_TextureLoadedCallback = aTextureLoadedCallback;
            m_SpriteStateLoadedCallback = aSpriteStateLoadedCallback;
        }

        /// <summary>
        /// With caching off the handle is null and LoadTexture has already set AtlasData and
        /// Texture, so only the callback runs.
        /// </summary>
        internal virtual void TextureLoaded()
        {
            if (m_TextureHandle.IsNotNullExt())
            {
                // Unsubscribing here makes completion one-shot, whether it was reached
                // synchronously or through the event.
                m_TextureHandle.LoadComplete -= TextureLoaded;
                AtlasData = m_TextureHandle.AtlasData;
                Texture = m_TextureHandle.CachedObject;
            }
            // Invoked without a null check, so every controller needs a texture callback.
            m_TextureLoadedCallback();
        }

        internal virtual void SpriteLoaded()
        {
            if (m_SpriteHandle.IsNotNullExt())
            {
                m_SpriteHandle.LoadComplete -= SpriteLoaded;
                m_Sprite = m_SpriteHandle.CachedObject;
            }
            m_SpriteLoadedCallback.SafeInvokeExt(m_Sprite);
        }

        internal virtual void SpriteStateLoaded()
        {
            if (m_SpriteStateLoader.IsNotNullExt())
            {
                m_SpriteStateLoader.LoadComplete -= SpriteStateLoaded;
                m_SpriteState = m_SpriteStateLoader.SpriteState;
            }
            m_SpriteStateLoadedCallback.SafeInvokeExt(m_SpriteState);
        }

        public void ReleaseAtlasTexture()
        {
            // Handles are returned to the cache only outside the editor, but they are always
            // unsubscribed and dropped, so a late LoadComplete from an abandoned load never
            // reaches this controller. AtlasData and Texture keep their last values; only Release
            // clears them.
            if (m_TextureHandle.IsNotNullExt())
            {
                if (!Application.isEditor)
                {
                    m_TextureHandle.Release();
                }
                m_TextureHandle.LoadComplete -= TextureLoaded;
                m_TextureHandle = null;
            }
        }

        public void ReleaseSprite()
        {
            if (m_SpriteHandle.IsNotNullExt())
            {
                if (!Application.isEditor)
                {
                    m_SpriteHandle.Release();
                }
                m_SpriteHandle.LoadComplete -= SpriteLoaded;
                m_SpriteHandle = null;
            }
        }

        public void ReleaseSpriteState()
        {
            if (m_SpriteStateLoader.IsNotNullExt())
            {
                if (!Application.isEditor)
                {
                    m_SpriteStateLoader.Release();
                }
                m_SpriteStateLoader.LoadComplete -= SpriteStateLoaded;
                m_SpriteStateLoader = null;
            }
        }

        /// <summary>
        /// Full teardown: releases all three handles and clears the loaded texture, atlas data and
        /// sprite.
        /// </summary>
        public void Release()
        {
            ReleaseAtlasTexture();
            ReleaseSprite();
            ReleaseSpriteState();
            Texture = null;
            AtlasData = null;
            m_Sprite = null;
            m_TextureHandle = null;
            m_SpriteHandle = null;
            m_SpriteStateLoader = null;
        }

        public void LoadTexture(IAtlasIgloo aAtlas)
        {
            m_Atlas = aAtlas;
            // A null atlas or a missing resolution entry logs and returns before any release, so
            // the previously loaded texture and its handle stay in place.
            if (m_Atlas.IsNullExt())
            {
                s_Logger.ErrorFormat("{0}::LoadTexture() -- Atlas is null.", GetType());
                return;
            }
            // The atlas holds one entry per resolution; only the entry for the current resolution
            // is loaded.
            RData entry = m_Atlas.GetEntry(ResolutionIglooConfig.CurrentResolution);
            if (entry.IsNullExt())
            {
                s_Logger.ErrorFormat("{0}::LoadTexture() -- Failed to find data for resolution {1} in atlas {2}.", GetType(), ResolutionIglooConfig.CurrentResolution, m_Atlas.name);
                return;
            }
            ReleaseAtlasTexture();
            if (AtlasMakerCacheManager.IsCachingEnabled)
            {
                m_TextureHandle = AtlasMakerCache.LoadAtlas(entry);
                // A cached texture may already be loaded, in which case completion runs
                // synchronously inside this call.
                if (m_TextureHandle.IsLoaded)
                {
                    TextureLoaded();
                    return;
                }
                m_TextureHandle.LoadComplete += TextureLoaded;
                return;
            }
            // Only warns while playing in the editor; elsewhere the direct path runs without the
            // check.
            if (Application.isEditor && Application.isPlaying && !AtlasMakerCacheManager.IsInstantiated)
            {
                LogCacheManagerNotInstanciated();
            }
            // Direct path: the atlas data and its texture are taken straight from the entry's
            // target, and completion runs synchronously.
            AtlasData = (AtlasData)entry.target;
            Texture = (Texture2D)AtlasData.m_Texture.target;
            TextureLoaded();
        }

        /// <summary>
        /// Null sprite data or a missing texture logs and returns before the release, so the
        /// current sprite handle is kept. The flip flags go to both the cache and direct creation.
        /// </summary>
        public void LoadSprite(SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, bool aHorizontalFlip = false, bool aVerticalFlip = false)
        {
            if (aSpriteData.IsNullExt())
            {
                s_Logger.ErrorFormat("{0}::LoadSprite() -- SpriteData is null.", GetType());
                return;
            }
            if (!aTexture)
            {
                s_Logger.ErrorFormat("{0}::LoadSprite() -- Texture is null.", GetType());
                return;
            }
            ReleaseSprite();
            if (AtlasMakerCacheManager.IsCachingEnabled)
            {
                m_SpriteHandle = AtlasMakerCache.LoadSprite(aSpriteData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
                if (m_SpriteHandle.IsLoaded)
                {
                    SpriteLoaded();
                    return;
                }
                m_SpriteHandle.LoadComplete += SpriteLoaded;
                return;
            }
            if (Application.isEditor && Application.isPlaying && !AtlasMakerCacheManager.IsInstantiated)
            {
                LogCacheManagerNotInstanciated();
            }
            m_Sprite = ImageIglooUtils.CreateSprite(aSpriteData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
            SpriteLoaded();
        }

        /// <summary>
        /// Builds all three transition sprites in one load; with caching on, a SpriteStateLoader
        /// tracks them as one unit with a single completion.
        /// </summary>
        public void LoadSpriteState(SpriteStateData aSpriteStateData, Texture2D aTexture, float aPixelPerUnit, bool aHorizontalFlip = false, bool aVerticalFlip = false)
        {
            if (aSpriteStateData.IsNullExt())
            {
                s_Logger.ErrorFormat("{0}::LoadSprite() -- SpriteStateData is null.", GetType());
                return;
            }
            if (!aTexture)
            {
                s_Logger.ErrorFormat("{0}::LoadSprite() -- Texture is null.", GetType());
                return;
            }
            ReleaseSpriteState();
            if (AtlasMakerCacheManager.IsCachingEnabled)
            {
                m_SpriteStateLoader = SpriteStateLoader.Load(aSpriteStateData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
                if (m_SpriteStateLoader.IsLoaded)
                {
                    SpriteStateLoaded();
                    return;
                }
                m_SpriteStateLoader.LoadComplete += SpriteStateLoaded;
                return;
            }
            if (Application.isEditor && Application.isPlaying && !AtlasMakerCacheManager.IsInstantiated)
            {
                LogCacheManagerNotInstanciated();
            }
            // Starts from a default SpriteState, so no sprite from an earlier load carries over
            // into the new state.
            m_SpriteState = default(SpriteState);
            m_SpriteState.highlightedSprite = ImageIglooUtils.CreateSprite(aSpriteStateData.HighlightedSpriteData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
            m_SpriteState.pressedSprite = ImageIglooUtils.CreateSprite(aSpriteStateData.PressedSpriteData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
            m_SpriteState.disabledSprite = ImageIglooUtils.CreateSprite(aSpriteStateData.DisabledSpriteData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
            SpriteStateLoaded();
        }

        /// <summary>
        /// Overload taking a pivot instead of flip flags; the sprite renderer uses it, and the
        /// pivot goes to both the cache and direct creation.
        /// </summary>
        public void LoadSprite(SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, Vector2 aPivotOverride)
        {
            if (aSpriteData.IsNullExt())
            {
                s_Logger.ErrorFormat("{0}::LoadSprite() -- SpriteData is null.", GetType());
                return;
            }
            if (!aTexture)
            {
                s_Logger.ErrorFormat("{0}::LoadSprite() -- Texture is null.", GetType());
                return;
            }
            ReleaseSprite();
            if (AtlasMakerCacheManager.IsCachingEnabled)
            {
                m_SpriteHandle = AtlasMakerCache.LoadSprite(aSpriteData, aTexture, aPixelPerUnit, aPivotOverride);
                if (m_SpriteHandle.IsLoaded)
                {
                    SpriteLoaded();
                    return;
                }
                m_SpriteHandle.LoadComplete += SpriteLoaded;
                return;
            }
            if (Application.isEditor && Application.isPlaying && !AtlasMakerCacheManager.IsInstantiated)
            {
                LogCacheManagerNotInstanciated();
            }
            m_Sprite = ImageIglooUtils.CreateSprite(aSpriteData, aTexture, aPixelPerUnit, aPivotOverride);
            SpriteLoaded();
        }

        private static void LogCacheManagerNotInstanciated()
        {
            s_Logger.WarnFormat("WARNING:: Missing instance of \"{0}\". Make sure it's instantiated in your scene otherwise this will crash outside the editor.", typeof(AtlasMakerCacheManager));
        }
    }
}
