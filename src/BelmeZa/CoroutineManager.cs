using System.Collections;
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// Starts coroutines for the extension methods of MonoBehaviourExt.
	/// </summary>
	public static class CoroutineManager
	{
		/// <summary>
		/// Runs aRoutine on aBehaviour: it stops when the behaviour is destroyed.
		/// </summary>
		public static Coroutine StartCoroutine(MonoBehaviour aBehaviour, IEnumerator aRoutine)
		{
			return aBehaviour.StartCoroutine(aRoutine);
		}
	}
}
