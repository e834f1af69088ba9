/*
 * Keeps the list of player profiles and the current user, and persists them as one manager record
 * in the global base file through the shared advanced save method. Awake publishes the component
 * as Instance and records the persistent paths. It then picks PlayerPrefs storage or file storage
 * by platform, registers Load, Save and Reset, and loads the file, calling ResetDataFile on any
 * result other than Success. Save and Load must write and read their fields in the same order,
 * guarded by a version stamp. SelectProfile and DestroyProfile change the list and rewrite the
 * global file straight away, while GetProfiles also merges in folder names found under the user
 * data directory.
 */
using System.Collections.Generic;
using System.IO;
using OptimizedSerialization;
using BelmeZa;
using ObreVik;
using UPaths = UnityEngine.Application;

namespace BelmeZa
{
/// <summary>
/// ProfieManager
/// </summary>
/// 
/// Une sauvegarde de donnée correspond à une écriture dans un stream et une lecture.
/// La sauvegarde se fait individuelle par un manager à un nom de fichier donné.
/// 
/// Quand un fichier est chargé, il est mis en dictionnaire. Chaque clé est associée à un manager et
/// une donnée en byte[].

[AllalorManager]
public class ProfileManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Appended to the backup copy name that ReadWriteData.SaveFileCheck builds; it reads the value
	/// through Instance.
	/// </summary>
	public string	m_ExtensionFile     = @".svg";
	/// <summary>
	/// Name of the global file, under the "/" folder, that holds this manager's record.
	/// </summary>
	public string	m_NameFileGlobalBase= @"BaseGlobalFile";
	/// <summary>
	/// Written first by Save; Load treats a stamp of 1 or more as including the profile list.
	/// </summary>
	public int		m_SaveVersion       = 1;

	/// <summary>
	/// Stands for the current user's folder name in user data paths.
	/// </summary>
	public const string	REPERTORY_USER			= @"@CurUser";
	/// <summary>
	/// Inserted between the base name and the extension to name the backup copy made before each
	/// file write.
	/// </summary>
	public const string	EXTENSION_COPY_SAVE		= @"CopySave";

	private const string STRING_GUEST          = @"Guest";

	/// <summary>
	/// Created lazily on first access and held in static fields, so they outlive any single
	/// component.
	/// </summary>
	private static SaveMethodQuick s_SaveMethodQuick;
	private static SaveMethodAdvanced s_SaveMethodAdvanced;
	private static InternalLogWrapper s_Logger;

	public static ProfileManager Instance { get; private set; }

	public static SaveMethodQuick InstanceQuick
	{
	    get { return s_SaveMethodQuick ?? (s_SaveMethodQuick = new SaveMethodQuick()); }
	}

	public static SaveMethodAdvanced InstanceAdvanced
	{
	    get { return s_SaveMethodAdvanced ?? (s_SaveMethodAdvanced = new SaveMethodAdvanced()); }
	}

	private static InternalLogWrapper Logger
	{
	    get { return s_Logger ?? (s_Logger = Debug.GetInternalLogger(Debug.GenerateLoggerName(typeof(ProfileManager)))); }
	}
	
	/// <summary>
	/// Saved and loaded with the profile data; apart from that, only Reset and the setter change
	/// it.
	/// </summary>
	private bool    m_FirstLoadComplete;

	private List<string> m_Profiles = new List<string>();
	/// <summary>
	/// Reset restores this value; DestroyProfile sets it to an empty string when the current
	/// profile is removed.
	/// </summary>
	private string m_CurrentUser = STRING_GUEST;
	private string m_Persistent = string.Empty;
    private string m_PersistentUser = string.Empty;

	public bool FirstLoadComplete
	{
		get{ return m_FirstLoadComplete; }
		set{ m_FirstLoadComplete = value; }
	}

	/// <summary>
	/// Each read rescans the user folder first, so the list may grow between calls; callers get the
	/// live field, not a copy.
	/// </summary>
	public List<string> GetProfiles
	{
		get{ LoadProfileList(); return m_Profiles; }
	}

	// --------------------------------------------
	protected void Awake()
	{
        // A second instance only logs an error and then replaces the first one as Instance.
        if (Instance != null)
        {
            Logger.ErrorFormat("{0} - Duplicate found initializing instance '{1}': an instance already exists, we expect that this manager work as a singleton.\nWill overwrite '{2}' by this new one", typeof(ProfileManager).Name, GetType().Name, Instance.GetType().Name);
        }

	    Instance = this;

		m_Persistent      = UPaths.persistentDataPath;
        m_PersistentUser  = UPaths.persistentDataPath + @"/User/";

		// Web player builds store records in PlayerPrefs; other platforms write encrypted files.
		if(UPaths.isWebPlayer)
		{
            SetReadWriteMethods(new ReadWriteDataWebPlayer());
        }
		else
		{
            SetReadWriteMethods(new ReadWriteData());
        }


        // Must run after the storage implementation is set, since registration and the first load
        // go through it.
        InitializeSelf();
	}

    // --------------------------------------------
	private void InitializeSelf()
	{
        SaveMethodGlobal.RegistrationInfo lGlobalReg = new SaveMethodGlobal.RegistrationInfo(
            @"/", 
            m_NameFileGlobalBase, 
            typeof(ProfileManager).Name,
            Load, 
            Save, 
            Reset, 
            0,
            false,
            false);

		InstanceAdvanced.Register(lGlobalReg);

        // ResetDataFile runs on any result other than Success, including a missing file or data
        // that cannot be decrypted.
        if (InstanceAdvanced.LoadDataFromFile(@"/", m_NameFileGlobalBase, false) != BelmeZa.ELoadResult.Success)
        {
            InstanceAdvanced.ResetDataFile(@"/", m_NameFileGlobalBase, false);
        }
	}

    // --------------------------------------------
    public void LoadDataManager()
    {
        InstanceAdvanced.LoadDataFromFile(@"/", m_NameFileGlobalBase, false);
    }

    // --------------------------------------------
    public void SaveDataManager()
    {
        InstanceAdvanced.SaveDataToFile(@"/", m_NameFileGlobalBase, false);
    }

    // --------------------------------------------
	protected void OnDestroy()
	{
		InstanceAdvanced.Unregister(@"/", m_NameFileGlobalBase, typeof(ProfileManager).Name, false);
	}

    // --------------------------------------------
	protected void OnApplicationFocus(bool aFocus)
	{
	}

    // --------------------------------------------
	protected void OnApplicationQuit()
	{
	}

	public string Persistent
	{
	    get { return m_Persistent; }
	}

	public string PersistentUser
	{
	    get { return m_PersistentUser; }
	}

	public string CurrentUser
	{
	    get { return m_CurrentUser; }
	}

	public void SetReadWriteMethods(ISaveLoadMethods aReadWriteInstance)
	{
	    // A static field, so the choice applies process-wide and not just to this component.
	    SaveMethodGlobal.ReadWriteInstance = aReadWriteInstance;
	}

	// --------------------------------------------
	// 	Version 1:	-add Profile
	// 				
	public void Load( BinaryReader aBinread, int aVersion )
	{
		// This stamp belongs to the manager and is written by Save from m_SaveVersion; it is
		// separate from the aVersion that the storage layer passes in.
		int nVersionSave;
		OptzSerializer<int>.Read(aBinread, out nVersionSave);
		
		if(nVersionSave >= 0)
		{
			OptzSerializer<bool>.Read(aBinread, out m_FirstLoadComplete);
			OptzSerializer<string>.Read(aBinread, out m_CurrentUser);
		}
		// Data stamped 0 carries no profile list, so m_Profiles keeps its current content.
		if (nVersionSave >= 1)
		{
			OptzSerializer<List<string>, string>.Read(aBinread, out m_Profiles);
		}
	}
	
	// --------------------------------------------	
	// 	Version 1:	-add Profile
    //              - Save the current version
	//				
	public void Save( BinaryWriter aBinwrite )
	{
		// The order must match Load: version, first-load flag, current user, profile list.
		OptzSerializer<int>.Write(aBinwrite, m_SaveVersion);
		OptzSerializer<bool>.Write(aBinwrite, m_FirstLoadComplete);
		OptzSerializer<string>.Write(aBinwrite, m_CurrentUser);
		OptzSerializer<List<string>, string>.Write(aBinwrite, m_Profiles);
	}

	// --------------------------------------------
	public void Reset()
	{
		m_FirstLoadComplete = false;
		m_CurrentUser = STRING_GUEST;
		m_Profiles.Clear();
	}

	public void SelectProfile(string aProfileName)
	{
		LoadProfileList();

		// Find returns null when no entry matches, which leads to the create branch.
		var lProfile = m_Profiles.Find(delegate(string aUser)
			{
				return (aUser == aProfileName);
			});

		if (lProfile == null)
		{
			m_Profiles.Add(aProfileName);
			m_CurrentUser = aProfileName;
			// create new profile
		}
		else
		{
			m_CurrentUser = aProfileName;
		}

		// Each selection rewrites the whole global file at once.
		InstanceAdvanced.SaveDataToFile(@"/", m_NameFileGlobalBase, false);
	}

	// --------------------------------------------
	public bool DestroyProfile(string aProfileName)
	{
		// When the name is not in the list, nothing on disk is touched and false is returned.
		if (m_Profiles.Remove(aProfileName))
		{
			if (m_CurrentUser == aProfileName)
			{
				m_CurrentUser = string.Empty;
			}

		    var dir = m_PersistentUser + aProfileName;
			if (ObreVik.IO.Directory.Exists(dir))
			{
				// Deletes the profile's folder under the user data path recursively, for example
				// ".../User/Player1".
				ObreVik.IO.Directory.Delete(dir, true);
			}

			InstanceAdvanced.SaveDataToFile(@"/", m_NameFileGlobalBase, false);

			return true;
		}

		return false;
	}

	// --------------------------------------------
	public void ResetProfiles()
	{
		if (m_Profiles == null)
		{
			m_Profiles = new List<string>();
		}
		else
		{
			m_Profiles.Clear();
		}
	}

	// --------------------------------------------
	private void LoadProfileList()
	{
		// DO NOT DO THAT BECAUSE OF SECURITY REASONS
		// We never want to have local openfilepath in webplayer even if it's a dev build.
		if (UPaths.isWebPlayer) return;

		if (ObreVik.IO.Directory.Exists(m_PersistentUser))
		{
			string[] pArrayPath = ObreVik.IO.Directory.GetDirectories(m_PersistentUser);

			foreach (var pPath in pArrayPath)
			{
				// GetFileName on a folder path yields its last segment, so ".../User/Player1"
				// gives "Player1"; names already in the list are skipped.
				var nPath = System.IO.Path.GetFileName(pPath);

				if (!m_Profiles.Contains(nPath))
				{
					m_Profiles.Add(nPath);
				}
			}
		}
	}
}
}
