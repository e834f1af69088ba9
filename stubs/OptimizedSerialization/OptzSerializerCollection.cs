// Stand-in for the binary serializer library (OptimizedSerialization): serializer of a collection of plain values.
using System.Collections.Generic;
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Writes and reads a collection (List, HashSet…) of plain values; a null collection round-trips.
	/// </summary>
	public abstract class OptzSerializer<TColl, TElem> : OptzSerializerRef<TColl, TElem> where TColl : class, ICollection<TElem>, new()
	{
		/// <summary>
		/// Writes aValue.
		/// </summary>
		public static void Write(BinaryWriter aOutput, TColl aValue)
		{
			OptzFormat.WriteCollection(aOutput, aValue, OptzFormat.WriteValue);
		}

		/// <summary>
		/// Reads a collection written by Write.
		/// </summary>
		public static void Read(BinaryReader aInput, out TColl aValue)
		{
			aValue = OptzFormat.ReadCollection<TColl, TElem>(aInput, OptzFormat.ReadValue<TElem>);
		}
	}
}
