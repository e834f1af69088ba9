// Stand-in for the binary serializer library (OptimizedSerialization): serializer of a collection of IOptzSerializable objects.
using System.Collections.Generic;
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Writes and reads a collection of IOptzSerializable objects, each with its CurVersion; null
	/// collections and null elements round-trip.
	/// </summary>
	public abstract class OptzSerializerClass<TColl, TElem> where TColl : class, ICollection<TElem>, new() where TElem : IOptzSerializable
	{
		/// <summary>
		/// Writes aValue.
		/// </summary>
		public static void Write(BinaryWriter aOutput, TColl aValue)
		{
			OptzFormat.WriteCollection(aOutput, aValue, OptzFormat.WriteClass);
		}

		/// <summary>
		/// Reads a collection written by Write into aValue.
		/// </summary>
		public static void Read(BinaryReader aInput, ref TColl aValue)
		{
			aValue = OptzFormat.ReadCollection<TColl, TElem>(aInput, OptzFormat.ReadClass<TElem>);
		}
	}
}
