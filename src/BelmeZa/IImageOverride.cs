using UBehaviour = UnityEngine.MonoBehaviour;

using UnityEngine;
using UnityEngine.UI;

namespace BelmeZa
{
	/// <summary>
	/// Pass the entire control of the iGloo Image class
	/// </summary>
	public interface IImageOverride
	{
		/// <summary>
		/// Assigning an atlas makes SpriteName resolve against that atlas.
		/// </summary>
		void SetAtlas( IAtlasIgloo aAtlas );

		/// <summary>
		/// Rebuilds the displayed sprite from the current atlas, name and flip flags.
		/// </summary>
		void Refresh();
		
		void DisableAtlasSelection();

		IAtlasIgloo GetAtlas { get; }
		
		/// <summary>
		/// Names an entry in the current atlas.
		/// </summary>
		string SpriteName { get; set; }

		Sprite Sprite { get; set; }

		bool FlipVertical { get; set; }
		
		bool FlipHorizontal { get; set; }
	}
}
