using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelmeZa;
using BelmeZa.CommonInterface.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The start: RDataLauncher and ManagerLauncher load a list of prefab references and instantiate
/// them under themselves, as the first scene does.
/// </summary>
public class LaunchTests : IDisposable
{
	/// <summary>
	/// A loader that records the frame each load starts in and gives the asset two frames later;
	/// with m_Refusal set, it refuses every asset, as for a bundle not yet downloaded.
	/// </summary>
	public class FrameLoader : MonoBehaviour, IDataLoader
	{
		/// <summary>
		/// Frame count at each LoadResources call; equal values mean the loads were started
		/// together.
		/// </summary>
		public List<int> m_Starts = new List<int>();
		public int m_Gets;
		public string m_Refusal;

		public MonoBehaviour GetInstance()
		{
			return this;
		}

		public IEnumerator LoadResources(RData aData)
		{
			m_Starts.Add(Time.frameCount);
			yield return null;
			yield return null;
			// Two null yields hold the asset back two frames.
			yield return Resources.Load(aData.ResourcesName, aData.type);
		}

		public IEnumerator LoadLevel(RData aData)
		{
			yield break;
		}

		public UnityEngine.Object GetResources(RData aData)
		{
			m_Gets++;
			return Resources.Load(aData.ResourcesName, aData.type);
		}

		public bool IsAvailable(RData aData, out string aErrorMessage)
		{
			// The message is the refusal text then the asset name, e.g. "not yet downloaded: A".
			aErrorMessage = m_Refusal + aData.name;
			return m_Refusal == null;
		}
	}

	/// <summary>
	/// Ends (well, or with an error) after m_Frames updates.
	/// </summary>
	public class Delayed : MonoBehaviour, IDelayedAction
	{
		public int m_Frames;
		public bool m_Fails;

		/// <summary>
		/// Counts down once per Update; at zero it is either completed or in error, never both,
		/// depending on m_Fails.
		/// </summary>
		public bool IsCompleted { get { return m_Fails == false && m_Frames <= 0; } }

		public bool ErrorFound { get { return m_Fails && m_Frames <= 0; } }

		private void Update()
		{
			m_Frames--;
		}
	}

	private readonly List<string> m_Logs = new List<string>();

	public LaunchTests()
	{
		Player.Reset();
		Application.logMessageReceived += OnLog;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		Player.Reset();
	}

	private void OnLog(string aCondition, string aStackTrace, LogType aType)
	{
		m_Logs.Add(aCondition);
	}

	private static RData Prefab(string aName, int aDelayFrames = -1, bool aFails = false)
	{
		GameObject _Prefab = Player.CreatePrefab(aName);
		if (aDelayFrames >= 0)
		{
			Delayed _Delayed = _Prefab.AddComponent<Delayed>();
			_Delayed.m_Frames = aDelayFrames;
			_Delayed.m_Fails = aFails;
		}
		Player.RegisterAsset("Managers/" + aName, _Prefab);
		// The guid is "guid-" plus the name, the value RData equality is keyed on.
		return new RData("guid-" + aName, aName, "Managers/" + aName, string.Empty, "UnityEngine.GameObject");
	}

	private static T Scene<T>(Action<T> aSerialize) where T : MonoBehaviour
	{
		var _Go = new GameObject(typeof(T).Name);
		// Adding the component while inactive delays Awake until SetActive(true), so aSerialize
		// fills fields first, as scene loading would.
		_Go.SetActive(false);
		aSerialize(_Go.AddComponent<T>());
		_Go.SetActive(true);
		return _Go.GetComponent<T>();
	}

	private static string[] Children(Transform aParent)
	{
		var _Names = new List<string>();
		foreach (Transform _Child in aParent)
		{
			_Names.Add(_Child.name);
		}
		return _Names.ToArray();
	}

	[Fact]
	public void RDataLauncher_LoadsInParallel_InstantiatesInOrderWaitingDelayedActions_ThenRemovesItself()
	{
		FrameLoader _Loader = new GameObject("Loader").AddComponent<FrameLoader>();
		Data.RegisterDataLoader(_Loader);
		try
		{
			var _List = new List<RData> { Prefab("A", 3), Prefab("B", 1, true), Prefab("C") };
			var _Launched = new List<AbstractLauncher<RData>>();
			int _ProgressAtLaunch = -1;
			Action<AbstractLauncher<RData>> _OnLaunched = aLauncher =>
			{
				_Launched.Add(aLauncher);
				_ProgressAtLaunch = aLauncher.ProgressionLoading;
			};
			AbstractLauncher<RData>.OnLaunched += _OnLaunched;
			try
			{
				RDataLauncher _Launcher = Scene<RDataLauncher>(aL => aL.m_List = _List);
				GameObject _Go = _Launcher.gameObject;

				// All three loads start in one frame, before any frame has been stepped.
				Assert.Equal(3, _Loader.m_Starts.Count);
				Assert.Single(_Loader.m_Starts.Distinct());
				Assert.Equal(3, _Launcher.CountObjectLoading);

				Assert.True(Player.RunUntil(() => _Go.transform.childCount > 0, 20));
				Player.Run(1);
				// A's delayed action holds the rest back.
				Assert.Equal(new[] { "A" }, Children(_Go.transform).Select(aN => aN.Substring(0, 1)));
				// ProgressionLoading is still 0 while A waits.
				Assert.Equal(0, _Launcher.ProgressionLoading);

				Assert.True(Player.RunUntil(() => _Launched.Count > 0, 50));
				Player.Run(3);

				Assert.Equal(new[] { "A", "B", "C" }, Children(_Go.transform).Select(aN => aN.Substring(0, 1)));
				Assert.Same(_Launcher, Assert.Single(_Launched));
				// 3 means every item was counted when OnLaunched fired.
				Assert.Equal(3, _ProgressAtLaunch);
				// B's Delayed fails; the launcher logs an abort for B, yet C is still
				// instantiated.
				Assert.Contains(m_Logs, aL => aL.Contains("abort at object B"));
				Assert.Null(_Go.GetComponent<RDataLauncher>());

				// Disposed: the next read goes to the loader again.
				int _Gets = _Loader.m_Gets;
				Assert.NotNull(_List[0].target);
				Assert.Equal(_Gets + 1, _Loader.m_Gets);
			}
			finally
			{
				AbstractLauncher<RData>.OnLaunched -= _OnLaunched;
			}
		}
		finally
		{
			Data.UnRegisterDataLoader(_Loader);
		}
	}

	[Fact]
	public void RDataLauncher_WithoutLoadOnStart_WaitsForStartLoading_AndLoadsFromResources()
	{
		int _Launched = 0;
		Action<AbstractLauncher<RData>> _OnLaunched = aLauncher => _Launched++;
		AbstractLauncher<RData>.OnLaunched += _OnLaunched;
		try
		{
			var _List = new List<RData> { Prefab("A") };
			RDataLauncher _Launcher = Scene<RDataLauncher>(aL =>
			{
				aL.m_List = _List;
				// With m_LoadOnStart false, five frames pass without a child or OnLaunched.
				aL.m_LoadOnStart = false;
			});
			GameObject _Go = _Launcher.gameObject;
			Player.Run(5);
			Assert.Equal(0, _Go.transform.childCount);
			Assert.Equal(0, _Launched);

			_Launcher.StartLoading();
			Assert.True(Player.RunUntil(() => _Launched == 1, 20));
			Assert.Equal(new[] { "A" }, Children(_Go.transform).Select(aN => aN.Substring(0, 1)));
			Assert.Contains(m_Logs, aL => aL.Contains("RDataLauncher - instantiating A"));
		}
		finally
		{
			AbstractLauncher<RData>.OnLaunched -= _OnLaunched;
		}
	}

	[Fact]
	public void RData_IsKeyedByGuid_ReadsResourcesWithoutLoad_AndReportsTheLoadersRefusal()
	{
		RData _A = Prefab("A");
		var _Saved = new Dictionary<RData, string> { { _A, "bundle" } };
		// Same guid with everything else different is the same dictionary key.
		Assert.Equal("bundle", _Saved[new RData("guid-A", "other", "", "", "")]);
		Assert.False(_Saved.ContainsKey(new RData("guid-B", "A", "Managers/A", "", "UnityEngine.GameObject")));
		// A default RData counts as null or empty.
		Assert.True(RData.IsNullOrEmpty(new RData()));
		Assert.False(new RData("g", "n", "", "", "No.Such.Type").TypeExists());

		// With no loader registered, availability and target come from Resources.
		Assert.True(_A.IsAvailable);
		Assert.Equal("A", _A.target.name);

		FrameLoader _Loader = new GameObject("Loader").AddComponent<FrameLoader>();
		_Loader.m_Refusal = "not yet downloaded: ";
		Data.RegisterDataLoader(_Loader);
		try
		{
			// The refusing loader makes IsAvailable false and logs its message; unregistering it
			// restores true.
			Assert.False(_A.IsAvailable);
			Assert.Contains(m_Logs, aL => aL.Contains("not yet downloaded: A"));
		}
		finally
		{
			Data.UnRegisterDataLoader(_Loader);
		}
		Assert.True(_A.IsAvailable);
	}

	[Fact]
	public void ManagerLauncher_InstantiatesOnePerFrame_ThenIsInitAndAnnounces()
	{
		int _Launched = 0;
		Action _OnLaunched = () => _Launched++;
		ManagerLauncher.OnManagersLaunched += _OnLaunched;
		try
		{
			var _List = new List<RData> { Prefab("A"), Prefab("B"), Prefab("C") };
			ManagerLauncher _Launcher = Scene<ManagerLauncher>(aL => aL.m_ManagerList = _List);
			var _Counts = new List<int>();
			for (int i = 0; i < 10; i++)
			{
				Player.Frame();
				// Every frame IsInit and the single OnManagersLaunched call agree, so the event
				// fires in the frame IsInit turns true.
				Assert.Equal(_Launcher.IsInit, _Launched == 1);
				_Counts.Add(_Launcher.transform.childCount);
			}

			Assert.Equal(1, _Launched);
			Assert.True(_Launcher.IsInit);
			Assert.Equal(new[] { "A", "B", "C" }, Children(_Launcher.transform).Select(aN => aN.Substring(0, 1)));
			// The child count goes 1, 2, 3 and never grows by more than one per frame.
			Assert.Equal(new[] { 1, 2, 3 }, _Counts.Distinct().Where(aC => aC > 0));
			Assert.All(_Counts.Zip(_Counts.Skip(1), (aA, aB) => aB - aA), aD => Assert.InRange(aD, 0, 1));
		}
		finally
		{
			ManagerLauncher.OnManagersLaunched -= _OnLaunched;
		}
	}
}
