using BelmeZa.Extension.Dotnet;
using UnityEngine;
using UnityEngine.UI;
using UBehaviour = UnityEngine.MonoBehaviour;
using BindingFlags = System.Reflection.BindingFlags;

namespace BelmeZa
{
	/// <summary>
	/// Sprite state loader.
	/// this component will load any Sprite associated with this image transition state
	/// </summary>
	/// <remarks>
	/// inspired by iGloo's Image Extension system, and it is inspired by Image Texture swap opensources inspector
	/// https://bitbucket.org/Unity-Technologies/ui/wiki/Image%20Texture%20Swap
	/// </remarks>
	internal class SpriteStateLoader
	{
		/// <summary>
		/// This is critical as someone who could completely miss out on something
		/// in our system and instantiate ourselves a pretty nasty bug.
		/// never !
		/// </summary>
		public static readonly NullAtlasMakerCacheHandle<Sprite> NullHandle = new NullAtlasMakerCacheHandle<Sprite>();
		
		public System.Action LoadComplete;

		private SpriteStateData m_SpriteStateData;

		private Texture2D m_Texture;
		
		private readonly float m_PixelPerUnit;
				
		private readonly bool m_HorizontalFlip;
		
		private readonly bool m_VerticalFlip;

		public static SpriteStateLoader Load(SpriteStateData aSpriteStateData, Texture2D aTexture, float aPixelPerUnit, bool aHorizontalFlip, bool aVerticalFlip)
		{
			// Load runs before the loader is returned, so a caller cannot subscribe to
			// LoadComplete beforehand.
			var loader = new SpriteStateLoader(aSpriteStateData, aTexture, aPixelPerUnit, aHorizontalFlip, aVerticalFlip);
			loader.Load();
			return loader;
		}
		
		/// <summary>
		/// Slot order is fixed: 0 highlighted, 1 pressed, 2 disabled; SpriteState reads the same
		/// indices.
		/// </summary>
		private readonly IAtlasMakerCacheHandle<Sprite>[] m_SpriteStateHandles = new IAtlasMakerCacheHandle<Sprite>[3];

		private SpriteStateLoader(SpriteStateData aSpriteStateData, Texture2D aTexture, float aPixelPerUnit, bool aHorizontalFlip, bool aVerticalFlip)
		{
			m_SpriteStateData = aSpriteStateData;
			m_Texture = aTexture;
			m_PixelPerUnit = aPixelPerUnit;
			m_HorizontalFlip = aHorizontalFlip;
			m_VerticalFlip = aVerticalFlip;
		}

		public void Load()
		{
			// Every slot starts as the shared null handle, so slots whose sprite data is missing
			// still answer IsLoaded and CachedObject without a null check.
			m_SpriteStateHandles.InitializeExt( NullHandle );
			
			if ( m_SpriteStateData.HighlightedSpriteData.IsNotNullExt() )
			{
				m_SpriteStateHandles[0] = AtlasMakerCache.LoadSprite( m_SpriteStateData.HighlightedSpriteData, m_Texture, m_PixelPerUnit, m_HorizontalFlip, m_VerticalFlip );
			}
			
			if ( m_SpriteStateData.PressedSpriteData.IsNotNullExt() )
			{
				m_SpriteStateHandles[1] = AtlasMakerCache.LoadSprite( m_SpriteStateData.PressedSpriteData, m_Texture, m_PixelPerUnit, m_HorizontalFlip, m_VerticalFlip );
			}
			
			if ( m_SpriteStateData.DisabledSpriteData.IsNotNullExt() )
			{
				m_SpriteStateHandles[2] = AtlasMakerCache.LoadSprite( m_SpriteStateData.DisabledSpriteData, m_Texture, m_PixelPerUnit, m_HorizontalFlip, m_VerticalFlip );
			}

			// If every requested sprite is already cached, LoadComplete fires synchronously inside
			// Load, so a listener attached after the static Load call will miss it.
			if ( IsLoaded )
			{
				LoadComplete.SafeInvokeExt();
			}
			else
			{								
				for ( var i=0; i<m_SpriteStateHandles.Length; ++i )
				{
					// Only handles still loading get the callback; each one re-checks IsLoaded, so
					// LoadComplete fires once the last pending handle finishes.
					if ( !m_SpriteStateHandles[i].IsLoaded )
					{
						m_SpriteStateHandles[i].LoadComplete += SpriteStateLoaded;
					}
				}
			}
		}

		/// <summary>
		/// Release this loader, or cancel the loading process if loading has not been completed
		/// </summary>
		public void Release()
		{
			m_Texture = null;
			
			ReleaseHandlers();			
		}

		private void ReleaseHandlers()
		{
			for ( var i=0; i<m_SpriteStateHandles.Length; ++i )
			{
				if ( m_SpriteStateHandles[i].IsNotNullExt() )
				{
					// Release is called before unsubscribing, so a completion raised during
					// release can still reach SpriteStateLoaded.
					m_SpriteStateHandles[i].Release();
					m_SpriteStateHandles[i].LoadComplete -= this.SpriteStateLoaded;
				}				
			}
			
			// Resetting to the null handle makes a second Release harmless and lets IsLoaded
			// report true afterwards.
			m_SpriteStateHandles.InitializeExt( NullHandle );
		}

		public SpriteState SpriteState
		{
			get
			{
				return new SpriteState() 
				{
					highlightedSprite = m_SpriteStateHandles[0].CachedObject,
					pressedSprite = m_SpriteStateHandles[1].CachedObject,
					disabledSprite = m_SpriteStateHandles[2].CachedObject,
				};
			}
		}

		public bool IsLoaded
		{
			get
			{
				for ( var i=0; i<m_SpriteStateHandles.Length; ++i)
				{
					// Null-handle slots are skipped, so a loader with no sprite data at all counts
					// as loaded.
					if ( !m_SpriteStateHandles[i].IsNullHandle() && !m_SpriteStateHandles[i].IsLoaded )
					{
						return false;
					}
				}
				
				return true;
			}			
		}
		
		private void SpriteStateLoaded()
		{
			if ( IsLoaded )
			{
				LoadComplete.SafeInvokeExt();
			}
		}
	}
}
