/*
 * Shared engine of the save methods. It holds registrations keyed by virtual folder + file name in
 * separate global and per-user dictionaries, and turns virtual paths into real paths under the
 * profile manager's persistent folders. It also forwards load, save, delete and existence calls to
 * one static ISaveLoadMethods backend. Subclasses add their own name suffix, pick a dictionary and
 * call the protected helpers; resets stay in memory and only run reset callbacks. The backend must
 * be assigned through ReadWriteInstance before any file call, otherwise each forwarded call logs a
 * debug message and returns ReadWriteInstanceNull.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace BelmeZa
{
    public abstract class SaveMethodGlobal
    {
        /// <summary>
        /// One manager's part in one file: its id, folder, file name, callbacks, version number and
        /// flags. Several instances with different m_ManagerId can share the same m_Path + m_File
        /// key.
        /// </summary>
        public class RegistrationInfo
        {
            public string m_File = string.Empty;
            public string m_ManagerId = string.Empty;
            public string m_Path = string.Empty;
            public Action<BinaryReader, int> m_LoadFunction = null;
            public Action m_ResetFunction = null;
            public Action<BinaryWriter> m_SaveFunction = null;
            public bool m_UserFolder = false;
            /// <summary>
            /// m_Version, m_CloudBackup and the load and save callbacks reach the backend inside
            /// the registration list. Only m_ResetFunction is invoked in this class.
            /// </summary>
            public bool m_CloudBackup = false;
            public int m_Version = 0;

            public RegistrationInfo()
            {
            }

            public RegistrationInfo(string aPath, string aFile, string aManagerId, Action<BinaryReader, int> aLoad, Action<BinaryWriter> aSave, Action aReset, int aVersion, bool aUserfolder, bool aCloudBackup)
            {
                // Null callbacks are accepted; the arguments are copied into their fields
                // unchanged.
                ErrorMessageDataFile(aLoad, aSave, aReset);

                m_File = aFile;
                m_Path = aPath;
                m_ManagerId = aManagerId;
                m_LoadFunction = aLoad;
                m_SaveFunction = aSave;
                m_ResetFunction = aReset;
                m_Version = aVersion;
                m_UserFolder = aUserfolder;
                m_CloudBackup = aCloudBackup;
            }

            void ErrorMessageDataFile(Action<BinaryReader, int> aLoad, Action<BinaryWriter> aSave, Action aReset)
            {
                if (aLoad == null)
                {
                    return;
                }

                if (aSave == null)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Key is m_Path + m_File, with the subclass suffix included, and the value lists every
        /// manager registered for that file. These files resolve under the shared persistent
        /// folder.
        /// </summary>
        protected Dictionary<string, List<RegistrationInfo>> m_DicDatasGlobal = new Dictionary<string, List<RegistrationInfo>>();
        /// <summary>
        /// Same layout for files resolved under the current user's folder.
        /// </summary>
        protected Dictionary<string, List<RegistrationInfo>> m_DicDatasUser = new Dictionary<string, List<RegistrationInfo>>();
        protected List<string> m_Profiles = new List<string>();

        protected InternalLogWrapper m_Log;

        protected InternalLogWrapper MLog
        {
            get
            {
                // Created on first access and then cached. The name is built from
                // SaveMethodGlobal, so every subclass logs under one logger name.
                return m_Log ?? (m_Log = global::Debug.GetInternalLogger(global::Debug.GenerateLoggerName(typeof(SaveMethodGlobal), "")));
            }
        }

        static SaveMethodGlobal()
        {
            ReadWriteInstance = null;
        }

        /// <summary>
        /// Static, so one backend serves every subclass instance. The getter is private, so other
        /// code can assign the backend but only this class reads it.
        /// </summary>
        public static ISaveLoadMethods ReadWriteInstance
        {
            private get;
            set;
        }

        protected void RegisterDic(Dictionary<string, List<RegistrationInfo>> aDico, RegistrationInfo aInfoRegistration)
        {
            // No separator is inserted, so the folder needs its own trailing slash: "Scene/" +
            // "Level_Ad" gives "Scene/Level_Ad".
            string path = aInfoRegistration.m_Path + aInfoRegistration.m_File;
            RegisterDic(aDico, path, aInfoRegistration);
        }

        protected void RegisterDic(Dictionary<string, List<RegistrationInfo>> aDico, string aPath, RegistrationInfo aInfoRegistration)
        {
            // A second registration with the same manager id under the same key is logged as an
            // error but still appended, so the list then holds both.
            if (aDico.ContainsKey(aPath))
            {
                RegistrationInfo info = aDico[aPath].Find(aX => aX.m_ManagerId == aInfoRegistration.m_ManagerId);

                if (info != null)
                {
                    MLog.Error(" you already have a manager " + aInfoRegistration.m_ManagerId + " register to the filepath => " + aPath);
                }
            }

            // The list is created on the key's first registration and kept from then on.
            if (!aDico.ContainsKey(aPath))
            {
                aDico.Add(aPath, new List<RegistrationInfo>());
            }

            aDico[aPath].Add(aInfoRegistration);
        }

        protected void UnregisterDic(Dictionary<string, List<RegistrationInfo>> aDico, string aPath, string aManagerId)
        {
            // An unknown key is a silent no-op, and so is an unknown manager id, since the loop
            // then finds nothing.
            if (!aDico.ContainsKey(aPath))
            {
                return;
            }

            // Only the first matching entry is removed, and the return right after Remove keeps
            // the loop off the shortened list. An emptied list stays in the dictionary, so
            // IdRegistrationExist keeps returning true for that key.
            List<RegistrationInfo> lRegsData = aDico[aPath];
            int lCountRegis = aDico[aPath].Count;
            for (int i = 0; i < lCountRegis; i++)
            {
                if (lRegsData[i].m_ManagerId == aManagerId)
                {
                    lRegsData.Remove(lRegsData[i]);
                    return;
                }
            }
        }

        protected bool IdRegistrationExist(string aKey, string aNameFile, bool aUserFile)
        {
            // Only the dictionary chosen by aUserFile is searched; aNameFile appears only in the
            // error text.
            bool result = aUserFile ? m_DicDatasUser.ContainsKey(aKey) : m_DicDatasGlobal.ContainsKey(aKey);

            if (!result)
            {
                StringBuilder lErrorMsg = new StringBuilder();

                lErrorMsg.Append("No Registration for ID: \"");
                lErrorMsg.Append(aNameFile);
                lErrorMsg.Append("\", type save: ");
                lErrorMsg.Append(aUserFile ? "\"User File\"" : "\"Global File\"");

                MLog.Error(lErrorMsg);
            }

            return result;
        }

        protected ELoadResult LoadDataFromFile(string aPath, List<RegistrationInfo> aRegsData)
        {
            // The four forwarding helpers share one pattern. With a backend set, they return its
            // result unchanged; otherwise they log through DisplayErrorInterface and return the
            // ReadWriteInstanceNull value of their enum.
            if (ReadWriteInstance != null)
            {
                return ReadWriteInstance.LoadFromFile(aPath, aRegsData);
            }

            DisplayErrorInterface();

            return ELoadResult.ReadWriteInstanceNull;
        }

        protected ELoadResult LoadDataPartialFromFile(string aPath, string aManagerId, List<RegistrationInfo> aRegsData)
        {
            if (ReadWriteInstance != null)
            {
                return ReadWriteInstance.LoadPartialFromFile(aPath, aManagerId, aRegsData);
            }

            DisplayErrorInterface();

            return ELoadResult.ReadWriteInstanceNull;
        }

        protected ESaveResult SaveDataToFile(string aPath, List<RegistrationInfo> aRegsData)
        {
            if (ReadWriteInstance != null)
            {
                return ReadWriteInstance.SaveToFile(aPath, aRegsData);
            }

            DisplayErrorInterface();

            return ESaveResult.ReadWriteInstanceNull;
        }

        protected ESaveResult SaveDataPartialFile(string aPath, string aManagerId, List<RegistrationInfo> aRegsData)
        {
            if (ReadWriteInstance != null)
            {
                return ReadWriteInstance.SavePartialToFile(aPath, aManagerId, aRegsData);
            }

            DisplayErrorInterface();

            return ESaveResult.ReadWriteInstanceNull;
        }

        [Obsolete]
        public void ResetAllFiles()
        {
            // Resets global files first, then user files only when a user is selected.
            ResetGlobalFiles();

            if (!string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
            {
                ResetUserFiles();
            }
        }

        [Obsolete]
        public void ResetGlobalFiles()
        {
            // Runs the reset callbacks of every global key. Nothing is written or deleted on disk.
            foreach (string lKey in m_DicDatasGlobal.Keys)
            {
                ResetDataFile(lKey, m_DicDatasGlobal[lKey]);
            }
        }

        [Obsolete]
        public void ResetUserFiles()
        {
            // Without a current user, no user registration is reset.
            if (string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
            {
                return;
            }

            foreach (string lKey in m_DicDatasUser.Keys)
            {
                ResetDataFile(lKey, m_DicDatasUser[lKey]);
            }
        }

        protected void ResetDataFile(string aPath, List<RegistrationInfo> aRegsData)
        {
            // aPath only feeds the warning text: Path.GetFileNameWithoutExtension turns
            // "Scene/Level_Ad" into "Level_Ad". A registration without a reset callback gets a
            // warning, and the rest still run in list order.
            foreach (RegistrationInfo lRegData in aRegsData)
            {
                if (lRegData.m_ResetFunction != null)
                {
                    lRegData.m_ResetFunction();
                }
                else
                {
                    MLog.Warn("[ProfileManager] Reset Callback file (" + Path.GetFileNameWithoutExtension(aPath) + ") and manager (" + lRegData.m_ManagerId + ") is NULL");
                }
            }
        }

        protected void ResetPartialFile(string aPath, string aManagerId, List<RegistrationInfo> aRegsData)
        {
            foreach (RegistrationInfo lRegData in aRegsData)
            {
                // Stops at the first registration whose id matches, whether or not it has a
                // callback, so a later entry with the same id is never reset. With no match,
                // nothing happens.
                if (lRegData.m_ManagerId != aManagerId)
                {
                    continue;
                }

                if (lRegData.m_ResetFunction != null)
                {
                    lRegData.m_ResetFunction();
                }
                else
                {
                    MLog.Warn("[ProfileManager] Reset Callback for file (" + Path.GetFileNameWithoutExtension(aPath) + ") and manager (" + lRegData.m_ManagerId + ") is NULL");
                }

                break;
            }
        }

        public static string PathToUnixFormat(string aPath)
        {
            // Example: "Scene\Sub/" becomes "Scene/Sub/".
            return aPath.Replace("\\", "/");
        }

        protected string GetUserPath(string aPath, string aNameFile)
        {
            aPath = PathToUnixFormat(aPath);

            // The root folder "/" is dropped so the path has no doubled slash.
            if (aPath == "/")
            {
                // The path is first built with the REPERTORY_USER placeholder. String.Replace then
                // swaps every occurrence of it for CurrentUser, so a user must be selected before
                // calling.
                return (ProfileManager.Instance.PersistentUser + ProfileManager.REPERTORY_USER + "/" + aNameFile + ProfileManager.Instance.m_ExtensionFile).Replace(ProfileManager.REPERTORY_USER, ProfileManager.Instance.CurrentUser);
            }

            // Other folders are appended as given, so "Scene/" and "Level_Ad" end in
            // "/Scene/Level_Ad" + extension. A folder without a trailing slash runs straight into
            // the file name.
            return (ProfileManager.Instance.PersistentUser + ProfileManager.REPERTORY_USER + "/" + aPath + aNameFile + ProfileManager.Instance.m_ExtensionFile).Replace(ProfileManager.REPERTORY_USER, ProfileManager.Instance.CurrentUser);
        }

        protected string GetGlobalPath(string aPath, string aNameFile)
        {
            aPath = PathToUnixFormat(aPath);

            if (aPath == "/")
            {
                // Example: "/" and "Level_Qu" give Persistent + "/Level_Qu" + m_ExtensionFile.
                return ProfileManager.Instance.Persistent + "/" + aNameFile + ProfileManager.Instance.m_ExtensionFile;
            }

            return ProfileManager.Instance.Persistent + "/" + aPath + aNameFile + ProfileManager.Instance.m_ExtensionFile;
        }

        protected string GetPath(string aPath)
        {
            aPath = PathToUnixFormat(aPath);

            // Normalises slashes and adds a trailing slash: "Scene" becomes "Scene/" and "/" stays
            // "/". A folder already ending in "/" gains a second one.
            if (aPath == "/")
            {
                return aPath;
            }

            return aPath + "/";
        }

        void DisplayErrorInterface()
        {
            MLog.Debug("No ISaveLoadMethod implementation initialized, use SetReadWriteMethods from ProfileManager.");
        }

        protected EDeleteResult InternalDeleteFile(string aPath, string aFileName, bool aUserFile)
        {
            // Checks run in the order backend, registration, current user. So here a missing
            // backend is reported before a missing registration, the reverse of the load and save
            // routes.
            if (ReadWriteInstance != null)
            {
                string lRealPath;
                string lKey = aPath + aFileName;
                if (!IdRegistrationExist(lKey, aFileName, aUserFile))
                {
                    return EDeleteResult.NoRegistrationForFile;
                }

                List<RegistrationInfo> lRegsData;

                if (aUserFile)
                {
                    if (string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
                    {
                        return EDeleteResult.CurrentUserNotSelected;
                    }

                    lRealPath = GetUserPath(aPath, aFileName);
                    // The key is known to exist by now, so the backend receives this file's
                    // registered list together with the resolved path.
                    lRegsData = m_DicDatasUser.ContainsKey(lKey) ? m_DicDatasUser[lKey] : null;
                }
                else
                {
                    lRealPath = GetGlobalPath(aPath, aFileName);
                    lRegsData = m_DicDatasGlobal.ContainsKey(lKey) ? m_DicDatasGlobal[lKey] : null;
                }

                return ReadWriteInstance.DeleteFile(lRealPath, lRegsData);
            }

            DisplayErrorInterface();
            return EDeleteResult.ReadWriteInstanceNull;
        }

        protected EFileExistsResult InternalFileExists(string aPath, string aFileName, bool aUserFile)
        {
            // Same order of checks and path resolution as InternalDeleteFile, ending in the
            // backend's existence test.
            if (ReadWriteInstance != null)
            {
                string lRealPath;
                string lKey = aPath + aFileName;
                if (!IdRegistrationExist(lKey, aFileName, aUserFile))
                {
                    return EFileExistsResult.NoRegistrationForFile;
                }

                List<RegistrationInfo> lRegsData;

                if (aUserFile)
                {
                    if (string.IsNullOrEmpty(ProfileManager.Instance.CurrentUser))
                    {
                        return EFileExistsResult.CurrentUserNotSelected;
                    }

                    lRealPath = GetUserPath(aPath, aFileName);
                    lRegsData = m_DicDatasUser.ContainsKey(lKey) ? m_DicDatasUser[lKey] : null;
                }
                else
                {
                    lRealPath = GetGlobalPath(aPath, aFileName);
                    lRegsData = m_DicDatasGlobal.ContainsKey(lKey) ? m_DicDatasGlobal[lKey] : null;
                }

                return ReadWriteInstance.FileExists(lRealPath, lRegsData);
            }

            DisplayErrorInterface();
            return EFileExistsResult.ReadWriteInstanceNull;
        }
    }
}
