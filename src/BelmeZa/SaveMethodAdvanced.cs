/*
 * Keeps save registrations under a caller-chosen virtual folder and file name, and appends "_Ad"
 * to the name so its files differ from SaveMethodQuick's "_Qu" files. Most operations rebuild the
 * key as folder + name + suffix and check that key in the user or global dictionary. They then
 * resolve a real path for the current user or the shared persistent area and hand the registration
 * list to the base class, which forwards it to the static ReadWriteInstance backend. Register must
 * run first for a folder and name; otherwise the other calls return NoRegistrationForFile or do
 * nothing.
 */
namespace BelmeZa
{
    public class SaveMethodAdvanced : SaveMethodGlobal
    {
        /// <summary>
        /// Appended to every file name this class handles, so the key, the on-disk name and the
        /// stored m_File all carry it.
        /// </summary>
        const string SUFFIX_ADVANCED = "_Ad";

        public void Register(RegistrationInfo aInfoRegistration)
        {
            // Changes the caller's object in place, so registering the same instance twice gives
            // "Level_Ad_Ad". Example: m_Path "Scene/" and m_File "Level" give the key
            // "Scene/Level_Ad", and m_UserFolder chooses the dictionary.
            aInfoRegistration.m_File += SUFFIX_ADVANCED;

            RegisterDic(aInfoRegistration.m_UserFolder ? m_DicDatasUser : m_DicDatasGlobal, aInfoRegistration);
        }

        public void Unregister(string aPath, string aNameFile, string aManagerId, bool aUserOnly)
        {
            // aPath and aNameFile must be the unsuffixed values used at registration, and
            // aUserOnly must pick the same dictionary. Only the entry with aManagerId is removed.
            string lNameFile = aNameFile + SUFFIX_ADVANCED;
            UnregisterDic(aUserOnly ? m_DicDatasUser : m_DicDatasGlobal, aPath + lNameFile, aManagerId);
        }

        /// <summary>
        /// Register already added the suffix to m_File, so the key is m_Path + m_File as registered.
        /// </summary>
        public void Unregister(RegistrationInfo aInfoRegistration)
        {
            // m_UserFolder must still hold its registration value so the same dictionary is
            // searched.
            UnregisterDic(aInfoRegistration.m_UserFolder ? m_DicDatasUser : m_DicDatasGlobal, aInfoRegistration.m_Path + aInfoRegistration.m_File, aInfoRegistration.m_ManagerId);
        }

        public ELoadResult LoadDataFromFile(string aPath, string aNameFile, bool aUserFile)
        {
            string lNameFile = aNameFile + SUFFIX_ADVANCED;
            string lKey = aPath + lNameFile;

            // The registration check runs before the current-user check, so an unregistered user
            // file returns NoRegistrationForFile even when no user is selected.
            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return ELoadResult.NoRegistrationForFile;
            }

            // Global files ignore the profile. User files need a non-empty CurrentUser because
            // GetUserPath puts it into the path.
            if (!aUserFile)
            {
                string path = GetGlobalPath(aPath, lNameFile);
                // Example: aPath "Scene/" and aNameFile "Level" resolve to Persistent +
                // "/Scene/Level_Ad" + m_ExtensionFile, and the key's whole registration list goes
                // to the backend.
                return LoadDataFromFile(path, m_DicDatasGlobal[lKey]);
            }
            else if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
            {
                string path = GetUserPath(aPath, lNameFile);
                return LoadDataFromFile(path, m_DicDatasUser[lKey]);
            }

            // Reached only for a user file when no current user is selected.
            MLog.Warn("ProfileManager: ProfileManager.Instance.CurrentUser == null");

            return ELoadResult.CurrentUserNotSelected;
        }

        public ELoadResult LoadPartialFromFile(string aPath, string aNameFile, string aManagerId, bool aUserFile)
        {
            string lNameFile = aNameFile + SUFFIX_ADVANCED;
            string lKey = aPath + lNameFile;

            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return ELoadResult.NoRegistrationForFile;
            }

            if (!aUserFile)
            {
                string path = GetGlobalPath(aPath, lNameFile);
                // Same routing as LoadDataFromFile, but aManagerId is forwarded along with the
                // full list for the file.
                return LoadDataPartialFromFile(path, aManagerId, m_DicDatasGlobal[lKey]);
            }

            if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
            {
                string path = GetUserPath(aPath, lNameFile);
                return LoadDataPartialFromFile(path, aManagerId, m_DicDatasUser[lKey]);
            }

            MLog.Warn("ProfileManager: ProfileManager.Instance.CurrentUser == null");
            return ELoadResult.CurrentUserNotSelected;
        }

        /// <summary>
        /// Save all data managers registered (callback) in a file.
        /// </summary>
        /// <param name="aPath">
        /// Select virtual path like Scene/ or Server/UserData
        /// </param>
        /// <param name="aUserFile">
        /// True to save in user folder.
        /// </param>
        public ESaveResult SaveDataToFile(string aPath, string aNameFile, bool aUserFile)
        {
            string lNameFile = aNameFile + SUFFIX_ADVANCED;
            string lKey = aPath + lNameFile;

            // A missing registration is reported before any backend or user check.
            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return ESaveResult.NoRegistrationForFile;
            }

            if (!aUserFile)
            {
                string path = GetGlobalPath(aPath, lNameFile);
                // The global branch returns before the profile is consulted, so global saves work
                // with no user selected.
                return SaveDataToFile(path, m_DicDatasGlobal[lKey]);
            }

            if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
            {
                string path = GetUserPath(aPath, lNameFile);
                return SaveDataToFile(path, m_DicDatasUser[lKey]);
            }

            MLog.Warn("ProfileManager: ProfileManager.Instance.CurrentUser == null");
            return ESaveResult.CurrentUserNotSelected;
        }

        public ESaveResult SavePartialFile(string aPath, string aNameFile, string aManagerId, bool aUserFile)
        {
            string lNameFile = aNameFile + SUFFIX_ADVANCED;
            string lKey = aPath + lNameFile;
            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return ESaveResult.NoRegistrationForFile;
            }

            if (!aUserFile)
            {
                string path = GetGlobalPath(aPath, lNameFile);
                // Mirrors SaveDataToFile except that aManagerId reaches the backend's partial
                // save.
                return SaveDataPartialFile(path, aManagerId, m_DicDatasGlobal[lKey]);
            }

            if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
            {
                string path = GetUserPath(aPath, lNameFile);
                return SaveDataPartialFile(path, aManagerId, m_DicDatasUser[lKey]);
            }

            MLog.Warn("ProfileManager: ProfileManager.Instance.CurrentUser == null");
            return ESaveResult.CurrentUserNotSelected;
        }

        /// <summary>
        /// Reset all managers data registered (callback) in the file.
        /// </summary>
        /// <param name="aPath">
        /// Select virtual path like Scene/ or Server/UserData
        /// </param>
        /// <param name="aUserFile">
        /// True to reset in user folder.
        /// </param>
        public void ResetDataFile(string aPath, string aNameFile, bool aUserFile)
        {
            string lNameFile = aNameFile + SUFFIX_ADVANCED;
            string lKey = aPath + lNameFile;

            // Returns silently on a missing registration; IdRegistrationExist has already logged
            // the error.
            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return;
            }

            if (aUserFile)
            {
                // With no current user this does nothing and reports nothing, unlike load and
                // save, which warn and return CurrentUserNotSelected.
                if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
                {
                    // lKey is passed as the path because the base method uses it only for the file
                    // name in its missing-callback warning. Reset runs the callbacks in memory and
                    // touches no file.
                    ResetDataFile(lKey, m_DicDatasUser[lKey]);
                }
            }
            else
            {
                ResetDataFile(lKey, m_DicDatasGlobal[lKey]);
            }
        }

        public void ResetPartialFile(string aPath, string aNameFile, string aManagerId, bool aUserFile)
        {
            string lNameFile = aNameFile + SUFFIX_ADVANCED;
            string lKey = aPath + lNameFile;

            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return;
            }

            if (aUserFile)
            {
                if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
                {
                    // Only the first registration whose id equals aManagerId is reset.
                    ResetPartialFile(lKey, aManagerId, m_DicDatasUser[lKey]);
                }
            }
            else
            {
                ResetPartialFile(lKey, aManagerId, m_DicDatasGlobal[lKey]);
            }
        }


        public EDeleteResult DeleteFile(string aPath, string aFileName, bool aUserFile)
        {
            string lFileName = aFileName + SUFFIX_ADVANCED;
            // Only the suffix is added here. InternalDeleteFile builds the key and path and checks
            // the backend, the registration and the current user, in that order.
            return InternalDeleteFile(aPath, lFileName, aUserFile);
        }

        public EFileExistsResult FileExists(string aPath, string aFileName, bool aUserFile)
        {
            string lFileName = aFileName + SUFFIX_ADVANCED;
            // Same route as DeleteFile, ending in the backend's existence test instead.
            return InternalFileExists(aPath, lFileName, aUserFile);
        }
    }
}
