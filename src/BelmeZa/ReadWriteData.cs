/*
 * Writes and reads manager records to encrypted files on local storage. Each registered manager's
 * save callback writes into its own buffer, prefixed with the registration's version int. The
 * buffers are keyed by manager id in a dictionary, which is serialized, encrypted and written as
 * one file after the previous file is copied aside as a backup. Loading reverses this: it decrypts
 * the whole file and hands each manager a reader positioned after its version. Partial save and
 * load act on one manager id while keeping the other entries, and the m_FStream field carries the
 * open file through each call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using OptimizedSerialization;
using BelmeZa;
using ObreVik;

namespace BelmeZa
{
public class ReadWriteData : ISaveLoadMethods
{	
    private readonly InternalLogWrapper m_Log = Debug.GetInternalLogger(Debug.GenerateLoggerName(typeof(ReadWriteData)));
	
    /// <summary>
    /// Holds the file opened by the call in progress; every method that opens it closes it in a
    /// finally or using block.
    /// </summary>
    protected Stream                    m_FStream;

	
	// --------------------------------------------
	public ESaveResult SaveToFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
	{
	    // Folder part of aPath; it is created below when missing, so the write has a destination.
	    var directoryPath = Path.GetDirectoryName(aPath);

	    try
	    {
            if (!ObreVik.IO.Directory.Exists(directoryPath))
            {
                ObreVik.IO.Directory.CreateDirectory(directoryPath);
            }
	    }
        catch (Exception e)
        {
            m_Log.WarnFormat(@"[ProfileManager] Directory error! Exception : {0}", e);
            // Nothing is serialized or written when the folder cannot be created.
            return ESaveResult.CreateDirectoryError;
        }

	    var dicToSave     = new Dictionary<string,System.Byte[]>();
		var nFileName     = Path.GetFileNameWithoutExtension(aPath);
        var backupToCloud = false;

		foreach(var pRegData in aRegsData)
		{
			if(pRegData.m_SaveFunction != null)
			{
			    // A single registration asking for cloud backup is enough to mark the whole file
			    // for it.
			    backupToCloud = backupToCloud || pRegData.m_CloudBackup;

                using (var lBinMs = new MemoryStream())
                using (var lBinWrite = new BinaryWriter(lBinMs))
                {
                    // Record layout is the version int first, then the callback's bytes;
                    // LoadFromFile reads them back in that order.
                    OptzSerializer<int>.Write(lBinWrite, pRegData.m_Version);
                    pRegData.m_SaveFunction(lBinWrite);
                    // Add throws on a duplicate manager id, and nothing in this method catches it.
                    dicToSave.Add(pRegData.m_ManagerId, lBinMs.ToArray());
                }
			}
			else
			{
				m_Log.ErrorFormat("[ProfileManager] Save Callback file ({0}) and manager ({1}) is NULL", nFileName, pRegData.m_ManagerId);
				// One missing callback aborts the save before anything is written, leaving the
				// existing file as it was.
				return ESaveResult.SaveFunctionNull;
			}	
		}

		return SaveFileCheck(aPath, dicToSave, backupToCloud);

	}
	// --------------------------------------------
	public ESaveResult SavePartialToFile(string aPath, string aManagerId, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
	{
		// With no existing file there is nothing to merge into, so all registrations are saved
		// instead.
		if( !ObreVik.IO.Directory.Exists(Path.GetDirectoryName(aPath)) || !ObreVik.IO.File.Exists(aPath))
        {
            return SaveToFile(aPath, aRegsData);
        }

        try
        {
			m_FStream = ObreVik.IO.File.OpenRead(aPath);
        }
        catch (Exception e)
        {
			m_Log.ErrorFormat(@"[ProfileManager] File {0} read error Exception : {1}", aPath, e);
            return ESaveResult.ReadFileError;
        }

		Dictionary<string, Byte[]> dicToSave;
		using (var mTmpStream = new MemoryStream())
		{
			try
			{
				// The full dictionary is decrypted and read so that every other manager's entry
				// can be written back unchanged.
				EncryptData.Decrypt(m_FStream, mTmpStream);
				using (var binRead    = new BinaryReader(mTmpStream))
				{
					OptzSerializer<Dictionary<string, Byte[]>, string, Byte[]>.Read(binRead, out dicToSave);
				}
			}
			catch (Exception e)
			{
				m_Log.ErrorFormat("[ProfileManager] Some data can't be read in file : {0} Exception : {1}", aPath, e);
				return ESaveResult.ReadFileError;
			}
			finally
			{
				// The file is closed whether decoding succeeds or fails.
				ObreVik.IO.StreamUtils.CloseStream(m_FStream);
			}
		}
		
		var nFileName     = Path.GetFileNameWithoutExtension( aPath);
        var backupToCloud = false;

		foreach(SaveMethodGlobal.RegistrationInfo pRegData in aRegsData)
		{
			// Registrations for other ids are skipped before the null check, so only the target's
			// callback matters.
			if (pRegData.m_ManagerId != aManagerId)
			{
				continue;
			}
			
			if(pRegData.m_SaveFunction != null)
			{
			    // Taken from the target registration alone, unlike SaveToFile, which combines all
			    // of them; with no match it stays false.
			    backupToCloud = pRegData.m_CloudBackup;

			    using (var lBinMs = new MemoryStream())
			    using (var lBinWrite = new BinaryWriter(lBinMs))
			    {
			        OptzSerializer<int>.Write(lBinWrite, pRegData.m_Version);
			        pRegData.m_SaveFunction(lBinWrite);

			        // Replaces the stored entry, or adds it when the file lacked one; the loop
			        // then stops at this first matching registration.
			        if (dicToSave.ContainsKey(aManagerId))
			            dicToSave[aManagerId] = lBinMs.ToArray();
			        else
			            dicToSave.Add(aManagerId, lBinMs.ToArray());
			        break;
			    }
			}
			else
			{
				m_Log.ErrorFormat("[ProfileManager] Save Callback file <{0}> and manager <{1}> is NULL", nFileName, pRegData.m_ManagerId);
                return ESaveResult.SaveFunctionNull;
			}	
		}

        // If no registration matched, the file is rewritten with its previous content.
        return SaveFileCheck(aPath, dicToSave, backupToCloud);
    }
	// --------------------------------------------
	public ELoadResult LoadFromFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
	{
		var nFileName = Path.GetFileNameWithoutExtension(aPath);

		try
		{
			// Any failure to open, not only a missing file, takes the reset path below.
			m_FStream = ObreVik.IO.File.OpenRead(aPath);
		}
		catch (Exception e)
		{
			// if the file doesn't exist -> init with defalut load function
			foreach(SaveMethodGlobal.RegistrationInfo pRegData in aRegsData)
			{
				if(pRegData.m_ResetFunction != null)
				{
					// Each manager gets its defaults, so its state is defined even without a file.
					pRegData.m_ResetFunction();
				}
				else
				{
					m_Log.ErrorFormat("[ProfileManager] Reset Callback file ({0}) and manager ({1}) is NULL Exception : {2}", nFileName, pRegData.m_ManagerId, e);
				}
			}

			return ELoadResult.FileNotFound;
		}

		using (var dicToLoadBytes = new MemoryStream())
		{
			try
			{
				// File exists -> load data
				EncryptData.Decrypt(m_FStream, dicToLoadBytes);

				Dictionary<string, Byte[]> dicToLoad;
				using (var binRead = new BinaryReader(dicToLoadBytes))
				{
					OptzSerializer<Dictionary<string, Byte[]>, string, Byte[]>.Read(binRead, out dicToLoad);
				}

				foreach (var pRegData in aRegsData)
				{
					var nId = pRegData.m_ManagerId;
					// Managers with no entry in the file are reset instead of loaded.
					if (dicToLoad.ContainsKey(nId))
					{
						if (pRegData.m_LoadFunction != null)
                        {
                            using (var ms = new System.IO.MemoryStream(dicToLoad[nId]))
                            using (var binRead = new BinaryReader(ms))
                            {
						        int nVersion;
						        // Strips the record's version prefix so the callback reads only
						        // its own bytes and receives that version.
						        OptzSerializer<int>.Read(binRead, out nVersion);
						        pRegData.m_LoadFunction(binRead, nVersion);
						    }
						}
						else
						{
							m_Log.ErrorFormat("[ProfileManager] Load Callback file ({0}) and manager ({1}) is NULL", nFileName, pRegData.m_ManagerId);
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
							m_Log.ErrorFormat("[ProfileManager] Reset Callback file ({0}) and manager ({1}) is NULL", nFileName, pRegData.m_ManagerId);
						}
					}
				}
			}
		    catch (Exception e)
            {
                m_Log.ErrorFormat("[ProfileManager] Some data can't be read in file : {0}  Exception : {1}", nFileName, e);
				// Managers handled before the failure keep what they loaded; the remaining ones
				// are left as they were.
				return ELoadResult.ReadFileError;
			}
			finally
			{
                // finally close the file stream
				m_FStream.Dispose();
			}

			return ELoadResult.Success;
		}
	}

    // --------------------------------------------
    public ELoadResult LoadPartialFromFile(string aPath, string aManagerId, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
    {
        try
        {
            // Unlike LoadFromFile, a missing file resets nothing here.
            m_FStream = ObreVik.IO.File.OpenRead(aPath);
        }
        catch
        {
            // file not exists
            return ELoadResult.FileNotFound;
        }

        var nFileName = Path.GetFileNameWithoutExtension(aPath);
        using (var dicToLoadBytes = new MemoryStream())
        {
            try
            {
                // Load all data
                EncryptData.Decrypt(m_FStream, dicToLoadBytes);
                Dictionary<string,Byte[]> dicToLoad;

                using (var binRead = new BinaryReader(dicToLoadBytes))
                {
                    OptzSerializer<Dictionary<string, Byte[]>, string, Byte[]>.Read(binRead, out dicToLoad);
                }

                foreach (var pRegData in aRegsData)
                {
                    if (pRegData.m_ManagerId != aManagerId)
                    {
                        continue;
                    }

                    if (pRegData.m_LoadFunction != null)
                    {
                        // If the file has no entry for this id, the indexer throws and the catch
                        // below returns ReadFileError.
                        using (var ms = new System.IO.MemoryStream(dicToLoad[pRegData.m_ManagerId]))
                        using (var binRead = new BinaryReader(ms))
                        {
                            int nVersion;
                            OptzSerializer<int>.Read(binRead, out nVersion);

                            pRegData.m_LoadFunction(binRead, nVersion);
                        }
                    }
                    else
                    {
                        m_Log.ErrorFormat("[ProfileManager] Load Callback for file ({0}) and manager ({1}) is NULL", nFileName, pRegData.m_ManagerId);
                    }
                    // Only the first registration with the id is processed.
                    break;
                }
            }
            catch (Exception e)
            {
                m_Log.ErrorFormat("[ProfileManager] Some data can't be read in file : {0} Exception : {1}", nFileName, e);
                return ELoadResult.ReadFileError;
            }
            finally
            {
                ObreVik.IO.StreamUtils.CloseStream(m_FStream);
            }

            return ELoadResult.Success;
        }
    }

	// --------------------------------------------
	public EFileExistsResult FileExists(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
	{
		return ObreVik.IO.File.Exists(aPath) ? EFileExistsResult.FileExists : EFileExistsResult.FileNotFound;
	}

	// --------------------------------------------
	public EDeleteResult DeleteFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData)
	{
		if(ObreVik.IO.File.Exists(aPath))
		{
			ObreVik.IO.File.Delete(aPath);
			return EDeleteResult.Success;
		}

		return EDeleteResult.FileNotFound;
	}

	// --------------------------------------------
	protected ESaveResult SaveFileCheck(string aPath, Dictionary<string, byte[]> aDicToSave, bool aBackupToCloud)
	{
		// For example, "dir/BaseGlobalFile.svg" gives "dir/BaseGlobalFileCopySave.svg"; the
		// extension comes from ProfileManager.Instance, so that instance must already exist.
		string nNewPath = String.Format(@"{0}/{1}{2}{3}",
										  Path.GetDirectoryName(aPath),
										  Path.GetFileNameWithoutExtension(aPath),
										  ProfileManager.EXTENSION_COPY_SAVE,
										  ProfileManager.Instance.m_ExtensionFile);

		// we duplicate file for security copy reasons
		if (ObreVik.IO.File.Exists(aPath))
		{
			// The previous backup is removed first, then replaced by a copy of the current file
			// before that file is overwritten.
			ObreVik.IO.File.Delete(nNewPath);
			ObreVik.IO.File.Copy(aPath, nNewPath, false);
			// The backup copy is always excluded from cloud backup.
			ObreVik.CurrentDevice.SetNoCloudBackupFlag(nNewPath);
		}

		// we save the file...
		ESaveResult saveResult = WriteFile(aPath, aDicToSave);

		// The cloud flag is applied to the main file after the write, whatever the write's result.
		if (aBackupToCloud)
        {
            ObreVik.CurrentDevice.ResetNoCloudBackupFlag(aPath);
		}
        else
        {
            ObreVik.CurrentDevice.SetNoCloudBackupFlag(aPath);
        }

		return saveResult;
	}

    // --------------------------------------------
    protected ESaveResult WriteFile(string aPath, Dictionary<string, byte[]> aDicToSave)
    {
        // Checked before File.Create, so a lack of space leaves the existing file intact.
        if (!CurrentDevice.HasStorageFreeSpace(GetSizeRequired(aDicToSave)))
        {
            return ESaveResult.NotEnoughFreeStorageSpace;
        }

        try
        {
            using (var mTmpStream = new MemoryStream())
            {
                // Save all data
                using ( m_FStream = ObreVik.IO.File.Create(aPath))
                using (var binWrite = new BinaryWriter(mTmpStream))
                {
                    OptzSerializer<Dictionary<string, Byte[]>, string, Byte[]>.Write(binWrite, aDicToSave);
                    mTmpStream.Seek(0, SeekOrigin.Begin);
                    EncryptData.Encrypt(mTmpStream, m_FStream);
                }
            }
		}
		catch (System.Exception e)
		{
            m_Log.ErrorFormat("Error while writing the file: {0}", e.Message);
			return ESaveResult.WriteFileError;
		}

		return ESaveResult.Success;
    }

    /// <summary>
    /// Counts only UTF-8 key bytes plus payload bytes; for example, key "ProfileManager" (14 bytes)
    /// with a 20-byte record gives 34.
    /// </summary>
    private static int GetSizeRequired(Dictionary<string, byte[]> aDicToSave)
    {
        var lSize = 0;
        foreach (var infoKeyValue in aDicToSave)
        {
            lSize += System.Text.Encoding.UTF8.GetByteCount(infoKeyValue.Key);
            lSize += infoKeyValue.Value.Length;
        }

        return lSize;
    }
}
}
