/*
 * Declares a check of whether a storage path has enough space for a given int-sized requirement.
 */
namespace BelmeZa
{
	public interface ISpaceCheck
	{
		bool CheckForSpace(string aStoragePath, int aRequiredSpace);
	}
}
