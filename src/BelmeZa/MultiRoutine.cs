using System.Collections;
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// Waits for several coroutines that run together.
	/// </summary>
	public static class MultiRoutine
	{
		/// <summary>
		/// A coroutine on aBehaviour that ends when every one of aRoutines has ended (null entries are
		/// skipped); yield it to wait for all of them.
		/// </summary>
		public static Coroutine StartCoroutines(MonoBehaviour aBehaviour, params Coroutine[] aRoutines)
		{
			return aBehaviour.StartCoroutine(WaitAll(aRoutines));
		}

		private static IEnumerator WaitAll(Coroutine[] aRoutines)
		{
			foreach (Coroutine lRoutine in aRoutines)
			{
				if (lRoutine != null)
				{
					yield return lRoutine;
				}
			}
		}
	}
}
