/*
 * Declares file operations for asset bundles: writing bytes to disk, moving files and deleting
 * them.
 */
namespace BelmeZa
{
	public interface IAssetBundleWriter
	{
		void WriteOnDisk(string filePath, byte[] bytes);
		void Move(string aFilePath, string aDestinationPath);
		void Delete(string aFilePath);
	}
}
