/*
 * Contract for reading free storage space and checking a required size.
 */
#pragma warning disable 1591

namespace ObreVik
{
	public interface IStorageCheck
	{
		long GetFreeSpace();
		bool HasFreeSpace(int aRequiredSize);
	}
}

#pragma warning restore 1591
