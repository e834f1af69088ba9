/*
 * Names the two byte orders, little-endian and big-endian.
 */
#pragma warning disable 1591

namespace ObreVik.IO
{
	public enum Endianness
	{
		LittleEndian,
		BigEndian
	}
}

#pragma warning restore 1591
