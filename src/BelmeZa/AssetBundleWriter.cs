/*
 * Implements IAssetBundleWriter on local storage through the ObreVik file and directory wrappers.
 * Writes and moves create the target directory first, and delete skips missing files.
 */
using System;
using System.IO;
using ObreVik;
using Directory = ObreVik.IO.Directory;
using File = ObreVik.IO.File;
using UnityEngine;

namespace BelmeZa
{
	public class AssetBundleWriter : IAssetBundleWriter
	{
		public void WriteOnDisk(String filePath, byte[] bytes)
		{
			if(!Directory.Exists(Path.GetDirectoryName(filePath)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(filePath));
			}
			File.CreateAndWriteAllBytes(filePath, bytes);
			
			// Written files are flagged to skip cloud backup only on iPhone players.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				CurrentDevice.SetNoCloudBackupFlag(filePath);
			}
		}
		
		public void Move(string aFilePath, string aDestinationPath)
		{
			if(!Directory.Exists(Path.GetDirectoryName(aDestinationPath)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(aDestinationPath));
			}
			File.Move(aFilePath, aDestinationPath);
			// Unlike WriteOnDisk, Move sets the no-backup flag on every platform.
			CurrentDevice.SetNoCloudBackupFlag(aDestinationPath);
		}
		
		public void Delete(string aFilePath)
		{
			if(File.Exists(aFilePath))
			{
				File.Delete(aFilePath);
			}
		}
	}
}
