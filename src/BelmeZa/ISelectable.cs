/*
 * Exposes a selectable object's color block, GameObject and an (int, bool) state-update event.
 */
using System;

using UBehaviour = UnityEngine.MonoBehaviour;

using UnityEngine;
using UnityEngine.UI;

namespace BelmeZa
{
	public interface ISelectable
	{
		event Action<int,bool> StateUpdated;
				
		ColorBlock colors { get; }
		
		GameObject gameObject { get; }
	}
}
