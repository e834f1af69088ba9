// Stand-in for the binary serializer library (OptimizedSerialization): the by-reference read of a collection of plain values.
using System.Collections.Generic;
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Base of OptzSerializer&lt;TColl, TElem&gt; holding the ref form of Read.
	/// </summary>
	public abstract class OptzSerializerRef<TColl, TElem> where TColl : class, ICollection<TElem>, new()
	{
		/// <summary>
		/// Reads a collection written by OptzSerializer&lt;TColl, TElem&gt;.Write into aValue (null if
		/// null was written).
		/// </summary>
		public static void Read(BinaryReader aInput, ref TColl aValue)
		{
			aValue = OptzFormat.ReadCollection<TColl, TElem>(aInput, OptzFormat.ReadValue<TElem>);
		}
	}
}
