/*
 * Reference-counted cache that loads atlas textures and builds sprites from them through
 * coroutines run on a scene singleton. LoadAtlas keeps one handle per RData, and LoadSprite keeps
 * a storage object per SpriteData holding handles for flip or pivot-override variants. Each
 * successful Load call adds one use and starts a coroutine only when the handle is in the Null or
 * Error state. Each Release drops one use, and at zero the handle unloads its texture or destroys
 * its sprite and returns to Null. Failures return null handles that callers can detect with
 * IsNullHandle, and ClearCache releases everything and empties the static maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BelmeZa.Extension.Dotnet;
using UnityEngine;

namespace BelmeZa
{
	internal static class AtlasMakerCache
	{
		/// <summary>
		/// A handle is Null before any load and after unloading, Loading while its coroutine runs,
		/// Loaded once the object is set, and Error when the data or texture could not be loaded.
		/// </summary>
		internal enum AtlasMakerCacheState
		{
			
			Loading,
			
			Loaded,
			
			Error,
			
			Null
		}

		private static readonly InternalLogWrapper m_Logger = global::Debug.GetInternalLogger(typeof(AtlasMakerCache));

		/// <summary>
		/// Holds one texture handle per atlas RData. An entry stays after its count drops to zero,
		/// so a later LoadAtlas reuses and reloads the same handle.
		/// </summary>
		private static readonly Dictionary<RData, AtlasMakerCacheTextureHandle> s_TextureHandles = new Dictionary<RData, AtlasMakerCacheTextureHandle>();

		/// <summary>
		/// Sprite storages for the flip overload of LoadSprite. The storage type depends on whether
		/// the sprite has a border.
		/// </summary>
		private static readonly Dictionary<SpriteData, ICacheSpriteHandleStorage> s_SpriteVariationHandles = new Dictionary<SpriteData, ICacheSpriteHandleStorage>();

		/// <summary>
		/// Kept apart from the flip storages, so a pivot-override sprite is never handed out for a
		/// flip request or the other way round.
		/// </summary>
		private static readonly Dictionary<SpriteData, ICacheSpriteHandleStorage> s_SpriteRendererVariationHandles = new Dictionary<SpriteData, ICacheSpriteHandleStorage>();

		public static ITextureCacheHandle LoadAtlas(RData aAtlasData)
		{
			// Without the singleton no coroutine can run, so a null handle is returned rather than
			// a handle that would never load.
			if (!MonoSingleton<AtlasMakerCacheManager>.IsInstantiated)
			{
				m_Logger.ErrorFormat("ERROR:: Missing instance of \"{0}\". Make sure it's instantiated in your scene. Cannot load requested atlas.", typeof(AtlasMakerCacheManager));
				return new NullTextureCacheHandle();
			}
			if (aAtlasData.IsNullExt())
			{
				m_Logger.Error("ERROR:: Provided atlas is null.");
				return new NullTextureCacheHandle();
			}
			AtlasMakerCacheTextureHandle value;
			if (!s_TextureHandles.TryGetValue(aAtlasData, out value))
			{
				value = new AtlasMakerCacheTextureHandle(aAtlasData);
				s_TextureHandles.Add(aAtlasData, value);
			}
			// A handle that is already Loading or Loaded is shared as it is. Only a handle in Null
			// (new or unloaded) or Error (failed) starts a new coroutine, so repeated calls for
			// one atlas do not start parallel loads.
			if (value.State == AtlasMakerCacheState.Null || value.State == AtlasMakerCacheState.Error)
			{
				MonoSingleton<AtlasMakerCacheManager>.Instance.Coroutine(value.Load());
			}
			// Each caller owns one use and must call Release once. If the count is zero when
			// loading finishes, SetTexture unloads the texture at once.
			value.IncreaseCount();
			return value;
		}

		public static IAtlasMakerCacheHandle<Sprite> LoadSprite(SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, bool aHorizontalFlip = false, bool aVerticalFlip = false)
		{
			if (!MonoSingleton<AtlasMakerCacheManager>.IsInstantiated)
			{
				m_Logger.ErrorFormat("ERROR:: Missing instance of \"{0}\". Make sure it's instantiated in your scene. Cannot load requested sprite.", typeof(AtlasMakerCacheManager));
				return new NullAtlasMakerCacheHandle<Sprite>();
			}
			if (aSpriteData.IsNullExt())
			{
				m_Logger.Error("ERROR:: Provided SpriteData is null.");
				return new NullAtlasMakerCacheHandle<Sprite>();
			}
			if (aTexture.IsNullExt())
			{
				m_Logger.ErrorFormat("ERROR:: Provided Texture2D is null.");
				return new NullAtlasMakerCacheHandle<Sprite>();
			}
			AtlasMakerCacheSpriteHandle atlasMakerCacheSpriteHandle = FindOrCreateSpriteHandle(aSpriteData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
			if (atlasMakerCacheSpriteHandle.State == AtlasMakerCacheState.Null || atlasMakerCacheSpriteHandle.State == AtlasMakerCacheState.Error)
			{
				// A cached handle keeps the texture it was created with, so the texture passed now
				// replaces it before the sprite is rebuilt.
				atlasMakerCacheSpriteHandle.Texture = aTexture;
				MonoSingleton<AtlasMakerCacheManager>.Instance.Coroutine(atlasMakerCacheSpriteHandle.Load());
			}
			atlasMakerCacheSpriteHandle.IncreaseCount();
			return atlasMakerCacheSpriteHandle;
		}

		public static IAtlasMakerCacheHandle<Sprite> LoadSprite(SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, Vector2 aPivotOverride)
		{
			if (!MonoSingleton<AtlasMakerCacheManager>.IsInstantiated)
			{
				m_Logger.ErrorFormat("ERROR:: Missing instance of \"{0}\". Make sure it's instantiated in your scene. Cannot load requested sprite.", typeof(AtlasMakerCacheManager));
				return new NullAtlasMakerCacheHandle<Sprite>();
			}
			if (aSpriteData.IsNullExt())
			{
				m_Logger.ErrorFormat("ERROR:: Provided SpriteData is null.");
				return new NullAtlasMakerCacheHandle<Sprite>();
			}
			if (aTexture.IsNullExt())
			{
				m_Logger.ErrorFormat("ERROR:: Provided Texture2D is null.");
				return new NullAtlasMakerCacheHandle<Sprite>();
			}
			// The cast holds because the pivot-override FindOrCreateSpriteHandle creates only
			// SpriteRendererCacheSpriteHandle instances for s_SpriteRendererVariationHandles.
			SpriteRendererCacheSpriteHandle spriteRendererCacheSpriteHandle = (SpriteRendererCacheSpriteHandle)FindOrCreateSpriteHandle(aSpriteData, aTexture, aPixelPerUnit, aPivotOverride);
			if (spriteRendererCacheSpriteHandle.State == AtlasMakerCacheState.Null || spriteRendererCacheSpriteHandle.State == AtlasMakerCacheState.Error)
			{
				spriteRendererCacheSpriteHandle.Texture = aTexture;
				MonoSingleton<AtlasMakerCacheManager>.Instance.Coroutine(spriteRendererCacheSpriteHandle.Load());
			}
			spriteRendererCacheSpriteHandle.IncreaseCount();
			return spriteRendererCacheSpriteHandle;
		}

		public static void ClearCache()
		{
			// Releasing drops one use per handle; a handle whose count then reaches zero unloads
			// its texture.
			foreach (AtlasMakerCacheTextureHandle textureHandle in s_TextureHandles.Values)
			{
				textureHandle.Release();
			}
			// The map is emptied even when a handle still had other users after this release. Such
			// handles stay loaded but can no longer be found, so a later LoadAtlas creates a new
			// handle.
			s_TextureHandles.Clear();
			foreach (ICacheSpriteHandleStorage spriteStorage in s_SpriteVariationHandles.Values)
			{
				// Each storage releases the handles it holds; a NoBorderSpriteStorage makes one
				// Release call on its single handle.
				spriteStorage.ReleaseAll();
			}
			s_SpriteVariationHandles.Clear();
			foreach (ICacheSpriteHandleStorage spriteRendererStorage in s_SpriteRendererVariationHandles.Values)
			{
				spriteRendererStorage.ReleaseAll();
			}
			s_SpriteRendererVariationHandles.Clear();
		}

		private static AtlasMakerCacheSpriteHandle FindOrCreateSpriteHandle(SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, bool aHorizontalFlip, bool aVerticalFlip)
		{
			// A NoBorderSpriteStorage keeps one handle and ignores the flip arguments. An
			// unbordered sprite requested with different flips therefore gets the first handle
			// stored for it.
			Type handleStorageType = (aSpriteData.HasBorder ? typeof(WithBorderSpriteStorage) : typeof(NoBorderSpriteStorage));
			ICacheSpriteHandleStorage handleStorage;
			// Vector2.zero is passed because this path has no pivot override.
			AbstractAtlasMakerCacheHandle<Sprite> abstractAtlasMakerCacheHandle = TryFindSpriteHandle(handleStorageType, s_SpriteVariationHandles, aSpriteData, aHorizontalFlip, aVerticalFlip, Vector2.zero, out handleStorage);
			// Null means either the storage was just created or it holds no match; in both cases
			// the new handle goes into the storage returned through the out parameter.
			if (abstractAtlasMakerCacheHandle == null)
			{
				abstractAtlasMakerCacheHandle = new AtlasMakerCacheSpriteHandle(aSpriteData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
				handleStorage.Add(abstractAtlasMakerCacheHandle);
			}
			// The cast relies on the flip storages holding only AtlasMakerCacheSpriteHandle
			// instances, which is all this method adds.
			return (AtlasMakerCacheSpriteHandle)abstractAtlasMakerCacheHandle;
		}

		private static AbstractAtlasMakerCacheHandle<Sprite> FindOrCreateSpriteHandle(SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, Vector2 aPivotOverride)
		{
			ICacheSpriteHandleStorage handleStorage;
			// The flips are fixed to false, so within a storage only the pivot tells variants
			// apart.
			AbstractAtlasMakerCacheHandle<Sprite> abstractAtlasMakerCacheHandle = TryFindSpriteHandle<PivotOverrideSpriteStorage>(s_SpriteRendererVariationHandles, aSpriteData, false, false, aPivotOverride, out handleStorage);
			if (abstractAtlasMakerCacheHandle == null)
			{
				abstractAtlasMakerCacheHandle = new SpriteRendererCacheSpriteHandle(aSpriteData, aTexture, aPixelPerUnit, aPivotOverride);
				handleStorage.Add(abstractAtlasMakerCacheHandle);
			}
			return abstractAtlasMakerCacheHandle;
		}

		private static AbstractAtlasMakerCacheHandle<Sprite> TryFindSpriteHandle(Type aHandleStorageType, Dictionary<SpriteData, ICacheSpriteHandleStorage> aCache, SpriteData aSpriteData, bool aHorizontalFlip, bool aVerticalFlip, Vector2 aPivotOverride, out ICacheSpriteHandleStorage aHandleStorage)
		{
			AbstractAtlasMakerCacheHandle<Sprite> result = null;
			// A newly created storage is empty, so the search is skipped and null is returned for
			// the caller to fill. Activator.CreateInstance needs a public parameterless
			// constructor, and the as-cast yields null for a type that does not implement the
			// interface.
			if (!aCache.TryGetValue(aSpriteData, out aHandleStorage))
			{
				aHandleStorage = Activator.CreateInstance(aHandleStorageType) as ICacheSpriteHandleStorage;
				aCache.Add(aSpriteData, aHandleStorage);
			}
			else
			{
				result = aHandleStorage.Find(aHorizontalFlip, aVerticalFlip, aPivotOverride);
			}
			return result;
		}

		private static AbstractAtlasMakerCacheHandle<Sprite> TryFindSpriteHandle<T>(Dictionary<SpriteData, ICacheSpriteHandleStorage> aCache, SpriteData aSpriteData, bool aHorizontalFlip, bool aVerticalFlip, Vector2 aPivotOverride, out ICacheSpriteHandleStorage aHandleStorage) where T : ICacheSpriteHandleStorage
		{
			// Passes typeof(T) to the non-generic overload.
			return TryFindSpriteHandle(typeof(T), aCache, aSpriteData, aHorizontalFlip, aVerticalFlip, aPivotOverride, out aHandleStorage);
		}

		/// <summary>
		/// Calls to this method are removed by the compiler unless SPRITE_CACHE_LOG is defined. It
		/// logs one line per cached SpriteData with its storage type, followed by that storage's
		/// own details.
		/// </summary>
		[System.Diagnostics.Conditional("SPRITE_CACHE_LOG")]
		private static void DebugPrintCacheContent()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine();
			foreach (KeyValuePair<SpriteData, ICacheSpriteHandleStorage> spriteVariationEntry in s_SpriteVariationHandles)
			{
				stringBuilder.AppendFormat("'{0}' ({1})\n", spriteVariationEntry.Key.m_Name, spriteVariationEntry.Value.GetType().Name);
				spriteVariationEntry.Value.DebugPrintInfos(stringBuilder);
			}
			foreach (KeyValuePair<SpriteData, ICacheSpriteHandleStorage> spriteRendererVariationEntry in s_SpriteRendererVariationHandles)
			{
				stringBuilder.AppendFormat("'{0}' ({1})\n", spriteRendererVariationEntry.Key.m_Name, spriteRendererVariationEntry.Value.GetType().Name);
				spriteRendererVariationEntry.Value.DebugPrintInfos(stringBuilder);
			}
			m_Logger.Debug(stringBuilder.ToString());
		}
	}
	/// <summary>
	/// Returned when a load cannot start. It reports not loaded, ignores counting, yields once from
	/// Load and never raises LoadComplete, so callers can hold it like any handle.
	/// </summary>
	internal class NullAtlasMakerCacheHandle<T> : IAtlasMakerCacheHandle<T> where T : class
	{
		public event Action LoadComplete;

		public void Release()
		{
		}

		public void IncreaseCount()
		{
		}

		public T CachedObject
		{
			get
			{
				return null;
			}
		}

		public AtlasData AtlasData
		{
			get
			{
				return null;
			}
		}

		public bool IsLoaded
		{
			get
			{
				return false;
			}
		}

		public IEnumerator Load()
		{
			yield return null;
		}
	}
	internal class NullTextureCacheHandle : NullAtlasMakerCacheHandle<Texture2D>, ITextureCacheHandle, IAtlasMakerCacheHandle<Texture2D>
	{
	}
	internal static class AtlasMakerCacheHandleExtension
	{
		internal static bool IsNullHandle<T>(this IAtlasMakerCacheHandle<T> aHandle) where T : class
		{
			// True for a missing reference and for every null handle type, including
			// NullTextureCacheHandle through its base class.
			return aHandle.IsNullExt() || aHandle is NullAtlasMakerCacheHandle<T>;
		}
	}
	/// <summary>
	/// Holds the state and use count shared by cache handles; each subclass decides what happens
	/// when the count reaches zero.
	/// </summary>
	internal abstract class AbstractAtlasMakerCacheHandle<T>
	{
		/// <summary>
		/// Number of outstanding uses; subclasses reset it to 0 when they unload.
		/// </summary>
		internal ushort m_LoadCount;

		public event Action LoadComplete;

		public T CachedObject { get; protected set; }

		public AtlasMakerCache.AtlasMakerCacheState State { get; private set; }

		protected AbstractAtlasMakerCacheHandle()
		{
			State = AtlasMakerCache.AtlasMakerCacheState.Null;
		}

		public virtual void IncreaseCount()
		{
			m_LoadCount++;
		}

		public virtual void Release()
		{
			m_LoadCount--;
		}

		protected void SafeInvokeLoadComplete()
		{
			this.LoadComplete.SafeInvokeExt();
		}

		protected void SetState(AtlasMakerCache.AtlasMakerCacheState aState)
		{
			State = aState;
		}

		public bool IsLoaded
		{
			get
			{
				return State == AtlasMakerCache.AtlasMakerCacheState.Loaded;
			}
		}
	}
	internal class AtlasMakerCacheTextureHandle : AbstractAtlasMakerCacheHandle<Texture2D>, ITextureCacheHandle, IAtlasMakerCacheHandle<Texture2D>
	{
		private readonly RData m_RData;

		public AtlasData AtlasData { get; private set; }

		public AtlasMakerCacheTextureHandle(RData aAtlasData)
		{
			m_RData = aAtlasData;
		}

		/// <summary>
		/// Reaching zero unloads at once, even while loading; a Loading handle just resets to Null,
		/// and SetTexture unloads again when the texture arrives with no users.
		/// </summary>
		public override void Release()
		{
			base.Release();
			if (m_LoadCount <= 0)
			{
				UnloadTexture();
			}
		}

		/// <summary>
		/// Covers a release made during loading: the texture is marked Loaded and, with no users
		/// left, is unloaded straight away.
		/// </summary>
		private void SetTexture(Texture2D aTexture)
		{
			base.CachedObject = aTexture;
			SetState(AtlasMakerCache.AtlasMakerCacheState.Loaded);
			if (m_LoadCount <= 0)
			{
				UnloadTexture();
			}
		}

		private void UnloadTexture()
		{
			// Only a Loaded handle holds a texture to unload; a handle in any other state is
			// simply reset to Null.
			if (base.State == AtlasMakerCache.AtlasMakerCacheState.Loaded)
			{
				Resources.UnloadAsset(base.CachedObject);
			}
			m_LoadCount = 0;
			SetState(AtlasMakerCache.AtlasMakerCacheState.Null);
		}

		/// <summary>
		/// Loads the AtlasData asset first and then its texture, disposing each RData after reading
		/// its target. Every path ends in Error, Loaded or an immediate unload, and then raises
		/// LoadComplete.
		/// </summary>
		public IEnumerator Load()
		{
			if (RData.IsNullOrEmpty(m_RData))
			{
				SetState(AtlasMakerCache.AtlasMakerCacheState.Error);
				SafeInvokeLoadComplete();
				yield break;
			}
			SetState(AtlasMakerCache.AtlasMakerCacheState.Loading);
			yield return m_RData.Load();
			AtlasData = (AtlasData)m_RData.target;
			m_RData.Dispose();
			if (AtlasData == null)
			{
				SetState(AtlasMakerCache.AtlasMakerCacheState.Error);
				SafeInvokeLoadComplete();
				yield break;
			}
			yield return AtlasData.m_Texture.Load();
			// The as-cast together with Unity's null comparison rejects both a target that is not
			// a Texture2D and one that is missing or destroyed.
			if ((AtlasData.m_Texture.target as Texture2D) == null)
			{
				SetState(AtlasMakerCache.AtlasMakerCacheState.Error);
				SafeInvokeLoadComplete();
				yield break;
			}
			SetTexture(AtlasData.m_Texture.target as Texture2D);
			AtlasData.m_Texture.Dispose();
			SafeInvokeLoadComplete();
		}
	}
	/// <summary>
	/// Builds one sprite from a SpriteData region of a texture, using the given pixels per unit and
	/// flips, and destroys it when its uses reach zero.
	/// </summary>
	internal class AtlasMakerCacheSpriteHandle : AbstractAtlasMakerCacheHandle<Sprite>, IAtlasMakerCacheHandle<Sprite>
	{
		private readonly SpriteData m_SpriteData;

		internal readonly float m_PixelPerUnit;

		internal readonly bool m_HorizontalFlip;

		internal readonly bool m_VerticalFlip;

		public Texture2D Texture { get; set; }

		public AtlasMakerCacheSpriteHandle(SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, bool aHorizontalFlip = false, bool aVerticalFlip = false)
		{
			m_SpriteData = aSpriteData;
			Texture = aTexture;
			m_PixelPerUnit = aPixelPerUnit;
			m_HorizontalFlip = aHorizontalFlip;
			m_VerticalFlip = aVerticalFlip;
		}

		public override void Release()
		{
			base.Release();
			if (m_LoadCount <= 0)
			{
				UnloadSprite();
			}
		}

		private void SetSprite(Sprite aSprite)
		{
			base.CachedObject = aSprite;
			SetState(AtlasMakerCache.AtlasMakerCacheState.Loaded);
			if (m_LoadCount <= 0)
			{
				UnloadSprite();
			}
		}

		private void UnloadSprite()
		{
			if (base.State == AtlasMakerCache.AtlasMakerCacheState.Loaded)
			{
				base.CachedObject.Destroy();
				// Clearing the reference lets a later reload build a new sprite.
				base.CachedObject = null;
			}
			m_LoadCount = 0;
			SetState(AtlasMakerCache.AtlasMakerCacheState.Null);
		}

		public IEnumerator Load()
		{
			SetState(AtlasMakerCache.AtlasMakerCacheState.Loading);
			// Creation waits for the next coroutine step, so the caller's IncreaseCount has run
			// before SetSprite checks the count.
			yield return null;
			SetSprite(ImageIglooUtils.CreateSprite(m_SpriteData, Texture, m_PixelPerUnit, m_HorizontalFlip, m_VerticalFlip));
			SafeInvokeLoadComplete();
		}
	}
	/// <summary>
	/// Has the same lifetime rules as AtlasMakerCacheSpriteHandle, but builds the sprite with a
	/// pivot override instead of flips.
	/// </summary>
	internal class SpriteRendererCacheSpriteHandle : AbstractAtlasMakerCacheHandle<Sprite>, IAtlasMakerCacheHandle<Sprite>
	{
		internal readonly SpriteData m_SpriteData;

		internal readonly float m_PixelPerUnit;

		internal Vector2 m_PivotOverride;

		public Texture2D Texture { get; set; }

		public SpriteRendererCacheSpriteHandle(SpriteData aSpriteData, Texture2D aTexture, float aPixelPerUnit, Vector2 aPivotOverride)
		{
			m_SpriteData = aSpriteData;
			Texture = aTexture;
			m_PixelPerUnit = aPixelPerUnit;
			m_PivotOverride = aPivotOverride;
		}

		public override void Release()
		{
			base.Release();
			if (m_LoadCount <= 0)
			{
				UnloadSprite();
			}
		}

		private void SetSprite(Sprite aSprite)
		{
			base.CachedObject = aSprite;
			SetState(AtlasMakerCache.AtlasMakerCacheState.Loaded);
			if (m_LoadCount <= 0)
			{
				UnloadSprite();
			}
		}

		private void UnloadSprite()
		{
			if (base.State == AtlasMakerCache.AtlasMakerCacheState.Loaded)
			{
				base.CachedObject.Destroy();
				base.CachedObject = null;
			}
			m_LoadCount = 0;
			SetState(AtlasMakerCache.AtlasMakerCacheState.Null);
		}

		public IEnumerator Load()
		{
			SetState(AtlasMakerCache.AtlasMakerCacheState.Loading);
			yield return null;
			SetSprite(ImageIglooUtils.CreateSprite(m_SpriteData, Texture, m_PixelPerUnit, m_PivotOverride));
			SafeInvokeLoadComplete();
		}
	}
	/// <summary>
	/// Holds at most one handle and returns it for any flip or pivot, so every request for the
	/// sprite shares that handle.
	/// </summary>
	internal class NoBorderSpriteStorage : ICacheSpriteHandleStorage
	{
		private AtlasMakerCacheSpriteHandle m_Handle;

		public void Add(AbstractAtlasMakerCacheHandle<Sprite> aHandle)
		{
			// Add replaces any handle already held, and a handle of another type turns into null
			// through the as-cast.
			m_Handle = aHandle as AtlasMakerCacheSpriteHandle;
		}

		public AbstractAtlasMakerCacheHandle<Sprite> Find(bool aHorizontalFlip, bool aVerticalFlip, Vector2 aPivotOverride)
		{
			return m_Handle;
		}

		public void ReleaseAll()
		{
			// Only one use is released, however many callers hold the handle; the storage then
			// forgets it.
			if (m_Handle.IsNotNullExt())
			{
				m_Handle.Release();
				m_Handle = null;
			}
		}

		public void DebugPrintInfos(StringBuilder aStringBuilder)
		{
			aStringBuilder.AppendFormat("\t{0} {1} - Usages: {2}\n", m_Handle.m_HorizontalFlip, m_Handle.m_VerticalFlip, m_Handle.m_LoadCount);
		}
	}
}
