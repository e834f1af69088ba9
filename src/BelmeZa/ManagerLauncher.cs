/*
 * Loads each entry of m_ManagerList, spawns its target as a child of this persistent object and
 * then raises OnManagersLaunched. Init starts LoadRequiredManager, which starts every Load
 * coroutine and yields on MultiRoutine.StartCoroutines over them before spawning anything.
 */
namespace BelmeZa
{
	using UnityEngine;
	using System.Collections;
	using System;
	using System.Collections.Generic;

	[System.Obsolete("use class RDataLauncher")]
	public class ManagerLauncher : MonoSingleton<ManagerLauncher>
	{
		public static event System.Action OnManagersLaunched;
		/// <summary>
		/// Static, so it is created on the first Init and reused by later instances.
		/// </summary>
		private static LoggerIgloo m_Log = null;
		public List<RData> m_ManagerList;
		private bool m_IsInit = false;

		#region Overrides
		protected override void Init()
		{
			if (m_Log == null)
			{
				m_Log = new LoggerIgloo(typeof(ManagerLauncher).ToString());
			}

			if (Application.isPlaying)
			{
				DontDestroyOnLoad(gameObject);
			}

			StartCoroutine(LoadRequiredManager());
		}

		protected void OnDestroy()
		{
			// Stops LoadRequiredManager so a destroyed launcher never sets IsInit or raises the
			// event.
			StopAllCoroutines();
			base.OnDestroy();
		}
		#endregion

		#region Properties / Members
		public bool IsInit { get { return m_IsInit; } }
		#endregion

		#region Methods
		private IEnumerator LoadRequiredManager()
		{
			List<Coroutine> coroutines = new List<Coroutine>();
			if(m_ManagerList != null && m_ManagerList.Count > 0)
			{
				foreach(RData data in m_ManagerList)
				{
					coroutines.Add( data.Load() );
				}
				yield return MultiRoutine.StartCoroutines(this, coroutines.ToArray());

				foreach(RData data in m_ManagerList)
				{
					InstantiateManager(data.target);
					// Dispose comes after instantiation, since the target is still needed until
					// then.
					data.Dispose();
					// Spawns one manager per frame.
					yield return null;
				}
			}

			// Also runs for a null or empty list, so the event still fires one frame later.
			yield return null;

			m_IsInit = true;
			if (OnManagersLaunched != null)
			{
				OnManagersLaunched();
			}
		}

		private void InstantiateManager(UnityEngine.Object aManagerPrefab)
		{
			m_Log.Log(string.Format("ManagerLauncher - InstantiateManager() instantiating {0}", aManagerPrefab.name), this);
			GameObject manager = Instantiate(aManagerPrefab) as GameObject;
			manager.transform.ChangeParent(transform, true);
			m_Log.Log(string.Format("ManagerLauncher - InstantiateManager() instantiating {0} Complete!", aManagerPrefab.name), this);
		}
		#endregion
	}
}
