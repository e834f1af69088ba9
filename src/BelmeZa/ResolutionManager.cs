using BelmeZa.ScreenResolution;
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// The resolution service of the atlases: which resolution the screen uses and how its sprites
	/// scale against the reference resolution.
	/// </summary>
	public static class ResolutionManager
	{
		/// <summary>
		/// Ratio of the current resolution to the reference one (1 without a config); pixels per
		/// unit are multiplied by it so a sprite from a larger atlas keeps its size.
		/// </summary>
		public static float CurrentResolutionRefRatio
		{
			get
			{
				ResolutionIglooConfig lConfig = ResolutionIglooConfig.Instance;
				return lConfig == null ? 1f : lConfig.GetRefRatio(lConfig.GetResolution(Screen.height));
			}
		}
	}
}
