using System.Collections.Generic;
using UnityEngine;

namespace BelmeZa.ScreenResolution
{
	/// <summary>
	/// The screen heights the atlases are made for, the index of each being the key of the game's
	/// resolution enum, and which of them is the reference. The asset lives at
	/// <see cref="IglooPath.SCREEN_RESOLUTION_CONFIG"/>; without it there is one resolution, key 0.
	/// </summary>
	public class ResolutionIglooConfig : ScriptableObject
	{
		/// <summary>
		/// Screen height in pixels of each resolution, by resolution key.
		/// </summary>
		public List<int> m_ScreenHeights = new List<int>();

		/// <summary>
		/// Key of the resolution the sprites' pixels per unit are given for.
		/// </summary>
		public int m_ReferenceResolution;

		public static ResolutionIglooConfig Instance
		{
			get
			{
				return IglooPath.LoadResource<ResolutionIglooConfig>(IglooPath.SCREEN_RESOLUTION_CONFIG);
			}
		}

		/// <summary>
		/// Key of the resolution for the current screen.
		/// </summary>
		public static int CurrentResolution
		{
			get
			{
				ResolutionIglooConfig lConfig = Instance;
				return lConfig == null ? 0 : lConfig.GetResolution(Screen.height);
			}
		}

		/// <summary>
		/// The highest resolution the screen holds; the lowest one when the screen is smaller than
		/// all of them.
		/// </summary>
		public int GetResolution(int aScreenHeight)
		{
			int lBest = -1;
			int lLowest = 0;
			for (int i = 0; i < m_ScreenHeights.Count; i++)
			{
				if (m_ScreenHeights[i] <= aScreenHeight && (lBest < 0 || m_ScreenHeights[i] > m_ScreenHeights[lBest]))
				{
					lBest = i;
				}
				if (m_ScreenHeights[i] < m_ScreenHeights[lLowest])
				{
					lLowest = i;
				}
			}
			return lBest < 0 ? lLowest : lBest;
		}

		/// <summary>
		/// Height of the resolution against the reference one: 2 for a resolution twice as high.
		/// </summary>
		public float GetRefRatio(int aResolution)
		{
			if (aResolution < 0 || aResolution >= m_ScreenHeights.Count || m_ReferenceResolution < 0 || m_ReferenceResolution >= m_ScreenHeights.Count)
			{
				return 1f;
			}
			return (float)m_ScreenHeights[aResolution] / m_ScreenHeights[m_ReferenceResolution];
		}
	}
}
