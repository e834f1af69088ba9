/*
 * Extends the sprite-swap contract with a current selection state, an interactable flag and a
 * clearable state-update event.
 */
using System;

namespace BelmeZa
{
	/// <see cref="UnityEngine.UI.Selectable"/>
	public interface ISpriteSelectableOverride : ISpriteSwapOverride
	{
		int CurrentSelectionState { get; }
		
		bool interactable { get; }

		event Action<int,bool> StateUpdated;

		void ClearStateUpdate();
	}
}
