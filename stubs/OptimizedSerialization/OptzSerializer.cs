// Stand-in for the binary serializer library (OptimizedSerialization): serializer of a plain value (int, bool, string, byte[]).
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Writes and reads one plain value; a null string round-trips.
	/// </summary>
	public abstract class OptzSerializer<T> : OptzSerializerRef<T>
	{
		/// <summary>
		/// Writes aValue.
		/// </summary>
		public static void Write(BinaryWriter aOutput, T aValue)
		{
			OptzFormat.WriteValue(aOutput, aValue);
		}

		/// <summary>
		/// Reads a value written by Write.
		/// </summary>
		public static void Read(BinaryReader aInput, out T aValue)
		{
			aValue = OptzFormat.ReadValue<T>(aInput);
		}
	}
}
