using System.Collections;
using UnityEngine;

namespace BelmeZa
{
	/// <summary>
	/// A coroutine that gives back a value: the routine yields its result as an object of type T.
	/// Started through MonoBehaviourExt.StartCoroutine&lt;T&gt;; yield <see cref="coroutine"/> to wait for it.
	/// </summary>
	public class Coroutine<T>
	{
		/// <summary>The engine coroutine running <see cref="InternalRoutine"/>.</summary>
		public Coroutine coroutine;

		/// <summary>The last object of type T the routine yielded (default until then).</summary>
		public T Value { get; private set; }

		/// <summary>
		/// Runs aRoutine: a yielded T is kept as the value and the routine goes on at once; any other
		/// yield is passed on to the engine.
		/// </summary>
		public IEnumerator InternalRoutine(IEnumerator aRoutine)
		{
			while (aRoutine.MoveNext())
			{
				object lCurrent = aRoutine.Current;
				if (lCurrent is T)
				{
					Value = (T)lCurrent;
				}
				else
				{
					yield return lCurrent;
				}
			}
		}
	}
}
