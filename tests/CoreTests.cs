using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BelmeZa;
using BelmeZa.Extension.Dotnet;
using BelmeZa.Extension.Unity;
using ObreVik.IO;
using ObreVik.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The BelmeZa core and its Unity extensions, run in the engine stand-in's frame loop.</summary>
public class CoreTests
{
	public CoreTests()
	{
		Player.Reset();
	}

	#region Behaviours of the tests

	class Lifecycle : MonoBehaviour
	{
		/// <summary>
		/// Filled in call order so whole sequences can be compared.
		/// </summary>
		public readonly List<string> m_Calls = new List<string>();

		void Awake() { m_Calls.Add("Awake"); }
		/// <summary>
		/// The wait starts from Start, so its 0.1 s counts from the first frame, not from
		/// AddComponent.
		/// </summary>
		void Start() { m_Calls.Add("Start"); StartCoroutine(Wait()); }
		void Update() { m_Calls.Add("Update"); }

		IEnumerator Wait()
		{
			yield return new WaitForSeconds(0.1f);
			m_Calls.Add("Waited@" + Time.frameCount);
		}
	}

	class Singleton : MonoSingleton<Singleton>
	{
		/// <summary>
		/// Counts Init calls; the singleton test expects exactly one.
		/// </summary>
		public int m_Inits;

		protected override void Init() { m_Inits++; }
	}

	class Host : MonoBehaviour
	{
	}

	/// <summary>
	/// Yields aCount nulls, one frame each, then records aId, so the ids show the order in which
	/// routines ended.
	/// </summary>
	static IEnumerator Frames(int aCount, List<int> aDone, int aId)
	{
		for (int i = 0; i < aCount; i++)
		{
			yield return null;
		}
		aDone.Add(aId);
	}

	#endregion

	[Fact]
	public void AddedBehaviourGetsAwakeStartUpdateAndItsWaitForSecondsCoroutine()
	{
		Lifecycle lBehaviour = new GameObject("life").AddComponent<Lifecycle>();
		// Awake runs inside AddComponent; Start and Update wait for the first frame.
		Assert.Equal(new[] { "Awake" }, lBehaviour.m_Calls);

		Player.Run(2);
		Assert.Equal(new[] { "Awake", "Start", "Update", "Update" }, lBehaviour.m_Calls);
		Assert.True(Player.RunUntil(() => lBehaviour.m_Calls.Exists(aCall => aCall.StartsWith("Waited"))));
		// 0.1 s at 50 frames a second: started in frame 1, resumed in frame 6.
		Assert.Contains("Waited@6", lBehaviour.m_Calls);
	}

	[Fact]
	public void MonoSingletonRegistersOnceAndDestroysADuplicate()
	{
		Singleton lFirst = Singleton.InstanceOrCreate;
		Assert.Equal(1, lFirst.m_Inits);
		Assert.Same(lFirst, Singleton.Instance);
		Assert.Same(lFirst, Singleton.InstanceOrCreate);

		GameObject lOther = new GameObject("other");
		Singleton lDuplicate = lOther.AddComponent<Singleton>();
		// The duplicate component is destroyed at once, so Unity's overloaded == reports it null,
		// while its GameObject survives.
		Assert.True(lDuplicate == null);
		Assert.False(lOther == null);
		Assert.Same(lFirst, Singleton.Instance);

		Object.Destroy(lFirst.gameObject);
		// Destroy takes effect at the end of the frame, so the instance stays registered until
		// Player.Frame runs.
		Assert.True(Singleton.IsInstantiated);
		Player.Frame();
		Assert.False(Singleton.IsInstantiated);
	}

	[Fact]
	public void CoroutineOfTKeepsTheLastValueAndWaitsForOtherYields()
	{
		Host lHost = new GameObject("host").AddComponent<Host>();
		Coroutine<int> lRoutine = lHost.StartCoroutine<int>(Values());
		// The first yield runs inside StartCoroutine, so Value is already 5.
		Assert.Equal(5, lRoutine.Value);

		bool lDone = false;
		lHost.StartCoroutine(WaitFor(lRoutine.coroutine, () => lDone = true));
		Assert.True(Player.RunUntil(() => lDone, 10));
		// null and the string leave Value alone; the int 7, yielded last, is kept.
		Assert.Equal(7, lRoutine.Value);
	}

	/// <summary>
	/// Mixes an int, a frame wait, a non-int and another int.
	/// </summary>
	static IEnumerator Values()
	{
		yield return 5;
		yield return null;
		yield return "not an int";
		yield return 7;
	}

	static IEnumerator WaitFor(Coroutine aRoutine, System.Action aThen)
	{
		// Yielding a Coroutine waits until it finishes; aThen then runs.
		yield return aRoutine;
		aThen();
	}

	[Fact]
	public void MultiRoutineEndsWhenAllItsRoutinesHaveEnded()
	{
		Host lHost = new GameObject("host").AddComponent<Host>();
		List<int> lDone = new List<int>();
		Coroutine lLong = lHost.StartCoroutine(Frames(4, lDone, 1));
		Coroutine lShort = lHost.StartCoroutine(Frames(1, lDone, 2));
		// The null among the routines must not keep MultiRoutine from ending; it ends after both
		// Frames routines, giving 2, 1, 3.
		lHost.StartCoroutine(WaitFor(MultiRoutine.StartCoroutines(lHost, lLong, null, lShort), () => lDone.Add(3)));

		Assert.True(Player.RunUntil(() => lDone.Contains(3), 10));
		Assert.Equal(new[] { 2, 1, 3 }, lDone);
	}

	[Fact]
	public void MessengerBroadcastsToListenersOfEachArity()
	{
		// A fresh name per run keeps these listeners apart from other tests', since Messenger is
		// used through static calls.
		string lName = Guid.NewGuid().ToString();
		List<string> lHeard = new List<string>();
		Action lZero = () => lHeard.Add("0");
		Messenger.AddListener(lName, lZero);
		Messenger.AddListener<int>(lName + "1", a => lHeard.Add("1:" + a));
		Messenger.AddListener<int, string>(lName + "2", (a, b) => lHeard.Add("2:" + a + b));
		Messenger.AddListener<int, string, bool>(lName + "3", (a, b, c) => lHeard.Add("3:" + a + b + c));
		Messenger.AddListener<int, string, bool, char>(lName + "4", (a, b, c, d) => lHeard.Add("4:" + a + b + c + d));

		Messenger.Broadcast(lName);
		Messenger.Broadcast(lName + "1", 1);
		Messenger.Broadcast(lName + "2", 1, "a");
		Messenger.Broadcast(lName + "3", 1, "a", true);
		Messenger.Broadcast(lName + "4", 1, "a", true, 'x');
		Messenger.RemoveListener(lName, lZero);
		// After RemoveListener this broadcast reaches nobody, so "0" appears once.
		Messenger.Broadcast(lName);

		Assert.Equal(new[] { "0", "1:1", "2:1a", "3:1aTrue", "4:1aTruex" }, lHeard);
	}

	[Fact]
	public void MessengerRefusesAListenerOrBroadcastOfAnotherSignature()
	{
		string lName = Guid.NewGuid().ToString();
		// The name is now bound to one int parameter, so both a string listener and a string
		// broadcast must throw.
		Messenger.AddListener<int>(lName, a => { });

		Exception lAdd = Assert.ThrowsAny<Exception>(() => Messenger.AddListener<string>(lName, a => { }));
		Assert.Contains("inconsistent signature", lAdd.Message);
		Exception lBroadcast = Assert.ThrowsAny<Exception>(() => Messenger.Broadcast(lName, "text"));
		Assert.Contains("different signature", lBroadcast.Message);
	}

	[Fact]
	public void ObjectPoolHandsOutPooledObjectsLastInFirstOut()
	{
		int lMade = 0;
		// lMade counts how often the pool had to build a new list.
		ObjectPool<List<int>> lPool = new ObjectPool<List<int>>(1, () => { lMade++; return new List<int>(); });
		List<int> lFirst = lPool.Take();
		List<int> lSecond = lPool.Take();
		Assert.Equal(2, lMade);

		lPool.Put(lFirst);
		lPool.Put(lSecond);
		lPool.Put(lSecond);
		// Last in, first out: lSecond then lFirst; the third Take is not lFirst again.
		Assert.Same(lSecond, lPool.Take());
		Assert.Same(lFirst, lPool.Take());
		Assert.NotSame(lFirst, lPool.Take());
	}

	/// <summary>
	/// xUnit builds a new CoreTests for each test, so m_Hits starts at 0.
	/// </summary>
	int m_Hits;
	void OnHit(int aCount) { m_Hits += aCount; }

	[Fact]
	public void AllalorEventRunsAMethodGroupAddedTwiceOnceAndRemovesIt()
	{
		AllalorEvent<int> lEvent = new AllalorEvent<int>();
		lEvent += OnHit;
		lEvent += OnHit;
		lEvent.Invoke(1);
		// The same method group added twice still runs once per Invoke: 1 hit, not 2.
		Assert.Equal(1, m_Hits);

		lEvent -= OnHit;
		lEvent.Invoke(1);
		Assert.Equal(1, m_Hits);
	}

	[Fact]
	public void HsbColorConvertsToAndFromColor()
	{
		HSBColor lGreen = HSBColor.FromColor(Color.green);
		// Pure green has hue 1/3 on a 0..1 scale, checked to 4 decimals.
		Assert.Equal(1f / 3f, lGreen.h, 4);
		Assert.Equal(1f, lGreen.s);

		Color lColor = new Color(0.9f, 0.3f, 0.6f, 0.5f);
		Color lBack = new HSBColor(lColor).ToColor();
		Assert.Equal(lColor.r, lBack.r, 4);
		Assert.Equal(lColor.g, lBack.g, 4);
		Assert.Equal(lColor.b, lBack.b, 4);
		Assert.Equal(0.5f, lBack.a);
		// Gray has no saturation, so the round trip must give it back exactly.
		Assert.Equal(Color.gray, HSBColor.ToColor(HSBColor.FromColor(Color.gray)));
	}

	[Fact]
	public void IglooPathAlgebra()
	{
		IglooPath lFile = IglooPath.RESOURCES.Create("Resolution/Config.asset");
		Assert.Equal("Shared/Resources/iGlooResources/Resolution/Config.asset", lFile.ToString());
		Assert.Equal("Config", lFile.FileName());
		Assert.Equal("asset", lFile.Extension());
		Assert.Equal("Shared/Resources/iGlooResources/Resolution/Config", lFile.RemoveExtension().ToString());
		Assert.Equal("Shared/Resources/iGlooResources/Resolution/", lFile.Folder().ToString());
		Assert.Equal("iGlooResources/Resolution/Config.asset", lFile.ResourcesRelative().ToString());
		Assert.True(lFile.IsResources());
		Assert.False(IglooPath.EDITOR.IsResources());

		IglooPath lSub = IglooPath.ART.Combine("Sub");
		Assert.Equal("Art/Sub", lSub.ToString());
		// Up(n) appends n ".." segments rather than trimming the path.
		Assert.Equal("Art/Sub/../..", lSub.Up(2).ToString());
		Assert.Equal("Art/Sub/..", lSub.Up().ToString());
	}

	[Fact]
	public void ObreVikIoWrappersWorkOnATempFolder()
	{
		// A unique folder under the temp path, deleted at the end.
		string lRoot = Path.Combine(Path.GetTempPath(), "core-io-" + Guid.NewGuid().ToString("N"));
		Assert.True(ObreVik.IO.Directory.CreateDirectory(lRoot));
		string lFile = Path.Combine(lRoot, "data.bin");
		ObreVik.IO.File.CreateAndWriteAllBytes(lFile, new byte[] { 1, 2, 3 });
		Assert.Equal(3, ObreVik.IO.File.GetLength(lFile));
		Assert.Equal("data", ObreVik.IO.File.GetFileName(lFile));
		// GetFileName drops the extension unless its second argument is true.
		Assert.Equal("data.bin", ObreVik.IO.File.GetFileName(lFile, true));

		string lCopy = Path.Combine(lRoot, "copy.bin");
		ObreVik.IO.File.Copy(lFile, lCopy);
		// Copying onto an existing file throws IOException.
		Assert.Throws<IOException>(() => ObreVik.IO.File.Copy(lFile, lCopy));
		ObreVik.IO.File.Move(lCopy, Path.Combine(lRoot, "moved.bin"));
		Assert.False(ObreVik.IO.File.Exists(lCopy));
		// data.bin and moved.bin remain.
		Assert.Equal(2, ObreVik.IO.Directory.GetFiles(lRoot).Length);

		ObreVik.IO.Directory.Delete(lRoot);
		Assert.False(ObreVik.IO.Directory.Exists(lRoot));
	}

	[Fact]
	public void ReflectionFindsTypesOfTheLoadedAssemblies()
	{
		List<Type> lTypes = new List<Type>();
		// The callback receives assembly, type and an error; only the type is kept.
		ObreVik.ReflectionUtil.IterateTypes(typeof(Messenger).Assembly, (aAssembly, aType, aError) => lTypes.Add(aType));
		Assert.Contains(typeof(Messenger), lTypes);
		Assert.Throws<ArgumentNullException>(() => ObreVik.ReflectionUtil.IterateTypes(null, (a, b, c) => { }));

		Assert.True(AssemblyDomain.TypeExists("BelmeZa.Messenger"));
		// TypeExists also accepts the C# keyword int.
		Assert.True(AssemblyDomain.TypeExists("int"));
		Assert.False(AssemblyDomain.TypeExists("BelmeZa.NoSuchType"));
	}

	[Fact]
	public void EndianConvertersWriteAndReadBothWays()
	{
		// 0x01020304 shows the order: big endian writes the most significant byte first.
		Assert.Equal(new byte[] { 1, 2, 3, 4 }, EndianBitConverter.Big.GetBytes(0x01020304));
		Assert.Equal(new byte[] { 4, 3, 2, 1 }, EndianBitConverter.Little.GetBytes(0x01020304));
		// Reads start at index 1, skipping the 9.
		Assert.Equal(0x0102, EndianBitConverter.Big.ToInt16(new byte[] { 9, 1, 2 }, 1));
		Assert.Equal(0x0201, EndianBitConverter.Little.ToInt16(new byte[] { 9, 1, 2 }, 1));

		foreach (EndianBitConverter lConverter in new EndianBitConverter[] { EndianBitConverter.Big, EndianBitConverter.Little })
		{
			Assert.Equal((short)-2, lConverter.ToInt16(lConverter.GetBytes((short)-2), 0));
			Assert.Equal(-5L, lConverter.ToInt64(lConverter.GetBytes(-5L), 0));
			Assert.Equal(uint.MaxValue, lConverter.ToUInt32(lConverter.GetBytes(uint.MaxValue), 0));
			Assert.Equal(1.5f, lConverter.ToSingle(lConverter.GetBytes(1.5f), 0));
			Assert.Equal(-2.25, lConverter.ToDouble(lConverter.GetBytes(-2.25), 0));
			// Three bytes are too few for an Int32.
			Assert.Throws<ArgumentOutOfRangeException>(() => lConverter.ToInt32(new byte[3], 0));
		}
	}

	[Fact]
	public void CallContextDataStaysOnItsThread()
	{
		CallContextUtils.SetData("core-test", 42);
		Assert.Equal(42, CallContextUtils.GetData("core-test"));
		object lSeen = "unset";
		// A new thread reads null for the key set here; the key is cleared afterwards so later
		// tests start without it.
		Thread lThread = new Thread(() => lSeen = CallContextUtils.GetData("core-test"));
		lThread.Start();
		lThread.Join();
		Assert.Null(lSeen);
		CallContextUtils.SetData("core-test", null);
	}

	[Fact]
	public void ReadOnlyDictionaryReadsButRefusesChanges()
	{
		ObreVik.ReadOnlyDictionary<string, int> lDictionary = new ObreVik.ReadOnlyDictionary<string, int>(new Dictionary<string, int> { { "a", 1 } });
		Assert.Equal(1, lDictionary["a"]);
		Assert.True(lDictionary.IsReadOnly);
		Assert.Throws<NotSupportedException>(() => lDictionary.Add("b", 2));
		Assert.Throws<NotSupportedException>(() => lDictionary.Remove("a"));
		Assert.Throws<NotSupportedException>(() => lDictionary["a"] = 3);
		Assert.Throws<NotSupportedException>(() => lDictionary.Clear());
		// Still one entry after every refused change.
		Assert.Single(lDictionary);
	}

	[Fact]
	public void UnityExtensionsMoveFindDestroyAndTagObjects()
	{
		GameObject lRoot = new GameObject("root");
		lRoot.transform.position = new Vector3(10f, 0f, 0f);
		GameObject lChild = new GameObject("child");
		lChild.transform.position = new Vector3(3f, 0f, 0f);
		GameObject lLeaf = new GameObject("leaf");

		// The world position is kept by default: the child at 3 under the root at 10 gets local
		// -7.
		lChild.ChangeParentExt(lRoot);
		Assert.Equal(new Vector3(3f, 0f, 0f), lChild.transform.position);
		Assert.Equal(new Vector3(-7f, 0f, 0f), lChild.transform.localPosition);
		// With false the leaf's local position 0 is kept, so its world position becomes the
		// parent's 3.
		lLeaf.ChangeParentExt(lChild.transform, false);
		Assert.Equal(new Vector3(3f, 0f, 0f), lLeaf.transform.position);

		Assert.Same(lLeaf.transform, lRoot.transform.FindChildByNameExt("leaf"));
		// The search includes the transform itself and is case-sensitive.
		Assert.Same(lRoot.transform, lRoot.transform.FindChildByNameExt("root"));
		Assert.Null(lRoot.transform.FindChildByNameExt("Leaf"));

		// A one-bit mask becomes the layer number: bit 4 gives layer 4 on every descendant.
		lRoot.SetLayerOnChildrenExt(new LayerMask { value = 1 << 4 });
		Assert.Equal(4, lLeaf.layer);
		// With false the root is left out: it stays 4 while the leaf becomes 5.
		lRoot.transform.SetLayerOnChildren(new LayerMask { value = 1 << 5 }, false);
		Assert.Equal(new[] { 4, 5 }, new[] { lRoot.layer, lLeaf.layer });

		Host lHost = lLeaf.AddComponent<Host>();
		Object.Destroy(lLeaf);
		Assert.False(lHost.IsDestroyedExt());
		Player.Frame();
		Assert.True(lHost.IsDestroyedExt());
		Assert.True(lLeaf.IsDestroyedExt());

		// The tag is #RRGGBBAA in hex; 0.5 × 255 rounds to 128, written 80.
		Assert.Equal("#FF0000FF", Color.red.ToColorTagExt());
		Assert.Equal("#00800080", new Color(0f, 0.5f, 0f, 0.5f).ToColorTagExt());

		Assert.Null((AttributeTargets.Class | AttributeTargets.Struct).GetAttributeExt<ObsoleteAttribute>());

		int lCalls = 0;
		Action lAction = null;
		// A null delegate gives false instead of throwing; a set one is called and gives true.
		Assert.False(lAction.SafeInvokeExt());
		lAction = () => lCalls++;
		Assert.True(lAction.SafeInvokeExt());
		Assert.Equal(1, lCalls);
	}
}
