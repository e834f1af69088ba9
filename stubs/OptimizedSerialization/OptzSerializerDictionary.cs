// Stand-in for the binary serializer library (OptimizedSerialization): serializer of a dictionary of plain keys and values.
using System.Collections.Generic;
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Writes and reads a dictionary whose keys and values are plain values; a null dictionary
	/// round-trips.
	/// </summary>
	public abstract class OptzSerializer<TDict, TKey, TValue> where TDict : class, IDictionary<TKey, TValue>, new()
	{
		/// <summary>
		/// Writes aValue.
		/// </summary>
		public static void Write(BinaryWriter aOutput, TDict aValue)
		{
			OptzFormat.WriteDictionary(aOutput, aValue, OptzFormat.WriteValue, OptzFormat.WriteValue);
		}

		/// <summary>
		/// Reads a dictionary written by Write.
		/// </summary>
		public static void Read(BinaryReader aInput, out TDict aValue)
		{
			aValue = OptzFormat.ReadDictionary<TDict, TKey, TValue>(aInput, OptzFormat.ReadValue<TKey>, OptzFormat.ReadValue<TValue>);
		}
	}
}
