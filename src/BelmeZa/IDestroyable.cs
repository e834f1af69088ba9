/*
 * Contract for objects that expose their own Destroy call.
 */
using UnityEngine;


namespace BelmeZa
{
	#region Interface
	public interface IDestroyable {
		void Destroy();
	}
	#endregion
}
