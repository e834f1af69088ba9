/*
 * Simplified front end that puts every file in the root virtual folder "/" under one fixed manager
 * id, so callers supply only a file name and callbacks. Names get "_Qu" for the key and the
 * on-disk name. Each call checks the key in the user or global dictionary, resolves the path
 * through the base class and forwards to the shared backend. Because the id is fixed, registering
 * the same name twice in one dictionary is logged as a duplicate.
 */
using System;
using System.IO;

namespace BelmeZa
{
    public class SaveMethodQuick : SaveMethodGlobal
    {
        const string SUFFIX_QUICK = "_Qu";
        /// <summary>
        /// Root folder: keys become "/" + name + suffix, and the path helpers leave it out of the
        /// real path.
        /// </summary>
        const string PATH_FOLDER_BASE = "/";
        /// <summary>
        /// Every registration uses this id, so Unregister needs only the file name.
        /// </summary>
        const string NAME_MANAGER_DEFAULT = "QuickManagerId";

        public void Register(string aNameFile, Action<BinaryReader, int> aLoad, Action<BinaryWriter> aSave, Action aReset, int aVersion, bool aUserfolder = false, bool aCloudBackup = false)
        {
            string lNameFile = aNameFile + SUFFIX_QUICK;
            // The key uses the suffixed name, so "Save" gives the key "/Save_Qu", while m_File
            // keeps the plain "Save".
            RegistrationInfo lInfoRegistration = new RegistrationInfo(PATH_FOLDER_BASE, aNameFile, NAME_MANAGER_DEFAULT, aLoad, aSave, aReset, aVersion, aUserfolder, aCloudBackup);

            RegisterDic(aUserfolder ? m_DicDatasUser : m_DicDatasGlobal, PATH_FOLDER_BASE + lNameFile, lInfoRegistration);
        }

        public void Unregister(string aNameFile, bool aUserOnly = false)
        {
            string lNameFile = aNameFile + SUFFIX_QUICK;
            // aUserOnly must match the aUserfolder given to Register, or the entry is not found.
            UnregisterDic(aUserOnly ? m_DicDatasUser : m_DicDatasGlobal, PATH_FOLDER_BASE + lNameFile, NAME_MANAGER_DEFAULT);
        }

        public ELoadResult LoadDataFromFile(string aNameFile, bool aUserFile = false)
        {
            string lNameFile = aNameFile + SUFFIX_QUICK;
            string lKey = PATH_FOLDER_BASE + lNameFile;

            // Registration is checked before the current user, so an unknown user file returns
            // NoRegistrationForFile even with no user selected.
            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return ELoadResult.NoRegistrationForFile;
            }

            if (!aUserFile)
            {
                // Example: "Save" loads from Persistent + "/Save_Qu" + m_ExtensionFile.
                string path = GetGlobalPath(PATH_FOLDER_BASE, lNameFile);
                return LoadDataFromFile(path, m_DicDatasGlobal[lKey]);
            }
            else if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
            {
                // Same name under the current user's folder, as built by GetUserPath.
                string path = GetUserPath(PATH_FOLDER_BASE, lNameFile);
                return LoadDataFromFile(path, m_DicDatasUser[lKey]);
            }

            MLog.Warn("ProfileManager: ProfileManager.Instance.CurrentUser == null");

            return ELoadResult.CurrentUserNotSelected;
        }

        /// <summary>
        /// Save all data managers registered (callback) in a file.
        /// </summary>
        /// <param name="aUserFile">
        /// True to save in user folder.
        /// </param>
        public ESaveResult SaveDataToFile(string aNameFile, bool aUserFile = false)
        {
            string lNameFile = aNameFile + SUFFIX_QUICK;
            string lKey = PATH_FOLDER_BASE + lNameFile;

            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return ESaveResult.NoRegistrationForFile;
            }

            if (!aUserFile)
            {
                string path = GetGlobalPath(PATH_FOLDER_BASE, lNameFile);
                // Returns whatever the backend reports, or ReadWriteInstanceNull when none is set.
                return SaveDataToFile(path, m_DicDatasGlobal[lKey]);
            }

            if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
            {
                string path = GetUserPath(PATH_FOLDER_BASE, lNameFile);
                return SaveDataToFile(path, m_DicDatasUser[lKey]);
            }

            MLog.Warn("ProfileManager: ProfileManager.Instance.CurrentUser == null");

            return ESaveResult.CurrentUserNotSelected;
        }

        /// <summary>
        /// Reset all managers data registered (callback) in the file.
        /// </summary>
        /// <param name="aUserFile">
        /// True to reset in user folder.
        /// </param>
        public void ResetDataFile(string aNameFile, bool aUserFile)
        {
            string lNameFile = aNameFile + SUFFIX_QUICK;
            string lKey = PATH_FOLDER_BASE + lNameFile;

            if (!IdRegistrationExist(lKey, aNameFile, aUserFile))
            {
                return;
            }

            if (aUserFile)
            {
                // With no selected user this is a silent no-op, unlike load and save.
                if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
                {
                    ResetDataFile(lKey, m_DicDatasUser[lKey]);
                }
            }
            else
            {
                ResetDataFile(lKey, m_DicDatasGlobal[lKey]);
            }
        }

        public EDeleteResult DeleteFile(string aFileName, bool aUserFile)
        {
            string lFileName = aFileName + SUFFIX_QUICK;
            // Passing the root folder lets the base build the key "/" + name + "_Qu", the same key
            // Register used.
            return InternalDeleteFile(PATH_FOLDER_BASE, lFileName, aUserFile);
        }

        public EFileExistsResult FileExists(string aFileName, bool aUserFile)
        {
            string lFileName = aFileName + SUFFIX_QUICK;
            return InternalFileExists(PATH_FOLDER_BASE, lFileName, aUserFile);
        }
    }
}
