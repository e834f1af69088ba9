/*
 * Stores manager records in PlayerPrefs instead of files, for web player builds. Each manager's
 * version-prefixed record is Base64-encoded under the key aPath plus manager id. An index entry
 * under "*aPath*" keeps a serialized set of every key written for that path, and FileExists and
 * DeleteFile use it to find the records. Partial save and load filter the registrations to one id
 * and reuse the full methods, and any exception in save or load is reported as FileNotFound.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OptimizedSerialization;
using UnityEngine;

namespace BelmeZa
{
public class ReadWriteDataWebPlayer : ISaveLoadMethods
{
    protected InternalLogWrapper m_Log = Debug.GetInternalLogger(Debug.GenerateLoggerName(typeof(ReadWriteDataWebPlayer)));

    // --------------------------------------------
    public BelmeZa.ESaveResult SaveToFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
    {
        try
        {
            Dictionary<string, byte[]> dicToSave = new Dictionary<string, byte[]>();
            var nFileName = Path.GetFileNameWithoutExtension(aPath);

            foreach (var pRegData in aRegsData)
            {
                // A missing save callback is logged and skipped, and the other managers are still
                // saved, unlike the file-based version.
                if (pRegData.m_SaveFunction != null)
                {
                    using (var lBinMs = new MemoryStream())
                    using (var lBinWrite = new BinaryWriter(lBinMs))
                    {
                        OptzSerializer<int>.Write(lBinWrite, pRegData.m_Version);
                        pRegData.m_SaveFunction(lBinWrite);
                        dicToSave.Add(pRegData.m_ManagerId, lBinMs.ToArray());
                    }
                }
                else
                {
                    m_Log.ErrorFormat("[ProfileManager] Save Callback file ({0}) and manager ({1}) is NULL", nFileName, pRegData.m_ManagerId);
                }
            }

            foreach (var regDataPair in dicToSave)
            {
                string cEncodedData = Convert.ToBase64String(regDataPair.Value);
                // Key example: aPath "save/" with id "ProfileManager" gives "save/ProfileManager";
                // no separator is added.
                PlayerPrefs.SetString(aPath + regDataPair.Key, cEncodedData);
            }

            // The index is updated after all values are set; the set only grows, so keys of
            // managers no longer saved stay listed.
            UpdatePlayerPrefsIndex(aPath, dicToSave);
        }
        catch (System.Exception e)
        {
            m_Log.ErrorFormat("[ProfileManager] File {0} doesn't exist. Exception : {1}", aPath, e);
            // Any exception, such as a failing callback or a duplicate manager id, ends up here as
            // FileNotFound.
            return BelmeZa.ESaveResult.FileNotFound;
        }

        return BelmeZa.ESaveResult.Success;
    }

    // --------------------------------------------
    public BelmeZa.ESaveResult SavePartialToFile(string aPath, string aManagerId, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
    {
        // Not efficient but do the job
        return SaveToFile(aPath, aRegsData.FindAll(aReg => aReg.m_ManagerId == aManagerId));
    }

    // --------------------------------------------
    public BelmeZa.ELoadResult LoadFromFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
    {
        try
        {
            // Load all data
            Dictionary<string, byte[]> dicToLoad = new Dictionary<string, byte[]>();

            foreach (var pRegData in aRegsData)
            {
                // A missing key leaves the manager out of dicToLoad, which leads to its reset
                // below.
                if (PlayerPrefs.HasKey(aPath + pRegData.m_ManagerId))
                {
                    string cEncodedData = PlayerPrefs.GetString(aPath + pRegData.m_ManagerId);
                    // FromBase64String throws on malformed data, which aborts the whole load.
                    var lDecodedData = Convert.FromBase64String(cEncodedData);
                    dicToLoad.Add(pRegData.m_ManagerId, lDecodedData);
                }
            }

            foreach (var pRegData in aRegsData)
            {
                var nId = pRegData.m_ManagerId;
                if (dicToLoad.ContainsKey(nId))
                {
                    if (pRegData.m_LoadFunction != null)
                    {
                        using (var ms = new MemoryStream(dicToLoad[nId]))
                        using (var binRead = new BinaryReader(ms))
                        {
                            int nVersion;
                            OptzSerializer<int>.Read(binRead, out nVersion);
                            pRegData.m_LoadFunction(binRead, nVersion);
                        }
                    }
                    else
                    {
                        m_Log.ErrorFormat("[ProfileManager] Load Callback file ({0}) and manager ({1}) is NULL", aPath, pRegData.m_ManagerId);
                    }
                }
                else
                {
                    if (pRegData.m_ResetFunction != null)
                    {
                        pRegData.m_ResetFunction();
                    }
                    else
                    {
                        m_Log.ErrorFormat("[ProfileManager] Reset Callback file ({0}) and manager ({1}) is NULL", aPath, pRegData.m_ManagerId);
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            m_Log.ErrorFormat("[ProfileManager] File {0} doesn't exist. Exception : {1}", aPath, e);
            // Missing keys never lead here; they only reset managers, and the method still returns
            // Success.
            return BelmeZa.ELoadResult.FileNotFound;
        }

        return BelmeZa.ELoadResult.Success;
    }

    // --------------------------------------------
    public BelmeZa.ELoadResult LoadPartialFromFile(string aPath, string aManagerId, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
    {
        // Not efficient but do the job
        return LoadFromFile(aPath, aRegsData.FindAll(aReg => aReg.m_ManagerId == aManagerId));
    }

    // --------------------------------------------
    public BelmeZa.EFileExistsResult FileExists(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
    {
        string cIndexKey = GetIndexKey(aPath);
        var indexSet     = LoadPlayerPrefsIndex(cIndexKey);

        // Returns true as soon as any indexed key still exists.
        foreach (var key in indexSet)
        {
            if (PlayerPrefs.HasKey(key))
            {
                return BelmeZa.EFileExistsResult.FileExists;
            }
        }

        return BelmeZa.EFileExistsResult.FileNotFound;
    }

    // --------------------------------------------
    public BelmeZa.EDeleteResult DeleteFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
    {
        BelmeZa.EDeleteResult lResult = BelmeZa.EDeleteResult.FileNotFound;
        string cIndexKey = GetIndexKey(aPath);
        var indexSet = LoadPlayerPrefsIndex(cIndexKey);

        // Without the index entry nothing is deleted, even if record keys remain.
        if (PlayerPrefs.HasKey(cIndexKey))
        {
            PlayerPrefs.DeleteKey(cIndexKey);
            lResult = BelmeZa.EDeleteResult.Success;

            foreach (var key in indexSet)
            {
                if (PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.DeleteKey(key);
                }
            }
        }

        return lResult;
    }

    private static string GetIndexKey(string aPath)
    {
        return string.Format("*{0}*", aPath);
    }

    /// <summary>
    /// Reads the current index, adds aPath plus id for each saved record, then writes the set back
    /// Base64-encoded.
    /// </summary>
    private static void UpdatePlayerPrefsIndex( string aPath, Dictionary<string, byte[]> aDictionary )
    {
        string cIndexKey = GetIndexKey(aPath);
        var indexSet = LoadPlayerPrefsIndex( cIndexKey );
            
        foreach (var param in aDictionary)
        {
            var key = aPath + param.Key;
            indexSet.Add(key);
        }

        using ( var ms = new MemoryStream())
        using ( var binWrite = new BinaryWriter(ms))
        {
            OptzSerializer<HashSet<string>, string>.Write(binWrite, indexSet);
            string lData = Convert.ToBase64String(ms.ToArray());
            PlayerPrefs.SetString(cIndexKey, lData);
        }
    }

    private static HashSet<string> LoadPlayerPrefsIndex ( string aIndexKey )
    {
        HashSet<string> lIndexSet;
        string          lIndex = PlayerPrefs.GetString(aIndexKey, string.Empty);

        // A missing or empty index yields an empty set.
        if (!string.IsNullOrEmpty(lIndex))
        {
            var bytes = Convert.FromBase64String(lIndex);
            using (var ms = new MemoryStream(bytes))
            using (var binRead = new BinaryReader(ms))
            {
                OptzSerializer<HashSet<string>, string>.Read(binRead, out lIndexSet);
            }
        }
        else
        {
            lIndexSet = new HashSet<string>();
        }
        return lIndexSet;
    }
}
}
