using System;
using System.Collections;

namespace BelmeZa
{
	internal interface IAtlasMakerCacheHandle<T> where T : class
	{
		event Action LoadComplete;

		/// Refcounting Handle resource release system
		/// Refcounting System for multiple sprite asset redundancy protection for release management.
		void Release();

		void IncreaseCount();

		T CachedObject { get; }

		bool IsLoaded { get; }

		/// <summary>
		/// Returns a coroutine, so loading may finish over several frames and raise LoadComplete
		/// then.
		/// </summary>
		IEnumerator Load();
	}
}
