using System;
using System.IO;
using UnityEngine;

namespace ObreVik
{
	/// <summary>
	/// The device the game runs on: forwards to this platform's <see cref="ICloudBackup"/> and
	/// <see cref="IStorageCheck"/>.
	/// </summary>
	public static class CurrentDevice
	{
		#region Platform implementations
		/// <summary>
		/// Desktop: files are never sent to a cloud backup, so there is no flag to set.
		/// </summary>
		private sealed class DesktopCloudBackup : ICloudBackup
		{
			public void ResetNoBackupFlag(string aPath) { }
			public void SetNoBackupFlag(string aPath) { }
		}

		/// <summary>
		/// Free space of the drive that holds the persistent data folder.
		/// </summary>
		private sealed class DriveStorageCheck : IStorageCheck
		{
			public long GetFreeSpace()
			{
				string lPath = Path.GetFullPath(Application.persistentDataPath);
				DriveInfo lDrive = null;
				foreach (DriveInfo lCandidate in DriveInfo.GetDrives())
				{
					string lRoot = lCandidate.RootDirectory.FullName;
					if (lPath.StartsWith(lRoot, StringComparison.OrdinalIgnoreCase) && (lDrive == null || lRoot.Length > lDrive.RootDirectory.FullName.Length))
					{
						lDrive = lCandidate;
					}
				}
				return lDrive == null ? 0 : lDrive.AvailableFreeSpace;
			}

			public bool HasFreeSpace(int aRequiredSize)
			{
				return GetFreeSpace() >= aRequiredSize;
			}
		}
		#endregion

		private static readonly ICloudBackup s_CloudBackup = new DesktopCloudBackup();
		private static readonly IStorageCheck s_StorageCheck = new DriveStorageCheck();

		public static void SetNoCloudBackupFlag(string aPath)
		{
			s_CloudBackup.SetNoBackupFlag(aPath);
		}

		public static void ResetNoCloudBackupFlag(string aPath)
		{
			s_CloudBackup.ResetNoBackupFlag(aPath);
		}

		public static bool HasStorageFreeSpace(int aRequiredSize)
		{
			return s_StorageCheck.HasFreeSpace(aRequiredSize);
		}
	}
}
