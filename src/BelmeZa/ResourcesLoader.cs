using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using ObreVik;
using OptimizedSerialization;
using UnityEngine;

namespace BelmeZa
{
	[global::AllalorManager]
	public class ResourcesLoader : MonoSingleton<ResourcesLoader>
	{
		public enum AssetBundleError
		{
			DownloadFailed,
			ParsingBinaryFailed,
			NotEnoughDiskSpace,
			WritingAssetBundleFailed,
			OpenAssetBundleFailed,
			DeprecatedApplication,
			MD5NotMatching,
			AddingError,
			ConfigurationLoading,
			CheckIntegrityFailed,
		}

		/// <summary>
		/// Used to make download progress
		/// </summary>
		public class BundleDownloadProgress
		{
			/// <summary>
			/// Event fired when the download progress is updated
			/// </summary>
			public event Action Update;

			/// <summary>
			/// Total amount of download in octet
			/// </summary>
			public int TotalDownload { get; private set; }

			/// <summary>
			/// Current progress for the download in octet
			/// </summary>
			public int CurrentProgress { get; private set; }

			/// <summary>
			/// Ratio of the download progress [0, 1]
			/// </summary>
			public float Ratio
			{
				get
				{
					if(TotalDownload != 0)
					{
						return CurrentProgress / ((float)TotalDownload);
					}
					return 1.0f;
				}
			}

			/// <summary>
			/// Base constructor
			/// </summary>
			public BundleDownloadProgress()
			{
				TotalDownload = 0;
				CurrentProgress = 0;
			}

			/// <summary>
			/// Initialize the BundleDownloadProgress with a list of BundleInfos
			/// </summary>
			/// <param name="aBundleList">The list of bundle infos download progress will be computed from</param>
			internal void Init(ICollection<BundleInfos> aBundleList)
			{
				if(aBundleList == null || aBundleList.Count == 0)
				{
					TotalDownload = 0;
					CurrentProgress = 0;
					return;
				}

				TotalDownload = 0;
				foreach(BundleInfos bundle in aBundleList)
				{
					TotalDownload += bundle.m_Size + (bundle.m_LinkedToStreamedScene ? bundle.m_StreamedSceneSize : 0);
				}

				CurrentProgress = 0;
			}

			/// <summary>
			/// Notify the progress of the download
			/// </summary>
			/// <param name="aBytes">Progress in octet</param>
			internal void SetProgression(int aBytes)
			{
				CurrentProgress = aBytes;

				// Forward the event
				if(Update != null)
				{
					Update();
				}
			}
		}

		class AssetbundleUpdateContent
		{
			public readonly Dictionary<string, BundleInfos> m_BundlesInfoToUpdate = new Dictionary<string, BundleInfos>();

			public List<string> m_BundlesInfoToRemove = new List<string>();
			public int m_BundleVersionToUpdate;
			public int m_DownloadProgress;
			public int m_UpdateSize;
		}

		class PendingRoutine
		{
			public readonly Coroutine m_Routine;
			public readonly int m_RoutineID;

			public PendingRoutine(int hash, Coroutine aRoutine)
			{
				m_RoutineID = hash;
				m_Routine = aRoutine;
			}
		}

		public class InternalWebClient : WebClient
		{
			public static int Timeout = 30;

			protected override WebRequest GetWebRequest(Uri aAddress)
			{
				WebRequest request = base.GetWebRequest(aAddress);
				request.Timeout = Timeout * 1000;

				if(request is HttpWebRequest)
				{
					((HttpWebRequest)request).ReadWriteTimeout = Timeout * 1000;
				}
				return request;
			}
		}

    #region internalLoader
    internal class InternalLoader : MonoBehaviour, IDataLoader
    {
      #region Private vars
      private ResourcesLoader m_ResourcesLoader;
      #endregion

      public void Init(ResourcesLoader aLoader)
      {
        m_ResourcesLoader = aLoader;
      }

      #region IDataLoader implementation

      public MonoBehaviour GetInstance()
      {
        return this;
      }

      public IEnumerator LoadResources(RData aData)
      {
        if(m_ResourcesLoader._resourcesInfos.ContainsKey(aData))
        {
          Coroutine<UnityEngine.Object> routine = this.StartCoroutine<UnityEngine.Object>(m_ResourcesLoader.LoadDataFromBundle(aData)); 
          yield return routine.coroutine;
          yield return routine.Value;
        }
        else
        {
          yield return Resources.Load(aData.ResourcesName, aData.type);
        }
      }

      public IEnumerator LoadLevel(RData aData)
      {
        if(m_ResourcesLoader._resourcesInfos.ContainsKey(aData))
        {
          yield return this.StartCoroutineAdvanced(m_ResourcesLoader.LoadStreamedLevel(aData));
        }
        else
        {
          yield return Application.LoadLevelAsync(aData.name);
        }
      }

      public UnityEngine.Object GetResources(RData aData)
      {
        if(m_ResourcesLoader._resourcesInfos.ContainsKey(aData))
        {
          return m_ResourcesLoader.GetDataFromBundle(aData);
        }
        else
        {
          return Resources.Load(aData.ResourcesName, aData.type);
        }
      }

      public bool IsAvailable(RData aData, out string aErrorMessage)
      {
        bool containsBundleKey = m_ResourcesLoader._resourcesInfos.ContainsKey(aData);

        if(!containsBundleKey)
        {
          aErrorMessage = null;
          return true;
        }

        bool isValid = m_ResourcesLoader._bundlesInfo[m_ResourcesLoader._resourcesInfos[aData]].Valid;
        if(isValid)
        {
          aErrorMessage = null;
          return true;
        }
        else
        {
          aErrorMessage = string.Format("The Data {0} is not yet available, did you check for updates and download the Assetbundle {1} ?", aData, m_ResourcesLoader._resourcesInfos[aData]);
          return false;
        }
      }

      #endregion
    }
    #endregion

		#region Private Vars

    /// <summary>
    /// This is to be backward compatible with old format, do not use.
    /// </summary>
    [CanBeNull]
    private static InternalLogWrapper s_Log = null;

		private const string s_StreamedSceneTag = "_StreamedScene";
		private const int SERIALIZE_VERSION = 1;

		public RData m_DefaultSettings;
		public float m_DefaultOpenTimer = 10.0f;

		protected AssetBundleSettings m_CurrentSettings = null;
		protected int m_BundleVersion = 0;
		protected string m_DirectoryOutput = string.Empty;
		protected string m_DirectoryTmpOutput = string.Empty;
		protected string m_LastBundleReadPath = string.Empty;

		private ResourcesLoader.InternalWebClient m_Request;

		// Since we don't really know when the process will be done,
		// this is the easiest way to store that one
		private AsyncCompletedEventArgs m_CurrentAsyncCompletedEventArgs;

		// This dictionary holds the link between a bundle key and its bundle infos.
		private Dictionary<string, BundleInfos> _bundlesInfo = new Dictionary<string, BundleInfos>();

		// This dictionary holds the link between a RData and the bundleKey it is asoociated with.
		private Dictionary<RData, string> _resourcesInfos = new Dictionary<RData, string>();

		// This dictionary holds open bundles
		private readonly Dictionary<string, OpenedBundle> _openedBundles = new Dictionary<string, OpenedBundle>();
		private readonly Dictionary<string, float> _openedBundlesTimer = new Dictionary<string, float>();

		private ResourcesLoader.InternalLoader m_Loader;

		public bool m_ForceConfigDownload = true;

		private readonly Queue<ResourcesLoader.PendingRoutine> _pendingRoutines = new Queue<ResourcesLoader.PendingRoutine>();

		private AssetbundleUpdateContent _oldUpdateWayContent;

		protected IAssetBundleWriter m_FileWriter;

		private Coroutine _curentDownloadCoroutine;
		#endregion

		#region Public Events
		/// <summary>
		/// Event class dispatched when an issue occurs while loading resources
		/// </summary>
		private static Action<AssetBundleError, string, string> s_OnAssetBundleError;
		public static event Action<AssetBundleError, string, string> OnAssetBundleError
		{
			add
			{
				s_OnAssetBundleError += value;
			}
			remove
			{
				s_OnAssetBundleError -= value;
			}
		}

		/// <summary>
		/// This event is fired when we update is made. /!\ It will fire when there is no update the same way. You need to call in DataUpdate to know if there is an update
		/// </summary>
		private static Action s_OnCheckForUpdatesDone;
		public static event Action OnCheckForUpdatesDone
		{
			add
			{
				s_OnCheckForUpdatesDone += value;
			}
			remove
			{
				s_OnCheckForUpdatesDone -= value;
			}
		}

		/// <summary>
		/// Event class when a new request of download is ran. And the request is not skip.
		/// </summary>
		private static Action s_OnBundleUpdateBegin;
		public static event Action OnBundleUpdateBegin
		{
			add
			{
				s_OnBundleUpdateBegin += value;
			}
			remove
			{
				s_OnBundleUpdateBegin -= value;
			}
		}

		/// <summary>
		/// Called when a download is done or when the download part is skip.
		/// </summary>
		private static Action s_OnBundleUpdateEnd;
		public static event Action OnBundleUpdateEnd
		{
			add
			{
				s_OnBundleUpdateEnd += value;
			}
			remove
			{
				s_OnBundleUpdateEnd -= value;
			}
		}

		/// <summary>
		/// Called when all the bundles had been parsed
		/// </summary>
		private static Action s_OnBundleLoadEnd;
		public static event Action OnBundleLoadEnd
		{
			add
			{
				s_OnBundleLoadEnd += value;
			}
			remove
			{
				s_OnBundleLoadEnd -= value;
			}
		}
		#endregion

		#region Monobehaviour extension
		protected override void Init()
		{
			s_Log = global::Debug.GetInternalLogger(global::Debug.GenerateLoggerName(typeof(ResourcesLoader)));
			m_Loader = gameObject.AddComponent<InternalLoader>();
			m_Loader.Init(this);

			// Register right away the instance as a Loader
			Data.RegisterDataLoader(m_Loader);

			// Init the file writer
			InitFileWriter();

			ProfileManager.InstanceQuick.Register(GetType().Name, BundleLoad, BundleSave, BundleReset, SERIALIZE_VERSION);
		}
		#endregion

		#region MonobehaviourExt
		protected void OnDestroy()
		{
			ProfileManager.InstanceQuick.Unregister(GetType().Name);

			Data.UnRegisterDataLoader(m_Loader);

			base.OnDestroy();
		}
		#endregion

		#region GET DATA
		/// <summary>
		/// Gets a given resource form the correct loader
		/// </summary>
		/// <param name="a_RData">A_ RData.</param>
		[Obsolete("This method has been moved to an internal class. Use Rdata.target instead")]
		public UnityEngine.Object GetResources(RData a_RData)
		{
			return m_Loader.GetResources(a_RData);
		}

		/// <summary>
		/// Loads an asset. Might use the resource loader or the assetbundle loader
		/// </summary>
		/// <returns>The resources.</returns>
		/// <param name="a_RData">A_ RData.</param>
		[Obsolete("This method has been moved to an internal class. Use Rdata.Load instead")]
		public IEnumerator LoadResources(RData a_RData)
		{
			return m_Loader.LoadResources(a_RData);
		}

		private IEnumerator LoadDataFromBundle(RData a_Data)
		{
			WWW bundle = OpenBundleForTime(_resourcesInfos[a_Data], m_DefaultOpenTimer);
			if(bundle != null)
			{
				yield return bundle;
				if(!string.IsNullOrEmpty(bundle.error) || !bundle.isDone)
				{
					CloseBundle(_resourcesInfos[a_Data]);
					yield break;
				}
				yield return bundle.assetBundle.LoadAsset(a_Data.AssetBundleName, a_Data.type);
			}

			CloseBundle(_resourcesInfos[a_Data]);
		}

		private UnityEngine.Object GetDataFromBundle(RData a_Data)
		{
			if(_openedBundles.ContainsKey(_resourcesInfos[a_Data]))
			{
				// You have to keep a reference to your loaded bundle or else that will be CLEARED before you can use .Target => It ends like we never had the bundle while the bundle is cached. yeah you can't even re-download it
				// So we open again the bundle
				WWW bundle = OpenBundle(_resourcesInfos[a_Data], _bundlesInfo[_resourcesInfos[a_Data]].m_Version);
				if(bundle.isDone && string.IsNullOrEmpty(bundle.error))
				{
					UnityEngine.Object tmp = bundle.assetBundle.LoadAsset(a_Data.AssetBundleName, a_Data.type);
					CloseBundle(_resourcesInfos[a_Data]);

					return tmp;
				}
				CloseBundle(_resourcesInfos[a_Data]);
			}

      s_Log.ErrorFormat("You are trying to .target a resources in an AssetBundle without having the assetbundle opened before or the resources in the caching system.\nTry to use .Load() on your RData before the .target or keep your assetbundle open with ResourcesLoader.Instance.OpenBundle()\nResource : {0}\nassetbundle : {1}",
                        a_Data, _resourcesInfos[a_Data]);
			return null;
		}
		#endregion

		#region Public properties

		/// <summary>
		/// A value indicating if a local configuration exists and if at least one assetbundle was loaded previously
		/// </summary>
		public bool LocalConfigExist
		{
			get
			{
				return _bundlesInfo.Count > 0;
			}
		}

		/// <summary>
		/// A value indicating if at least one asset bundle had been loaded and if RData resource can be loaded from one of it
		/// </summary>
		public bool AssetBundleReady
		{
			get
			{
				return _resourcesInfos.Count > 0;
			}
		}

		/// <summary>
		/// Gets a value indicating the download size to update the Assets
		/// </summary>
		/// <value>The size of the update</value>
		public int UpdateSize
		{
			get
			{
				return _oldUpdateWayContent == null ? 0 : _oldUpdateWayContent.m_UpdateSize ;
			}
		}

		/// <summary>
		/// Gets a value indicating the download progress
		/// </summary>
		/// <value>The download progress.</value>
		public float DownloadProgress
		{
			get
			{
				return (_oldUpdateWayContent != null && _oldUpdateWayContent.m_UpdateSize != 0) ? ((float)_oldUpdateWayContent.m_DownloadProgress / _oldUpdateWayContent.m_UpdateSize) : 0.0f ;
			}
		}

		/// <summary>
		/// Gets the loaded asset bundle version
		/// </summary>
		/// <value>The asset bundle version. -1 if there is no internal version loaded</value>
		public int AssetBundleVersion
		{
			get
			{
				return m_BundleVersion;
			}
		}

		#endregion
		#region Serialization
		public void BundleReset()
		{
			// Clear bundle infos in an easy way
			_bundlesInfo = new Dictionary<string, BundleInfos> ();
			_resourcesInfos = new Dictionary<RData, string> ();
		}

		private void BundleSave(BinaryWriter aOutStrm)
		{
			OptzSerializer<int>.Write(aOutStrm, m_BundleVersion);
			OptzSerializer<string>.Write(aOutStrm, m_LastBundleReadPath);
			OptzSerializerClassValue<Dictionary<string, BundleInfos>, string, BundleInfos>.Write(aOutStrm, _bundlesInfo);
			OptzSerializerClassKey<Dictionary<RData, string>, RData, string>.Write(aOutStrm, _resourcesInfos);
		}

		private void BundleLoad(BinaryReader aInStrm, int aVersion)
		{
			// If we load an option content only send another version of our class to be able to load content
			if(aVersion == 0)
			{
				OptzSerializer<int>.Read(aInStrm, ref m_BundleVersion);
			}
			else if(aVersion == 1)
			{
				OptzSerializer<int>.Read(aInStrm, ref m_BundleVersion);
				OptzSerializer<string>.Read(aInStrm, ref m_LastBundleReadPath);
			}
			else
			{
				// We have an older or newer version than expected, we discard it
				return;
			}

			_bundlesInfo = new Dictionary<string, BundleInfos>();
			OptzSerializerClassValue<Dictionary<string, BundleInfos>, string, BundleInfos>.Read(aInStrm, ref _bundlesInfo);
			_resourcesInfos = new Dictionary<RData, string>();
			OptzSerializerClassKey<Dictionary<RData, string>, RData, string>.Read(aInStrm, ref _resourcesInfos);

			// Since now we can have missing type in our application we needs to ignore the RData that contains missing values.
			HashSet<string> missingTypes = null;
      foreach(var pair in _resourcesInfos)
			{
				if(!pair.Key.TypeExists())
				{
					if(missingTypes == null)
					{
						missingTypes = new HashSet<string>();
					}
					missingTypes.Add(pair.Key.TypeName);
				}
				else
				{
					RDataDictionary.AddValue(pair.Key.GUID, new RDataValue(pair.Key));
				}
			}

			if(missingTypes != null)
			{
				string[] missingTypeList = new string[missingTypes.Count];
				int index = 0;
				foreach(string type in missingTypes)
				{
					missingTypeList[index] = type;
					++index;
				}
				s_Log.DebugFormat("Some types wasn't found but was ignored from AssetBundle loading:\n{0}", string.Join(",\n", missingTypeList));
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Initialize the internal file writter depending on the platform used
		/// </summary>
		protected virtual void InitFileWriter()
		{
			// WebPlayer got a specific file reader and writer
			if(Application.isWebPlayer)
			{
				m_FileWriter = new AssetBundleWebWriter();
			}
			else
			{
        m_FileWriter = new AssetBundleWriter();
			}

			m_DirectoryOutput = string.Format("{0}/SavedAssets",    Application.persistentDataPath);
			m_DirectoryTmpOutput = string.Format("{0}/SavedAssets/Temp", Application.persistentDataPath);
		}

		/// <summary>
		/// Loads the configuration from last stored value or the local stored value
		/// </summary>
		public void LoadConfig()
		{
			ProfileManager.InstanceQuick.LoadDataFromFile(GetType().Name);
			_configLoaded = true;
		}

		/// <summary>
		/// Checks for updates.
		/// </summary>
		/// <description>once this is done the "OnCheckForUpdatesDone" Event will be fired</description>
		/// <param name="aSettings">Settings at witch will work our class. If you provides null for this parameter the default data will be used</param>
		public Coroutine CheckForUpdates(RData aSettings)
		{
			return CheckForUpdates(aSettings.target as AssetBundleSettings);
		}

		/// <summary>
		/// Checks for updates.
		/// </summary>
		/// <description>once this is done the "OnCheckForUpdatesDone" Event will be fired</description>
		/// <param name="aSettings">Settings at witch will work our class. If you provides null for this parameter the default data will be used</param>
		public Coroutine CheckForUpdates(AssetBundleSettings aSettings)
		{
			m_CurrentSettings = aSettings;
			return CheckForUpdates();
		}

		/// <summary>
		/// Checks for updates.
		/// </summary>
		/// <description>once this is done the "OnCheckForUpdatesDone" Event will be fired</description>
		public Coroutine CheckForUpdates()
		{
			if(null == m_CurrentSettings)
			{
				m_CurrentSettings = m_DefaultSettings.target as AssetBundleSettings;
			}
			return StartCoroutine(CheckForUpdates_Internal(false));
		}

		/// <summary>
		/// Update ALL assets available
		/// </summary>
		public Coroutine UpdateAllBundle()
		{
			if(_oldUpdateWayContent == null)
			{
				return null;
			}

			_oldUpdateWayContent.m_DownloadProgress = 0;
			return StartUpdateAllBundle_Internal(_oldUpdateWayContent);
		}

		/// <summary>
		/// Checks for updates, updating the entries in the RData library
		/// </summary>
		/// <param name="aSettings">Settings.</param>
		public Coroutine UpdateRData(RData aSettings)
		{
			return UpdateRData(aSettings.target as AssetBundleSettings);
		}

		/// <summary>
		/// Checks for updates, updating the entries in the RData library
		/// </summary>
		/// <param name="aSettings">Settings.</param>
		public Coroutine UpdateRData(AssetBundleSettings aSettings)
		{
			m_CurrentSettings = aSettings;
			return UpdateRData();
		}

		/// <summary>
		/// Checks for updates, updating the entries in the RData library
		/// </summary>
		public Coroutine UpdateRData()
		{
			return StartCoroutine(CheckForUpdates_Internal(true));
		}

		private IEnumerator CheckForUpdates_Internal(bool updateRDataEntry)
		{
			// Make sure we loaded our local data to be able to update when needed
			if(!_configLoaded)
			{
				LogAssetBundleError(AssetBundleError.ConfigurationLoading,
					                "",
					                "You have to call LoadConfig before any server access or your local configuration will be corrupted !");
				if(s_OnCheckForUpdatesDone != null)
				{
					s_OnCheckForUpdatesDone();
				}

				yield break;
			}

			// Is it realy necessary to get those config ?
			if(!m_ForceConfigDownload &&
			   m_LastBundleReadPath == m_CurrentSettings.m_AssetsBundleRoot)
			{
				if(s_OnCheckForUpdatesDone != null)
				{
					s_OnCheckForUpdatesDone();
				}

				yield break;
			}

			m_CurrentAsyncCompletedEventArgs = null;
			string configFile = m_CurrentSettings.m_AssetsBundleRoot + m_CurrentSettings.m_AssetsBundleName;
			m_Request = new InternalWebClient();

			// Download the assetBundle config file
			m_Request.DownloadDataCompleted += (object aSender, DownloadDataCompletedEventArgs aArgs) =>
			{
				m_CurrentAsyncCompletedEventArgs = aArgs;
			};
			m_Request.DownloadDataAsync(new Uri(configFile));

			while(m_CurrentAsyncCompletedEventArgs == null)
			{
				yield return null;
			}
			m_Request.Dispose();

			if(m_CurrentAsyncCompletedEventArgs.Error != null)
			{
				LogAssetBundleError(AssetBundleError.DownloadFailed, 
					                configFile,
					                m_CurrentAsyncCompletedEventArgs.Error.ToString());
				if(s_OnCheckForUpdatesDone != null)
				{
					s_OnCheckForUpdatesDone();
				}

				yield break;
			}

			byte[] newConfigData = (m_CurrentAsyncCompletedEventArgs as DownloadDataCompletedEventArgs) != null
				? ((DownloadDataCompletedEventArgs) m_CurrentAsyncCompletedEventArgs).Result
				: null;

			// Parse our binary data
			if(newConfigData == null)
			{
				LogAssetBundleError(AssetBundleError.DownloadFailed,
					                configFile,
					                "Invalid data or event received, expecting 'DownloadDataCompletedEventArgs' got a null Result");
			}
			else
			{
				AssetBundleData newConfig = AssetBundleData.FromBytes(newConfigData);
				if(newConfig != null)
				{
					m_LastBundleReadPath = m_CurrentSettings.m_AssetsBundleRoot;

					ReadNewConfig(newConfig, !updateRDataEntry);
				}
				else
				{
					LogAssetBundleError(AssetBundleError.ParsingBinaryFailed,
						                configFile,
						                "Error parsing binary file");
				}
			}

			if(s_OnCheckForUpdatesDone != null)
			{
				s_OnCheckForUpdatesDone();
			}
		}

		private Coroutine StartUpdateAllBundle_Internal(AssetbundleUpdateContent a_AssetbundleUpdate)
		{
			int hash = Time.realtimeSinceStartup.GetHashCode();
			Coroutine ret = this.StartCoroutineAdvanced(UpdateAllBundle_Internal(hash, a_AssetbundleUpdate));
			_pendingRoutines.Enqueue(new PendingRoutine(hash, ret));
			return ret;
		}

		private IEnumerator UpdateAllBundle_Internal(int a_Hash, AssetbundleUpdateContent a_AssetbundleUpdate)
		{
			while((_curentDownloadCoroutine != null) ||
			      (_pendingRoutines.Count == 0) ||
			      (_pendingRoutines.Peek().m_RoutineID != a_Hash))
			{
				yield return null;
			}

			PendingRoutine data = _pendingRoutines.Dequeue();
			_curentDownloadCoroutine = data.m_Routine;

			// Send event
			if(s_OnBundleUpdateBegin != null)
			{
				s_OnBundleUpdateBegin();
			}

			// Make sure we got enough space to download the bundles
			if(!CurrentDevice.HasStorageFreeSpace(a_AssetbundleUpdate.m_UpdateSize))
			{
				LogAssetBundleError(AssetBundleError.NotEnoughDiskSpace,
					                a_AssetbundleUpdate.m_BundleVersionToUpdate.ToString(),
					                "Unable to download an update because there is not enough available space on disk.");
				if(s_OnBundleUpdateEnd != null)
				{
					s_OnBundleUpdateEnd();
				}

				StopCoroutine(_curentDownloadCoroutine);
				_curentDownloadCoroutine = null;
				yield break;
			}

			// Download something... lol 
			bool stopTheUpdate = false;
			foreach(KeyValuePair<string, BundleInfos> pair in a_AssetbundleUpdate.m_BundlesInfoToUpdate)
			{
				// Skip the bundles we already have in this version, unless their linked streamed scene still has to be downloaded
				if(string.IsNullOrEmpty(pair.Value.m_MD5) ||
				   !ShouldWeUpdateThisBundle(pair.Key, pair.Value))
				{
					if(!pair.Value.m_LinkedToStreamedScene ||
					   (_bundlesInfo.ContainsKey(pair.Key + s_StreamedSceneTag) &&
					    _bundlesInfo[pair.Key + s_StreamedSceneTag].Valid))
					{
						continue;
					}
				}

				// Build our file system path here.
				string tempFileName = GetAssetBundleTempDiskPosition(pair.Value.m_Path);

				// Capture the progress at this point to be able to add it in our callback
				int downloadProgress = a_AssetbundleUpdate.m_DownloadProgress;

				// Already downloaded
				if(!Application.isWebPlayer &&
				   ObreVik.IO.File.Exists(tempFileName) &&
				   MD5Hash.CompareHashToFile(pair.Value.m_MD5, tempFileName))
				{
					continue;
				}

				// The versioned sources are two levels above the bundle root
				string sourceRoot = m_CurrentSettings.m_AssetsBundleRoot.Substring(0, m_CurrentSettings.m_AssetsBundleRoot.LastIndexOf("/"));
				sourceRoot = sourceRoot.Substring(0, sourceRoot.LastIndexOf("/"));
				string assetBundlePath = sourceRoot + "/V" + pair.Value.m_Version + "/" + pair.Value.m_Path;

				// Start the download itself!
				m_Request = CreateAndStartDownloadClient(assetBundlePath,
					                                     tempFileName,
					                                     (DownloadProgressChangedEventArgs aArgs) =>
					                                     {
						                                     // Update progress
						                                     a_AssetbundleUpdate.m_DownloadProgress = Mathf.CeilToInt(downloadProgress + aArgs.BytesReceived);
					                                     });

				while(m_CurrentAsyncCompletedEventArgs == null)
				{
					yield return null;
				}

				// Update with the whole size latter
				a_AssetbundleUpdate.m_DownloadProgress = downloadProgress + pair.Value.m_Size;

				if(m_CurrentAsyncCompletedEventArgs.Error != null)
				{
					LogAssetBundleError(AssetBundleError.DownloadFailed,
					                    assetBundlePath,
					                    m_CurrentAsyncCompletedEventArgs.Error.ToString());
					stopTheUpdate = true;
				}
				else if(!Application.isWebPlayer &&
				        !string.IsNullOrEmpty(pair.Value.m_MD5) &&
				        !MD5Hash.CompareHashToFile(pair.Value.m_MD5, tempFileName))
				{
					LogAssetBundleError(AssetBundleError.MD5NotMatching,
					                    assetBundlePath,
					                    "The downloaded file does not match the expected MD5.");
					stopTheUpdate = true;
				}

				m_Request.Dispose();

				// Check if we have a streamed scene linked
				if(pair.Value.m_LinkedToStreamedScene)
				{
					// Build our file system path here.
					tempFileName = GetAssetBundleTempDiskPosition(pair.Value.m_Path).Replace(".assetbundle", ".unity3d");
					assetBundlePath = m_CurrentSettings.m_AssetsBundleRoot + "../V" + pair.Value.m_Version + "/" + pair.Value.m_Path.Replace(".assetbundle", ".unity3d");

					if(!Application.isWebPlayer &&
					   ObreVik.IO.File.Exists(tempFileName) &&
					   MD5Hash.CompareHashToFile(pair.Value.m_SceneMD5, tempFileName))
					{
						continue;
					}

					// Capture progress
					downloadProgress = a_AssetbundleUpdate.m_DownloadProgress;

					m_Request = CreateAndStartDownloadClient(assetBundlePath,
						                                     tempFileName,
						                                     (DownloadProgressChangedEventArgs aArgs) =>
						                                     {
							                                     // Update progress
							                                     a_AssetbundleUpdate.m_DownloadProgress = Mathf.CeilToInt(downloadProgress + aArgs.BytesReceived);
						                                     });

					while(m_CurrentAsyncCompletedEventArgs == null)
					{
						yield return null;
					}

					// Update with the whole size latter
					a_AssetbundleUpdate.m_DownloadProgress = downloadProgress + pair.Value.m_StreamedSceneSize;

					if(m_CurrentAsyncCompletedEventArgs.Error != null)
					{
						LogAssetBundleError(AssetBundleError.DownloadFailed,
							                assetBundlePath,
							                m_CurrentAsyncCompletedEventArgs.Error.ToString());
						stopTheUpdate = true;
					}
					else if(!Application.isWebPlayer &&
					        !string.IsNullOrEmpty(pair.Value.m_SceneMD5) &&
					        !MD5Hash.CompareHashToFile(pair.Value.m_SceneMD5, tempFileName))
					{
						LogAssetBundleError(AssetBundleError.MD5NotMatching,
							                assetBundlePath,
							                "The downloaded file does not match the expected MD5.");
						stopTheUpdate = true;
					}

					m_Request.Dispose();
				}

				if(stopTheUpdate)
				{
					break;
				}
			}

			if(!stopTheUpdate)
			{
				// Everything went good, the update process is over let's update our infos
				FinalizeUpdate(a_AssetbundleUpdate);
			}

			if(s_OnBundleUpdateEnd != null)
			{
				s_OnBundleUpdateEnd();
			}

			StopCoroutine(_curentDownloadCoroutine);
			_curentDownloadCoroutine = null;
		}

		private InternalWebClient CreateAndStartDownloadClient(string aBundleUrl, string fullPath, Action<DownloadProgressChangedEventArgs> aProgressCallback)
		{
			// Make sure our directory can handle the file we're about to write
			string dir = Path.GetDirectoryName(fullPath);
			if(!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}

      s_Log.DebugFormat("Starting download of file: {0}", aBundleUrl);

      m_CurrentAsyncCompletedEventArgs = null;
      InternalWebClient request = new InternalWebClient();
      request.DownloadFileCompleted += delegate(object aSender, AsyncCompletedEventArgs aArgs)
      {
        m_CurrentAsyncCompletedEventArgs = aArgs;
      };
      request.DownloadProgressChanged += delegate(object aSender, DownloadProgressChangedEventArgs aArgs)
      {
        aProgressCallback(aArgs);
      };
      request.DownloadFileAsync(new Uri(aBundleUrl), fullPath);

			return request;
		}

		private void ReadNewConfig(AssetBundleData newConfig, bool addToUpdate)
		{
			// Is this version supported by our application ?
			if(newConfig.m_MinimumAppVersion <= m_CurrentSettings.mAppVersion)
			{
				// Create the information to update
				if(addToUpdate)
				{
					_oldUpdateWayContent = new AssetbundleUpdateContent
					{
						m_BundleVersionToUpdate = newConfig.m_BundleVersion,
						m_UpdateSize = 0,
						m_BundlesInfoToRemove = newConfig.m_RemovedBundles
					};
				}

				// Check our config, refresh our data and delete what's not necessary anymore
				for(int i = 0; i < newConfig.m_AssetBundleInfos.Count; ++i)
				{
					BundleInfos info = newConfig.m_AssetBundleInfos[ i ];
					string name      = info.GetKeyName();

					// Get the assetbundle we want to reg
					bool shouldWeGetIt = ShouldWeGetThisBundle(name);
					if(shouldWeGetIt && ShouldWeUpdateThisBundle(name, info))
					{
						if(addToUpdate)
						{
							AddBundleToUpdate(name, info);
						}
						else
						{
							UpdateBundleInfos(name, info);
						}
					}
				}

				if(!addToUpdate)
				{
					// Remove the file we're not using any more
					RemoveBundles(newConfig.m_RemovedBundles);

          // we need to save it right away because it might not called again, be cause for example the config is an array
          ProfileManager.InstanceQuick.SaveDataToFile(this.GetType().Name); 
				}
			}
			else
			{
				LogAssetBundleError(AssetBundleError.DeprecatedApplication,
					                m_CurrentSettings.m_AssetsBundleRoot + "/" + m_CurrentSettings.m_AssetsBundleName,
					                "Minimum app version is " + newConfig.m_MinimumAppVersion + " while current app is at version " + m_CurrentSettings.mAppVersion);
			}
		}

		/// <summary>
		/// Removes bundles from the available data
		/// </summary>
		/// <param name="aBundleKeys">A list of bundle key</param>
		public void RemoveBundles(List<string> aBundleKeys)
		{		
			List<RData> resourcesKeyToClean;
			foreach(string key in aBundleKeys)
			{
				string bundlePath = _bundlesInfo.ContainsKey(key) ? _bundlesInfo[key].m_Path : key;
				_bundlesInfo.Remove(key);
				if(_resourcesInfos.ContainsValue(key))
				{
					resourcesKeyToClean = new List<RData>();
					// Find the corresponding value in _resourcesInfos and remove them
					foreach(KeyValuePair<RData, string> tempKeyValue in _resourcesInfos)
					{
						if(tempKeyValue.Value.Equals(key))
						{
							resourcesKeyToClean.Add(tempKeyValue.Key);
						}
					}
					foreach(RData resource in resourcesKeyToClean)
					{
						_resourcesInfos.Remove(resource);				
					}
                   
					RemoveBundleFromDisk(bundlePath);
				}
			}
		}

		/// <summary>
		/// Removes bundles from the available data
		/// </summary>
		/// <param name="aBundleKeys">An enumerable list of bundle key to remove from the local storage</param>
		public void RemoveBundles(params string[] aBundleKeys)
		{
			RemoveBundles(new List<string>(aBundleKeys));
		}

		protected virtual void RemoveBundleFromDisk(string a_BundlePath)
		{
			m_FileWriter.Delete(GetAssetBundleDiskPosition(a_BundlePath));
			m_FileWriter.Delete(GetAssetBundleDiskPosition(a_BundlePath).Replace(".assetbundle", ".unity3d"));
		}

		private void UpdateBundleInfos(string aBundleKey, BundleInfos bundleInfo)
		{
			// Update the Resources Info that are belonging to this bundle key
			UpdateResourcesInfos(aBundleKey, bundleInfo);

			// Check if the bundle need a streamed scene
			if(bundleInfo.m_LinkedToStreamedScene)
			{
				BundleInfos streamedSceneBundleInfo = 
					new BundleInfos(bundleInfo.m_Path.Replace(".assetbundle", ".unity3d"),
						            bundleInfo.m_Version,
						            bundleInfo.m_StreamedSceneSize,
						            bundleInfo.m_SceneMD5,
						            false,
						            0,
						            string.Empty); // Name is never used for streamed bundle, it's registred as RData

				if(_bundlesInfo.ContainsKey(aBundleKey + s_StreamedSceneTag))
				{
					_bundlesInfo[aBundleKey + s_StreamedSceneTag] = streamedSceneBundleInfo;
				}
				else
				{
					_bundlesInfo.Add(aBundleKey + s_StreamedSceneTag, streamedSceneBundleInfo);
				}
			}

			// Update the bundle infos that are belonging to this bundle key
			if(_bundlesInfo.ContainsKey(aBundleKey))
			{
				if(_bundlesInfo[aBundleKey].m_Version < bundleInfo.m_Version)
				{
					bundleInfo.Valid = false;
				}
				_bundlesInfo[aBundleKey] = bundleInfo;
			}
			else
			{
				bundleInfo.Valid = false;
				_bundlesInfo.Add(aBundleKey, bundleInfo);
			}
		}

		private void UpdateResourcesInfos(string aBundleKey, BundleInfos bundleInfo)
		{
			// 1 - Find all the Resources Info that are belonging to this bundle key
			List<RData> oldRDataInBundle = new List<RData>();
			foreach(KeyValuePair<RData, string> pair in _resourcesInfos)
			{
				if(pair.Value.Equals(aBundleKey))
				{
					oldRDataInBundle.Add(pair.Key);
				}
			}
			// 2 - For all RData in new version, check if some RData are missing for the Bundle
			// 2.1 - If a RData is not in the Resource Info, we add it
			// 2.1.1 - If we find one, we remember it's not to be deleted (cf step4)
			List<string> missingTypes = null;
			foreach(BundleData data in bundleInfo.m_BundleData)
			{
				if(!_resourcesInfos.ContainsKey(data.m_RData))
				{
					_resourcesInfos.Add(data.m_RData, aBundleKey);
					if(!data.m_RData.TypeExists())
					{
						if(missingTypes == null)
						{
							missingTypes = new List<string>();
						}
						missingTypes.Add(data.m_RData.TypeName);
						continue;
					}
					RDataAddResult retVal = RDataDictionary.AddValue(data.m_RData.GUID, new RDataValue(data.m_RData));
					if(retVal == RDataAddResult.ErrorAdding)
					{
						LogAssetBundleError(AssetBundleError.AddingError,
							m_CurrentSettings.m_AssetsBundleRoot + "/" + m_CurrentSettings.m_AssetsBundleName,
							string.Format("An error occured while adding value {0} to the RDataDictionary.", data.m_RData.ToString()));
					}
				}
				// 2.2 - In both case, we remember it's not to be deleted (part of step4)
				else
				{
					_resourcesInfos[data.m_RData] = aBundleKey;
				}

				// 2.3 If a RData is in the Resource Info, we remember it and don't delete it (cf step 4)
				if(oldRDataInBundle.Contains(data.m_RData))
				{
					oldRDataInBundle.Remove(data.m_RData);
				}
			}

			// 2-bis Check if some missing types were reported ( missing dll for example) to warn so
			if(missingTypes != null)
			{
				s_Log.DebugFormat("Some types wasn't found but was ignored from AssetBundle loading:\n{0}", string.Join("\n", missingTypes.ToArray()));
			}

			// 4 - We clean all the RData info that are belonging to this bundle key, that hasn't been mentionned by the last version
			foreach(RData tempDataToDelete in oldRDataInBundle)
			{
				_resourcesInfos.Remove(tempDataToDelete);
			}
		}

		private void AddBundleToUpdate(string aBundleKey, BundleInfos bundleInfo)
		{
			_oldUpdateWayContent.m_BundlesInfoToUpdate.Add(aBundleKey, bundleInfo);
			_oldUpdateWayContent.m_UpdateSize += bundleInfo.m_Size + bundleInfo.m_StreamedSceneSize;
		}

		/// <summary>
		/// Gets the position of the asset bundle on the disk.
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="bundlePath">Bundle folder name</param>
		protected virtual string GetAssetBundleDiskPosition(string bundlePath)
		{
			return string.Format("{0}/{1}", m_DirectoryOutput, bundlePath.Replace("/", "_"));
		}

		/// <summary>
		/// Gets the position of the assetbundle on the disk, used to check if we already downloaded
		/// a given file
		/// </summary>
		/// <returns>The asset bundle temporary disk position.</returns>
		/// <param name="bundlePath">Bundle path.</param>
		protected virtual string GetAssetBundleTempDiskPosition(string bundlePath)
		{
			return string.Format("{0}/{1}", m_DirectoryTmpOutput, bundlePath.Replace("/", "_"));
		}

		/// <summary>
		/// Determines if we want to update the specified bundle, as if no regions are define it return true
		/// </summary>
		/// <returns><c>true</c> if we want; otherwise, <c>false</c>.</returns>
		/// <param name="aBundleKey">A bundle key.</param>
		private bool ShouldWeGetThisBundle(string aBundleKey)
		{
			if(m_CurrentSettings.m_IncludedAssetbundles.Count > 0)
			{
				for(int index = 0; index < m_CurrentSettings.m_IncludedAssetbundles.Count; ++index)
				{
					if(Regex.IsMatch(aBundleKey, m_CurrentSettings.m_IncludedAssetbundles[index]))
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				return true;
			}
		}

		private bool ShouldWeUpdateThisBundle(string aBundleKey, BundleInfos bundleInfo)
		{
			// If there is no local key, we can't have an offline mode for it
			if(!IsBundleAvailable(aBundleKey))
			{
				return true;
			}

			// Do a comparison on the version
			if(_bundlesInfo[aBundleKey].m_Version < bundleInfo.m_Version)
			{
				return true;
			}

			// If the version is the same and it's not webplayer (which a web player download on the fly if it's not the same version as the one cached)
			if(!Application.isWebPlayer && _bundlesInfo[aBundleKey].m_Version == bundleInfo.m_Version && !string.IsNullOrEmpty(bundleInfo.m_MD5) &&
			   _bundlesInfo[aBundleKey].m_MD5 != bundleInfo.m_MD5)
			{
				return true;
			}

			// If there is a streamed scene we need to check if the linked streamed scene version is not the latest one
			if(bundleInfo.m_LinkedToStreamedScene)
			{
				// Edit local var
				aBundleKey += s_StreamedSceneTag;
				
				if (!_bundlesInfo.ContainsKey(aBundleKey))
				{
					// If there is no local key, we can't have an offline mode for it, so we need to update or get it for the first time
					return true;
				}
				else
				{
					if(!Application.isWebPlayer)
					{
						return bundleInfo.m_SceneMD5 != _bundlesInfo[aBundleKey].m_MD5;
					}
				}
			}

			return false;
		}
		#endregion

		#region Update bundles

		/// <summary>
		/// Loads a given N bundles of data
		/// </summary>
		/// <returns>The bundle.</returns>
		/// <param name="aData">One or more RData to remmeber future actions.</param>
		public Coroutine LoadBundle(params RData[] aData)
		{
			return LoadBundle(new List<RData>(aData));
		}

		/// <summary>
		/// Loads a given bundles of data
		/// </summary>
		/// <returns>The bundle.</returns>
		/// <param name="aData">A_ Data.</param>
		public Coroutine LoadBundle(List<RData> aData)
		{
			if(_oldUpdateWayContent == null)
			{
				_oldUpdateWayContent = new AssetbundleUpdateContent();
			}

			foreach(RData data in aData)
			{
				if(_resourcesInfos.ContainsKey(data))
				{
					// We just want the bundle key name, not the streamed scene version
					string keyName = _resourcesInfos[data];
					if(keyName.EndsWith(s_StreamedSceneTag))
					{
						keyName = keyName.Remove(keyName.Length - s_StreamedSceneTag.Length);
					}

					BundleInfos bundle = _bundlesInfo[keyName];
					if(!bundle.Valid && !_oldUpdateWayContent.m_BundlesInfoToUpdate.ContainsKey(keyName))
					{
						AddBundleToUpdate(keyName, bundle);
					}
				}
			}

			// Use the legacy "old way" to make downloads until we can safely replace this
			return StartUpdateAllBundle_Internal(_oldUpdateWayContent);
		}

		/// <summary>
		/// Saves web page on disk.
		/// </summary>
		/// <description>used web class</description>
		/// <returns><c>true</c>, if w was saved on disk, <c>false</c> otherwise.</returns>
		/// <param name="download">Downloaded content</param>
		/// <param name="a_Url">A_ URL.</param>
		protected virtual bool SaveWWWOnDisk(byte[] download, string a_Url, string temporaryPath)
		{
			bool success = true;
			try
			{
				m_FileWriter.WriteOnDisk(temporaryPath, download);
			}
			catch(Exception e)
			{
				LogAssetBundleError(AssetBundleError.WritingAssetBundleFailed, a_Url, e.Message);
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Saves web page on disk.
		/// </summary>
		/// <description>used class UnityEngine.WWW</description>
		/// <returns><c>true</c>, if w ww was saved on disk, <c>false</c> otherwise.</returns>
		/// <param name="download">Downloaded content.</param>
		private bool SaveBundleOnDisk(WWW download, string a_TemporaryPath)
		{
			return Application.isWebPlayer ? true : SaveWWWOnDisk(download.bytes, download.url, a_TemporaryPath);
		}

		/// <summary>
		/// Called at the end of an update.
		/// </summary>
		private void FinalizeUpdate(AssetbundleUpdateContent a_UpdateContent)
		{
			foreach(KeyValuePair<string, BundleInfos> pair in a_UpdateContent.m_BundlesInfoToUpdate)
			{
				// Don't replace an assetBundle that is open now to avoid a crash, its download waits in the temp folder for the next update
				if(!_bundlesInfo.ContainsKey(pair.Key) || !_bundlesInfo[pair.Key].Valid ||
				   (!_openedBundles.ContainsKey(pair.Key) && ShouldWeUpdateThisBundle(pair.Key, pair.Value)))
				{
					// Update the BundleInfo and ResourceInfo
					UpdateResourcesInfos(pair.Key, pair.Value);

					if(!string.IsNullOrEmpty(pair.Value.m_MD5))
					{
						m_FileWriter.Move(GetAssetBundleTempDiskPosition(pair.Value.m_Path),
							              GetAssetBundleDiskPosition(pair.Value.m_Path));
					}

					if(pair.Value.m_LinkedToStreamedScene)
					{
						m_FileWriter.Move(GetAssetBundleTempDiskPosition(pair.Value.m_Path).Replace(".assetbundle", ".unity3d"),
							              GetAssetBundleDiskPosition(pair.Value.m_Path).Replace(".assetbundle", ".unity3d"));

						// Update the Bundle Infos
						BundleInfos streamedSceneBundleInfo =	new BundleInfos(pair.Value.m_Path.Replace(".assetbundle", ".unity3d"),
							                                                pair.Value.m_Version,
							                                                pair.Value.m_StreamedSceneSize,
							                                                pair.Value.m_SceneMD5,
							                                                false,
							                                                0,
							                                                string.Empty); // Name is never used for streamed bundle, it's registered as RData

						if(_bundlesInfo.ContainsKey(pair.Key + s_StreamedSceneTag))
						{
							_bundlesInfo[pair.Key + s_StreamedSceneTag] = streamedSceneBundleInfo;
						}
						else
						{
							_bundlesInfo.Add(pair.Key + s_StreamedSceneTag, streamedSceneBundleInfo);
						}
						_bundlesInfo[pair.Key + s_StreamedSceneTag].Valid = true;
					}

					// Update the Bundle Infos
					if(_bundlesInfo.ContainsKey(pair.Key))
					{
						_bundlesInfo[pair.Key] = pair.Value;
					}
					else
					{
						_bundlesInfo.Add(pair.Key, pair.Value);
					}
					_bundlesInfo[pair.Key].Valid = true;
				}
			}

			// Remove bundles left
			RemoveBundles(a_UpdateContent.m_BundlesInfoToRemove);

			m_BundleVersion = a_UpdateContent.m_BundleVersionToUpdate;

      ProfileManager.InstanceQuick.SaveDataToFile(GetType().Name);
		}

		private IEnumerator PreLoadAllBundle_Internal()
		{
			// Remove previsouly registered resources
			_resourcesInfos.Clear();

			// Parse bundles for data
			foreach(KeyValuePair<string, BundleInfos> pair in _bundlesInfo)
			{
				foreach(BundleData data in pair.Value.m_BundleData)
				{
					if(_resourcesInfos.ContainsKey(data.m_RData))
					{
						if(pair.Key != _resourcesInfos[data.m_RData])
						{
                s_Log.Error("A RData exist in two assetbundle : " + data.m_RData.ToString() +
														   "\nAsset 1 : " + _resourcesInfos[data.m_RData] +
														   "\nAsset 2 : " + pair.Key);
						}
					}
					else
					{
						_resourcesInfos.Add(data.m_RData, pair.Key);
					}
				}
			}

			if(s_OnBundleLoadEnd != null)
			{
				s_OnBundleLoadEnd();
			}

			yield break;
		}
		#endregion

		#region Bundle Opener
		/// <summary>
		/// Opens the bundle and put it in cache until a command to close it is used
		/// </summary>
		/// <returns>The bundle.</returns>
		/// <param name="aBundleKey">A bundle key.</param>
		public WWW OpenBundle(string aBundleKey)
		{
			int version; 
			if(_bundlesInfo.ContainsKey(aBundleKey))
			{
				version = _bundlesInfo[aBundleKey].m_Version;
			}
			else
			{
        s_Log.Error("This Bundle does not exist : " + aBundleKey);
				return null;
			}
			return OpenBundle(aBundleKey, version);
		}

		private WWW OpenBundle(string aBundleKey, int a_Version)
		{
			if(_openedBundles.ContainsKey(aBundleKey))
			{
				_openedBundles[aBundleKey].m_Request++;
				return _openedBundles[aBundleKey].m_Bundle;
			}
			else
			{
				if(_bundlesInfo[aBundleKey].Valid)
				{
					WWW tmp = Application.isWebPlayer	? WWW.LoadFromCacheOrDownload(m_CurrentSettings.m_AssetsBundleRoot + "../V" + a_Version + "/" + _bundlesInfo[aBundleKey].m_Path, a_Version)
					                                    : WWW.LoadFromCacheOrDownload("file:///" + GetAssetBundleDiskPosition(_bundlesInfo[aBundleKey].m_Path), a_Version);
					_openedBundles.Add(aBundleKey, new OpenedBundle(tmp));
					return _openedBundles[aBundleKey].m_Bundle;
				}
				else
				{
          s_Log.Error("The Bundle " + aBundleKey + " is not yet made available. Was it downloaded");
					return null;
				}

			}
		}

		/// <summary>
		/// Closes a given opened bundle
		/// </summary>
		/// <param name="aBundleKey">A_ bundle key.</param>
		public void CloseBundle(string aBundleKey)
		{
			if(_openedBundles.ContainsKey(aBundleKey))
			{
				OpenedBundle value = _openedBundles[aBundleKey];
				if(--value.m_Request <= 0)
				{
					_openedBundles[aBundleKey].m_Request = 0;
					if(!_openedBundlesTimer.ContainsKey(aBundleKey))
					{
						_openedBundles[aBundleKey].CloseBundle();
						_openedBundles.Remove(aBundleKey);
					}
				}
			}
		}

		private void TryCloseBundle(string aBundleKey)
		{
			if(_openedBundles[aBundleKey].m_Request <= 0)
			{
				_openedBundles[aBundleKey].CloseBundle();
				_openedBundles.Remove(aBundleKey);
			}
		}

		private WWW OpenBundleForTime(string aBundleKey, float aTimeToClose)
		{
			WWW tmp = OpenBundle(aBundleKey, _bundlesInfo[aBundleKey].m_Version);
			if(tmp != null)
			{
				if(_openedBundlesTimer.ContainsKey(aBundleKey))
				{
					if(aTimeToClose > _openedBundlesTimer[aBundleKey])
					{
						_openedBundlesTimer[aBundleKey] = aTimeToClose;
					}
				}
				else
				{
					_openedBundlesTimer.Add(aBundleKey, aTimeToClose);
					if(_openedBundlesTimer.Count == 1)
					{
						StartCoroutine(CloseBundleForTime());
					}
				}
			}
			return tmp;
		}

		private IEnumerator CloseBundleForTime()
		{
			float lastTime;

			// Parse our dictionnary while there is still element in it
			while(_openedBundlesTimer.Count > 0)
			{	
				lastTime = Time.realtimeSinceStartup;
				yield return new WaitForSeconds(0.5f);
				float elapsedTime = Time.realtimeSinceStartup - lastTime;

				// Iterate over a copy of the keys since we modify the dictionary
				foreach(string key in new List<string>(_openedBundlesTimer.Keys))
				{
					_openedBundlesTimer[key] -= elapsedTime;
					if(_openedBundlesTimer[key] <= 0)
					{
						_openedBundlesTimer.Remove(key);
						TryCloseBundle(key);
					}
				}
			}
		}
		#endregion

		#region Error Handler
		/// <summary>
		/// Redict every asset bundles error to the corresponding event
		/// </summary>
		/// <param name="aErrorType">A_ error type.</param>
		/// <param name="a_File">A_ file.</param>
		/// <param name="a_Message">A_ message.</param>
		internal void LogAssetBundleError(AssetBundleError aErrorType, string a_File, string a_Message)
		{
			if(s_OnAssetBundleError != null)
			{
				s_OnAssetBundleError(aErrorType, a_File, a_Message);
			}
			else
			{
				s_Log.Error("An Asset bundle failed with error [" + aErrorType + "](" + a_File + ") and message [" + a_Message + "], but nobody is listening for OnAssetBundleError.");
			}
		}
		#endregion

		#region Loading levels
		/// <summary>
		/// Loads a level.
		/// </summary>
		/// <returns>The level.</returns>
		[Obsolete("This method has been moved to an internal class and should not be used anymore.")]
		public IEnumerator LoadLevel(RData a_Data)
		{
			return m_Loader.LoadLevel(a_Data);
		}

		/// <summary>
		/// Loads a streamed scene
		/// </summary>
		/// <returns>The streamed level.</returns>
		/// <param name="a_StreamedName">Level name.</param>
		private IEnumerator LoadStreamedLevel(RData a_StreamedName)
		{
			WWW bundle = OpenBundle(_resourcesInfos[a_StreamedName] + s_StreamedSceneTag, _bundlesInfo[_resourcesInfos[a_StreamedName]].m_Version);
			yield return bundle;
			if(bundle == null || !string.IsNullOrEmpty(bundle.error) || !bundle.isDone)
			{
				s_Log.Error("LoadStreamedLevel : Unable to load the corresponding streamed scene : " + (bundle == null ? null : bundle.error));
				CloseBundle(_resourcesInfos[a_StreamedName] + s_StreamedSceneTag);
				yield break;
			}
			AssetBundle assetBundle = bundle.assetBundle;
			yield return Application.LoadLevelAsync(a_StreamedName.name);
			CloseBundle(_resourcesInfos[a_StreamedName] + s_StreamedSceneTag);
		}
		#endregion

		#region Others functions
		/// <summary>
		/// Deprecated.
		/// </summary>
		/// <description>Now not useful since we gave back the inheritance to ObjMonoBehaviourExt, but it might still be used</description>
		/// <returns>The instance.</returns>
		[Obsolete("This method has been moved to an internal class. Use ResourcesLoader.Instance instead")]
		public MonoBehaviour GetInstance()
		{
			return m_Loader;
		}

		/// <summary>
		/// Returns if the given data is available to be used or not
		/// </summary>
		/// <returns><c>true</c>, if available was ised, <c>false</c> otherwise.</returns>
		/// <param name="data">Data.</param>
		[Obsolete("This method has been moved to an internal class. Use RData.IsAvailable instead")]
		public bool IsAvailable(RData data, out string aErrorMessage)
		{
			return m_Loader.IsAvailable(data, out aErrorMessage);
		}

		/// <summary>
		/// Determines if the specified bundle(s) is valid and available for offline use
		/// </summary>
		/// <returns><c>true</c> if the specified bundle is available; otherwise, <c>false</c>.</returns>
		/// <param name="aBundle">The bundle key.</param>
		public bool IsBundleAvailable(params string[] aBundles)
		{
			return IsBundleAvailable(new List<string>(aBundles));
		}

		/// <summary>
		/// Determines if all the given list of bundles are available for offline use
		/// </summary>
		/// <returns><c>true</c>, if all the bundles are available, <c>false</c> otherwise.</returns>
		/// <param name="aBundle">The list of bundles we check the availability for.</param>
		public bool IsBundleAvailable(List<string> aBundles)
		{
			// Loop and make sure we have all our local files cached
			foreach(string bundleName in aBundles)
			{
				// If the bundle isn't in our reference list, we skip her. 
				// Use Check For updates to make it valid & in the right location, if that needs to be
				if(!_bundlesInfo.ContainsKey(bundleName))
				{
					return false;
				}

				if(!_bundlesInfo[bundleName].Valid)
				{
					return false;
				}
			}

			return true;
		}
		#endregion

		#region File Integrity
		/// <summary>
		/// Checks the file integrity of all downloaded assetbundle & get back the list of corrupted ones
		/// </summary>
		public Coroutine<List<BundleInfos>> CheckFileIntegrity()
		{
			List<BundleInfos> resultList = new List<BundleInfos>(); 
			return this.StartCoroutine<List<BundleInfos>>(CheckFileIntegrity_Internal(resultList));
		}
		#endregion

		#region Deferred download of bundles
		private IEnumerator CheckFileIntegrity_Internal(ICollection<BundleInfos> aList)
		{
			using(WWW config = new WWW(m_CurrentSettings.m_AssetsBundleRoot + m_CurrentSettings.m_AssetsBundleName))
			{
				yield return config;
				AssetBundleData newConfig = string.IsNullOrEmpty(config.error) && config.bytes != null ? AssetBundleData.FromBytes(config.bytes) : null;
				if(newConfig != null)
				{
					foreach(BundleInfos info in newConfig.m_AssetBundleInfos)
					{
						string name = info.GetKeyName();

						// Get the assetbundle we want to reg
						bool shouldWeGetIt = ShouldWeGetThisBundle(name);
						if(shouldWeGetIt)
						{
							if(!Application.isWebPlayer && _bundlesInfo.ContainsKey(name) && _bundlesInfo[name].m_Version == info.m_Version && !string.IsNullOrEmpty(info.m_MD5))
							{
								string path = m_DirectoryOutput + "/" + info.m_Path.Replace("/", "_");
								// If there is a problem, there might be a file system error, let's download it again
								if(!MD5Hash.CompareHashToFile(info.m_MD5, path))
								{
									aList.Add(info);
								}
							}
							// If it's a streamed scene check if it got the right version
							if(info.m_LinkedToStreamedScene && !Application.isWebPlayer)
							{
								string path = m_DirectoryOutput + "/" + info.m_Path.Replace("/", "_").Replace(".assetbundle", ".unity3d");
								// If there is a problem, there might be a file system error, let's download it again
								if(!MD5Hash.CompareHashToFile(info.m_SceneMD5, path))
								{
									aList.Add(info);
								}
							}
						}
					}
				}
				else
				{
					LogAssetBundleError(AssetBundleError.CheckIntegrityFailed,
					                    config.url,
					                    config.error);

				}
			}

			yield return aList;
		}

		/// <summary>
		/// Downloads the list of bundle and notify the download progression via the BundleDownloadProgress
		/// </summary>
		/// <param name="aBundleList">The list of bundle to download in BundleInfos format here</param>
		/// <param name="aProgression">The class that will get back the download progression</param>
		public Coroutine DownloadBundles(List<BundleInfos> aBundleList, BundleDownloadProgress aProgression)
		{
			aProgression.Init(aBundleList);
			return StartCoroutine(DownloadBundles_Internal(aBundleList, aProgression));
		}

		/// <summary>
		/// Downloads the bundles.
		/// </summary>
		/// <returns>The bundles.</returns>
		/// <param name="aBundleList">The list of bundle to download in BundleInfos format here</param>
		public Coroutine DownloadBundles(List<BundleInfos> aBundleList)
		{
			return StartCoroutine(DownloadBundles_Internal(aBundleList, new BundleDownloadProgress()));
		}

		private IEnumerator DownloadBundles_Internal(List<BundleInfos> aBundleList, BundleDownloadProgress aProgression)
		{
			if(aBundleList == null ||
			  aBundleList.Count == 0)
			{
				yield break;
			}

			bool stopTheUpdate = false;
			foreach(var bundleInfo in aBundleList)
			{
				string key = bundleInfo.GetKeyName();

				// Build our file system path here.
				string tempFileName = GetAssetBundleTempDiskPosition(bundleInfo.m_Path);
				WWW download = null;

				// Check if it's already in cache
				if(!Application.isWebPlayer &&
				   ObreVik.IO.File.Exists(tempFileName) &&
				   MD5Hash.CompareHashToFile(bundleInfo.m_MD5, tempFileName))
				{
					download = new WWW("file:///" + tempFileName);
				}

				if(download == null && !string.IsNullOrEmpty(bundleInfo.m_MD5))
				{
					// The versioned sources are two levels above the bundle root
					string sourceRoot = m_CurrentSettings.m_AssetsBundleRoot.Substring(0, m_CurrentSettings.m_AssetsBundleRoot.LastIndexOf("/"));
					sourceRoot = sourceRoot.Substring(0, sourceRoot.LastIndexOf("/"));
					string source = sourceRoot + "/V" + bundleInfo.m_Version + "/" + bundleInfo.m_Path;
					if(Application.isWebPlayer)
					{
						download = WWW.LoadFromCacheOrDownload(source, bundleInfo.m_Version);
					}
					else
					{
						download = new WWW(source);
					}
				}

				int startProgress = aProgression.CurrentProgress;
				if(download != null)
				{
					while(download.isDone == false && string.IsNullOrEmpty(download.error))
					{
						aProgression.SetProgression(Mathf.CeilToInt(startProgress + download.progress * bundleInfo.m_Size));
						yield return null;
					}

					aProgression.SetProgression(Mathf.CeilToInt(startProgress + bundleInfo.m_Size));

					if(!string.IsNullOrEmpty(download.error) || !download.isDone)
					{
						LogAssetBundleError(AssetBundleError.DownloadFailed, download.url, download.error);
						stopTheUpdate = true;
					}
					else
					{
						try
						{
							AssetBundle bundle = download.assetBundle;
						}
						catch(Exception)
						{
							LogAssetBundleError(AssetBundleError.DownloadFailed, download.url, download.error);
							stopTheUpdate = true;
						}

						if(!stopTheUpdate &&
						   !Application.isWebPlayer &&
						   !string.IsNullOrEmpty(bundleInfo.m_MD5) &&
						   MD5Hash.GetHash(download.bytes) != bundleInfo.m_MD5)
						{
							LogAssetBundleError(AssetBundleError.MD5NotMatching, download.url, "The downloaded file does not match the expected MD5.");
							stopTheUpdate = true;
						}
					}

					if(!stopTheUpdate)
					{
						// Write it on disk
						if(!SaveBundleOnDisk(download, tempFileName))
						{
							s_Log.Warn("Failed : " + key);
							stopTheUpdate = true;
						}
						else
						{
							// Free up the space taken by the bundle in memory and in the browser cache
							download.assetBundle.Unload(false);
						}
					}
					download.Dispose();
				}

				// Check if we have a streamed scene linked
				if(bundleInfo.m_LinkedToStreamedScene)
				{
					// Build our file system path here.
					tempFileName = GetAssetBundleTempDiskPosition(bundleInfo.m_Path).Replace(".assetbundle", ".unity3d");
					download = null;

					// Check if it's already in cache
					if(!Application.isWebPlayer && ObreVik.IO.File.Exists(tempFileName))
					{
						using(Stream stream = ObreVik.IO.File.OpenRead(tempFileName))
						using(BinaryReader reader = new BinaryReader(stream))
						{
							string hash = MD5Hash.GetHash(reader.ReadBytes((int)stream.Length));
							if(hash == bundleInfo.m_SceneMD5)
							{
								download = new WWW("file:///" + tempFileName);
							}
						}
					}

					if(download == null)
					{
						string source = m_CurrentSettings.m_AssetsBundleRoot + "../V" + bundleInfo.m_Version + "/" + bundleInfo.m_Path.Replace(".assetbundle", ".unity3d");
						if(Application.isWebPlayer)
						{
							download = WWW.LoadFromCacheOrDownload(source, bundleInfo.m_Version);
						}
						else
						{
							download = new WWW(source);
						}
					}

					// Capture progress
					startProgress = aProgression.CurrentProgress;

					while(!download.isDone)
					{
						aProgression.SetProgression(Mathf.CeilToInt(startProgress + download.progress * bundleInfo.m_StreamedSceneSize));
						yield return null;
					}

					aProgression.SetProgression(Mathf.CeilToInt(startProgress + bundleInfo.m_StreamedSceneSize));

					if(!string.IsNullOrEmpty(download.error) || !download.isDone)
					{
						LogAssetBundleError(AssetBundleError.DownloadFailed, download.url, download.error);
						stopTheUpdate = true;
					}
					else if(!Application.isWebPlayer &&
					        !string.IsNullOrEmpty(bundleInfo.m_SceneMD5) &&
					        MD5Hash.GetHash(download.bytes) != bundleInfo.m_SceneMD5)
					{
						LogAssetBundleError(AssetBundleError.MD5NotMatching, download.url, "The downloaded file does not match the expected MD5.");
						stopTheUpdate = true;
					}
					else if(!Application.isWebPlayer && !SaveWWWOnDisk(download.bytes, download.url, tempFileName))
					{
						s_Log.Warn("Failed : " + tempFileName);
						stopTheUpdate = true;
					}
					download.Dispose();
				}

				if(stopTheUpdate)
				{
					break;
				}
			}
			
			if(!stopTheUpdate)
			{
				// Everything went good, the update process is over let's update our infos
				FinalizeUpdate(aBundleList);
			}
		}

		/// <summary>
		/// Calls at the end of the download process in order to update all the informations
		/// </summary>
		/// <param name="aBundleList">The list of downloaded bundle with there information</param>
		private void FinalizeUpdate(List<BundleInfos> aBundleList)
		{
			foreach(BundleInfos bundleInfo in aBundleList)
			{
				string keyName = bundleInfo.GetKeyName();

				// Update the BundleInfo and ResourceInfo
				UpdateResourcesInfos(keyName, bundleInfo);

				if(!string.IsNullOrEmpty(bundleInfo.m_MD5))
				{
					m_FileWriter.Move(GetAssetBundleTempDiskPosition(bundleInfo.m_Path),
						              GetAssetBundleDiskPosition(bundleInfo.m_Path));
				}

				if(bundleInfo.m_LinkedToStreamedScene)
				{
					m_FileWriter.Move(GetAssetBundleTempDiskPosition(bundleInfo.m_Path).Replace(".assetbundle", ".unity3d"),
						              GetAssetBundleDiskPosition(bundleInfo.m_Path).Replace(".assetbundle", ".unity3d"));

					// Update the Bundle Infos
					BundleInfos streamedSceneBundleInfo =	new BundleInfos(bundleInfo.m_Path.Replace(".assetbundle", ".unity3d"),
						                                                bundleInfo.m_Version,
						                                                bundleInfo.m_StreamedSceneSize,
						                                                bundleInfo.m_SceneMD5,
						                                                false,
						                                                0,
						                                                string.Empty); // Name is never used for streamed bundle, it's registered as RData

					if(_bundlesInfo.ContainsKey(keyName + s_StreamedSceneTag))
					{
						_bundlesInfo[keyName + s_StreamedSceneTag] = streamedSceneBundleInfo;
					}
					else
					{
						_bundlesInfo.Add(keyName + s_StreamedSceneTag, streamedSceneBundleInfo);
					}
					_bundlesInfo[keyName + s_StreamedSceneTag].Valid = true;
				}

				// Update the Bundle Infos
				if(_bundlesInfo.ContainsKey(keyName))
				{
					_bundlesInfo[keyName] = bundleInfo;
				}
				else
				{
					_bundlesInfo.Add(keyName, bundleInfo);
				}
				_bundlesInfo[keyName].Valid = true;
			}

      ProfileManager.InstanceQuick.SaveDataToFile(GetType().Name); 
		}
		#endregion

		private bool _configLoaded = false;

  }
}
