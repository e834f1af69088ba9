// Stand-in for the binary serializer library (OptimizedSerialization): the by-reference read of a plain value.
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Base of OptzSerializer&lt;T&gt; holding the ref form of Read (an out and a ref overload can't share
	/// one class).
	/// </summary>
	public abstract class OptzSerializerRef<T>
	{
		/// <summary>
		/// Reads a value written by OptzSerializer&lt;T&gt;.Write into aValue.
		/// </summary>
		public static void Read(BinaryReader aInput, ref T aValue)
		{
			aValue = OptzFormat.ReadValue<T>(aInput);
		}
	}
}
