using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BelmeZa;
using OptimizedSerialization;
using UnityEngine;
using Xunit;

/// <summary>
/// Asset bundles and resources: each test runs a fresh scene on its own temp persistentDataPath
/// with a ProfileManager and a ResourcesLoader woken, against its own HTTP server on 127.0.0.1 that
/// serves the manifest (written with the project's own classes) and the V{version}/ bundle files.
/// </summary>
public class BundlesTests : IDisposable
{
	/// <summary>
	/// This is the settings root "bundles/current/" set below, followed by the manifest name, so
	/// the loader fetches the manifest from this path.
	/// </summary>
	private const string MANIFEST = "/bundles/current/AssetsBundle.bytes";
	/// <summary>
	/// This is where Publish serves version 1's bundle; Requests(BUNDLE) counts how often it was
	/// fetched.
	/// </summary>
	private const string BUNDLE = "/bundles/V1/pack-1.assetbundle";

	private readonly string m_Root;
	private readonly BundleServer m_Server = new BundleServer();
	private readonly AssetBundleSettings m_Settings;
	private readonly List<ResourcesLoader.AssetBundleError> m_Errors = new List<ResourcesLoader.AssetBundleError>();
	private readonly List<string> m_Logs = new List<string>();
	/// <summary>
	/// These are raised by the loader's check, update-begin and update-end events; tests wait for
	/// an exact count, so each wait needs the count that follows the calls made so far.
	/// </summary>
	private int m_Checks;
	private int m_Begins;
	private int m_Ends;

	/// <summary>The asset the bundle holds, the bundle's bytes and the version Publish serves them as.</summary>
	private readonly RData m_InBundle = new RData("guid-hello", "hello", "Texts/hello", "hello", typeof(TextAsset).FullName);
	/// <summary>
	/// The entry name "hello" is the name LoadAsset and m_InBundle look up.
	/// </summary>
	private byte[] m_Bundle = Bundle("hello", "Hello from the bundle");
	/// <summary>
	/// This picks the V{version} folder, the pack-{version} file name and the manifest's version.
	/// </summary>
	private int m_Version = 1;
	/// <summary>When set, the bundle is linked to this streamed scene, served at V{version}/pack-{version}.unity3d.</summary>
	private byte[] m_Scene;

	public BundlesTests()
	{
		// The "N" format gives 32 hex digits with no dashes, so each test gets its own folder and
		// sees no saved bundles from another test.
		m_Root = Path.Combine(Path.GetTempPath(), "bundles-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(m_Root);
		// Stored builds paths under this root, so it has to be set before any loader wakes.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_Root);
		Player.Reset();
		new GameObject("ProfileManager").AddComponent<ProfileManager>();
		m_Settings = ScriptableObject.CreateInstance<AssetBundleSettings>();
		m_Settings.m_AssetsBundleRoot = m_Server.Root + "bundles/current/";
		m_Settings.m_AssetsBundleName = "AssetsBundle.bytes";
		// These events are static, so each handler must be removed in Dispose, or a later test's
		// loader would keep counting into this instance.
		ResourcesLoader.OnAssetBundleError += OnError;
		ResourcesLoader.OnCheckForUpdatesDone += OnChecked;
		ResourcesLoader.OnBundleUpdateBegin += OnBegin;
		ResourcesLoader.OnBundleUpdateEnd += OnEnd;
		Application.logMessageReceived += OnLog;
	}

	public void Dispose()
	{
		ResourcesLoader.OnAssetBundleError -= OnError;
		ResourcesLoader.OnCheckForUpdatesDone -= OnChecked;
		ResourcesLoader.OnBundleUpdateBegin -= OnBegin;
		ResourcesLoader.OnBundleUpdateEnd -= OnEnd;
		Application.logMessageReceived -= OnLog;
		Player.Reset();
		m_Server.Dispose();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		// The server is stopped before the recursive delete, so no download is still writing files
		// here.
		Directory.Delete(m_Root, true);
	}

	private void OnError(ResourcesLoader.AssetBundleError aError, string aFile, string aMessage)
	{
		m_Errors.Add(aError);
	}

	private void OnChecked()
	{
		m_Checks++;
	}

	private void OnBegin()
	{
		m_Begins++;
	}

	private void OnEnd()
	{
		m_Ends++;
	}

	private void OnLog(string aCondition, string aStackTrace, LogType aType)
	{
		m_Logs.Add(aCondition);
	}

	#region Helpers
	/// <summary>A bundle in the stand-in's container with one entry.</summary>
	private static byte[] Bundle(string aName, string aText)
	{
		// The layout is "UABF" (4 bytes), Int32 entry count, the name as a length-prefixed string,
		// then the Int32 text length and the UTF-8 text. For example, Bundle("hello", "Hi") is
		// 4+4+6+4+2 = 20 bytes.
		using (MemoryStream lStream = new MemoryStream())
		using (BinaryWriter lWriter = new BinaryWriter(lStream))
		{
			byte[] lBytes = System.Text.Encoding.UTF8.GetBytes(aText);
			lWriter.Write(System.Text.Encoding.ASCII.GetBytes("UABF"));
			lWriter.Write(1);
			lWriter.Write(aName);
			lWriter.Write(lBytes.Length);
			lWriter.Write(lBytes);
			return lStream.ToArray();
		}
	}

	/// <summary>Serves the bundle at V{version}/pack-{version}.assetbundle (and m_Scene) and a manifest listing it with aMD5 (and aRemoved as removed bundles).</summary>
	private BundleInfos Publish(string aMD5, params string[] aRemoved)
	{
		// For version 1 this is "pack-1.assetbundle", the file name Stored checks on disk.
		string lPath = "pack-" + m_Version + ".assetbundle";
		// The size is m_Bundle.Length, which the first test expects as UpdateSize. Without a
		// scene, the scene flag, size and hash are false, 0 and null.
		BundleInfos lInfo = new BundleInfos(lPath, m_Version, m_Bundle.Length, aMD5, m_Scene != null,
			m_Scene == null ? 0 : m_Scene.Length, m_Scene == null ? null : MD5Hash.GetHash(m_Scene),
			new List<BundleData> { new BundleData(m_InBundle) });
		AssetBundleData lManifest = new AssetBundleData();
		lManifest.m_AssetBundleInfos.Add(lInfo);
		lManifest.m_BundleVersion = m_Version;
		lManifest.m_RemovedBundles.AddRange(aRemoved);
		lManifest.ComputeSize();
		using (MemoryStream lStream = new MemoryStream())
		using (BinaryWriter lWriter = new BinaryWriter(lStream))
		{
			// The manifest is written with the same serializer class the project uses, so the
			// loader parses real data. The ErrorsReach test swaps in junk bytes to make that parse
			// fail.
			OptzSerializerClass<AssetBundleData>.Write(lWriter, lManifest);
			m_Server.Put(MANIFEST, lStream.ToArray());
		}
		// For version 1 this path is BUNDLE, so request counts match.
		m_Server.Put("/bundles/V" + m_Version + "/" + lPath, m_Bundle);
		if(m_Scene != null)
		{
			// pack-1.assetbundle becomes pack-1.unity3d next to it.
			m_Server.Put("/bundles/V" + m_Version + "/" + lPath.Replace(".assetbundle", ".unity3d"), m_Scene);
		}
		return lInfo;
	}

	private BundleInfos Publish()
	{
		// Here the hash matches the bundle; passing another hash makes the download fail its MD5
		// check.
		return Publish(MD5Hash.GetHash(m_Bundle));
	}

	private static ResourcesLoader NewLoader()
	{
		ResourcesLoader lLoader = new GameObject("ResourcesLoader").AddComponent<ResourcesLoader>();
		// LoadConfig runs right after waking; a second loader is expected to find the saved index
		// here.
		lLoader.LoadConfig();
		return lLoader;
	}

	/// <summary>Runs frames (real time passing too: downloads run on other threads) until aDone.</summary>
	private static void RunUntil(Func<bool> aDone)
	{
		// Assert.True fails the test when Player.RunUntil returns false.
		Assert.True(Player.RunUntil(() =>
		{
			// The sleep gives real time to the worker threads of WWW and BundleServer between
			// frames.
			Thread.Sleep(1);
			return aDone();
		}, 5000));
	}

	/// <summary>Runs frames until aRoutine has ended.</summary>
	private static void Await(MonoBehaviour aHost, Coroutine aRoutine)
	{
		bool lDone = false;
		// The wrapper yields aRoutine, so lDone turns true only after it has ended.
		aHost.StartCoroutine(Await(aRoutine, () => lDone = true));
		RunUntil(() => lDone);
	}

	private static IEnumerator Await(Coroutine aRoutine, Action aDone)
	{
		yield return aRoutine;
		aDone();
	}

	private string Stored(string aName)
	{
		return Path.Combine(Path.Combine(m_Root, "SavedAssets"), aName);
	}
	#endregion

	[Fact]
	public void CheckForUpdatesThenUpdateAllBundleStoresTheBundleForTheNextStartAndReplacesItWithItsNewVersion()
	{
		// Publish runs before the check, so the first check sees version 1.
		Publish();
		ResourcesLoader lLoader = NewLoader();
		lLoader.CheckForUpdates(m_Settings);
		RunUntil(() => m_Checks == 1);
		// Only the manifest has been read, so the bundle counts toward UpdateSize but is not
		// available yet.
		Assert.Equal(m_Bundle.Length, lLoader.UpdateSize);
		Assert.False(lLoader.IsBundleAvailable("pack"));

		lLoader.UpdateAllBundle();
		RunUntil(() => m_Ends == 1);
		Assert.Equal(1, m_Begins);
		Assert.Empty(m_Errors);
		Assert.Equal(m_Bundle, File.ReadAllBytes(Stored("pack-1.assetbundle")));
		// No copy is expected to be left under SavedAssets/Temp after the update.
		Assert.False(File.Exists(Stored("Temp/pack-1.assetbundle")));
		Assert.True(lLoader.IsBundleAvailable("pack"));

		// The next start reads the saved index and finds the bundle without downloading it again.
		UnityEngine.Object.DestroyImmediate(lLoader.gameObject);
		// This fresh loader must rebuild its state from the files the first one saved.
		ResourcesLoader lNext = NewLoader();
		Assert.True(lNext.LocalConfigExist);
		Assert.True(lNext.AssetBundleReady);
		Assert.True(lNext.IsBundleAvailable("pack"));
		Assert.True(m_InBundle.IsAvailable);
		// The count stays 1: the second start fetched nothing.
		Assert.Equal(1, m_Server.Requests(BUNDLE));

		// Version 2 is served from V2/pack-2, and the Put at MANIFEST replaces the old manifest.
		m_Version = 2;
		m_Bundle = Bundle("hello", "Hello from version 2");
		Publish();
		lNext.CheckForUpdates(m_Settings);
		RunUntil(() => m_Checks == 2);
		lNext.UpdateAllBundle();
		RunUntil(() => m_Ends == 2);
		Assert.Empty(m_Errors);
		Await(lNext, m_InBundle.Load());
		Assert.Equal("Hello from version 2", ((TextAsset)m_InBundle.target).text);
	}

	[Fact]
	public void RDataLoadsFromTheDownloadedBundleOrElseFromResources()
	{
		Publish();
		RData lInResources = new RData("guid-plain", "plain", "Texts/plain", "plain", typeof(TextAsset).FullName);
		Player.RegisterAsset("Texts/plain", new TextAsset("From Resources"));
		Player.RegisterAsset("Texts/hello", new TextAsset("Not the bundle's"));
		ResourcesLoader lLoader = NewLoader();

		// UpdateRData reads the manifest only: no bundle request (898) and a "not yet available"
		// log.
		lLoader.UpdateRData(m_Settings);
		RunUntil(() => m_Checks == 1);
		Assert.False(m_InBundle.IsAvailable);
		Assert.Contains(m_Logs, aLog => aLog.Contains("is not yet available"));
		Assert.Equal(0, m_Server.Requests(BUNDLE));

		Await(lLoader, lLoader.LoadBundle(m_InBundle));
		Assert.Empty(m_Errors);
		Assert.True(m_InBundle.IsAvailable);
		Await(lLoader, m_InBundle.Load());
		Assert.Equal("Hello from the bundle", ((TextAsset)m_InBundle.target).text);
		// This asset is in no bundle, so it comes from Resources.
		Await(lLoader, lInResources.Load());
		Assert.Equal("From Resources", ((TextAsset)lInResources.target).text);
	}

	[Fact]
	public void LoadBundleGetsABundleAndItsStreamedSceneWhichLoadsOnceItsFileIsThere()
	{
		// m_Scene is set before Publish, so the manifest links the scene and the server serves
		// pack-1.unity3d.
		m_Scene = Bundle("level", "The streamed scene");
		Publish();
		ResourcesLoader lLoader = NewLoader();
		lLoader.UpdateRData(m_Settings);
		RunUntil(() => m_Checks == 1);
		Predicate<string> lFailed = aLog => aLog.Contains("Unable to load the corresponding streamed scene");

		// Not downloaded yet: the scene does not load.
		Await(lLoader, lLoader.StartCoroutine(lLoader.LoadLevel(m_InBundle)));
		Assert.Single(m_Logs.FindAll(lFailed));

		Await(lLoader, lLoader.LoadBundle(m_InBundle));
		Assert.Empty(m_Errors);
		Assert.Equal(m_Bundle, File.ReadAllBytes(Stored("pack-1.assetbundle")));
		Assert.Equal(m_Scene, File.ReadAllBytes(Stored("pack-1.unity3d")));
		// Both the bundle and its streamed scene are expected to be available.
		Assert.True(lLoader.IsBundleAvailable("pack", "pack_StreamedScene"));

		// A scene whose file is gone fails to load; once the file is back it loads.
		File.Delete(Stored("pack-1.unity3d"));
		// After the delete, the failure count rises to 2. After restoring the file it stays 2, so
		// the third LoadLevel logged no failure.
		Await(lLoader, lLoader.StartCoroutine(lLoader.LoadLevel(m_InBundle)));
		Assert.Equal(2, m_Logs.FindAll(lFailed).Count);
		File.WriteAllBytes(Stored("pack-1.unity3d"), m_Scene);
		Await(lLoader, lLoader.StartCoroutine(lLoader.LoadLevel(m_InBundle)));
		Assert.Equal(2, m_Logs.FindAll(lFailed).Count);
	}

	[Fact]
	public void DownloadBundlesCheckFileIntegrityOpenCloseAndRemove()
	{
		BundleInfos lInfo = Publish();
		ResourcesLoader lLoader = NewLoader();
		lLoader.UpdateRData(m_Settings);
		RunUntil(() => m_Checks == 1);

		// A bundle not on disk yet fails the integrity check; DownloadBundles gets it.
		Coroutine<List<BundleInfos>> lCheck = lLoader.CheckFileIntegrity();
		Await(lLoader, lCheck.coroutine);
		Assert.Equal(new[] { lInfo.m_Path }, lCheck.Value.ConvertAll(aInfo => aInfo.m_Path));
		ResourcesLoader.BundleDownloadProgress lProgress = new ResourcesLoader.BundleDownloadProgress();
		int lUpdates = 0;
		lProgress.Update += () => lUpdates++;
		Await(lLoader, lLoader.DownloadBundles(lCheck.Value, lProgress));
		Assert.True(lUpdates > 0);
		Assert.Equal(1f, lProgress.Ratio);
		Assert.Equal(m_Bundle, File.ReadAllBytes(Stored("pack-1.assetbundle")));
		Assert.True(lLoader.IsBundleAvailable("pack"));

		// A damaged file is found.
		File.WriteAllBytes(Stored("pack-1.assetbundle"), new byte[] { 1, 2, 3 });
		lCheck = lLoader.CheckFileIntegrity();
		Await(lLoader, lCheck.coroutine);
		Assert.Single(lCheck.Value);
		File.WriteAllBytes(Stored("pack-1.assetbundle"), m_Bundle);

		// An opened bundle stays open until its last CloseBundle.
		WWW lOpened = lLoader.OpenBundle("pack");
		Assert.Same(lOpened, lLoader.OpenBundle("pack"));
		Assert.NotNull(lOpened.assetBundle.LoadAsset("hello", typeof(TextAsset)));
		lLoader.CloseBundle("pack");
		Assert.Same(lOpened, lLoader.OpenBundle("pack"));
		lLoader.CloseBundle("pack");
		lLoader.CloseBundle("pack");
		Assert.Null(lOpened.assetBundle.LoadAsset("hello", typeof(TextAsset)));

		// The bundle RData.Load opened closes itself when its timer runs out.
		lLoader.m_DefaultOpenTimer = 0.05f;
		Await(lLoader, m_InBundle.Load());
		lOpened = lLoader.OpenBundle("pack");
		// This open and close cancel out, so only Load's hold remains until its timer ends.
		lLoader.CloseBundle("pack");
		RunUntil(() => lOpened.assetBundle.LoadAsset("hello", typeof(TextAsset)) == null);

		// A manifest that lists the bundle as removed deletes it and its file.
		Publish(MD5Hash.GetHash(m_Bundle), "pack");
		// This call gets no settings and relies on the earlier call with m_Settings.
		lLoader.UpdateRData();
		RunUntil(() => m_Checks == 2);
		Assert.False(File.Exists(Stored("pack-1.assetbundle")));
		Assert.False(lLoader.IsBundleAvailable("pack"));
		Assert.Empty(m_Errors);
	}

	[Fact]
	public void ErrorsReachOnAssetBundleError()
	{
		// Nothing is published, so the manifest request gets a 404 and reports DownloadFailed.
		ResourcesLoader lLoader = NewLoader();
		lLoader.CheckForUpdates(m_Settings);
		RunUntil(() => m_Checks == 1);
		Assert.Equal(ResourcesLoader.AssetBundleError.DownloadFailed, Assert.Single(m_Errors));

		m_Server.Put(MANIFEST, new byte[] { 1, 2, 3 });
		lLoader.CheckForUpdates();
		RunUntil(() => m_Checks == 2);
		Assert.Equal(ResourcesLoader.AssetBundleError.ParsingBinaryFailed, m_Errors[1]);
		// CheckFileIntegrity reports the damaged manifest too (and finds nothing).
		Coroutine<List<BundleInfos>> lCheck = lLoader.CheckFileIntegrity();
		Await(lLoader, lCheck.coroutine);
		Assert.Empty(lCheck.Value);
		Assert.Equal(ResourcesLoader.AssetBundleError.CheckIntegrityFailed, m_Errors[2]);

		// The hash of other bytes never matches m_Bundle, so the update reports MD5NotMatching and
		// stores nothing.
		Publish(MD5Hash.GetHash(new byte[] { 1, 2, 3 }));
		lLoader.CheckForUpdates();
		RunUntil(() => m_Checks == 3);
		lLoader.UpdateAllBundle();
		RunUntil(() => m_Ends == 1);
		Assert.Equal(ResourcesLoader.AssetBundleError.MD5NotMatching, m_Errors[3]);
		Assert.False(File.Exists(Stored("pack-1.assetbundle")));
		Assert.False(lLoader.IsBundleAvailable("pack"));
	}

	[Fact]
	public void AssetBundleWriterWritesAndMovesWhileTheWebWriterDoesNothing()
	{
		// The a/b folders do not exist, so WriteOnDisk is expected to create them.
		string lFile = Path.Combine(m_Root, "a/b/file.bin");
		string lMoved = Path.Combine(m_Root, "c/d/file.bin");
		IAssetBundleWriter lWriter = new AssetBundleWriter();
		lWriter.WriteOnDisk(lFile, m_Bundle);
		Assert.Equal(m_Bundle, File.ReadAllBytes(lFile));
		lWriter.Move(lFile, lMoved);
		Assert.False(File.Exists(lFile));
		Assert.Equal(m_Bundle, File.ReadAllBytes(lMoved));
		lWriter.Delete(lMoved);
		Assert.False(File.Exists(lMoved));

		IAssetBundleWriter lWebWriter = new AssetBundleWebWriter();
		// The web writer is expected to leave the file unwritten.
		lWebWriter.WriteOnDisk(lFile, m_Bundle);
		Assert.False(File.Exists(lFile));
	}
}
