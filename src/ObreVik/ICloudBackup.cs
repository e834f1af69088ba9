/*
 * Contract for setting and clearing a no-backup flag on a path.
 */
#pragma warning disable 1591

namespace ObreVik
{
	public interface ICloudBackup
	{
		void ResetNoBackupFlag(string aPath);
		void SetNoBackupFlag(string aPath);
	}
}

#pragma warning restore 1591
