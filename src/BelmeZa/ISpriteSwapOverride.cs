/*
 * Describes an object whose highlight, pressed and disabled sprites are chosen by name from an
 * atlas given through SetAtlas, next to uGUI transition, SpriteState and AnimationTriggers values.
 */
using UnityEngine.UI;

namespace BelmeZa
{
	/// <see cref="SpriteState"/>
	/// <see cref="AnimationTriggers"/>
	public interface ISpriteSwapOverride
	{
		void Refresh();
		
		string HighlightSpriteName { get; set; }
		
		string PressedSpriteName { get; set; }

		string DisabledSpriteName { get; set; }

		IAtlasIgloo GetAtlas { get; }

		void SetAtlas( IAtlasIgloo aAtlas );
		
		UGUITransitionState transition { get; }
        SpriteState spriteState { get; set; }
		AnimationTriggers animationTriggers { get; set; }
	}
}
