// Stand-in for the binary serializer library (OptimizedSerialization): serializer of one IOptzSerializable object.
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Writes and reads one IOptzSerializable object with its CurVersion; null round-trips.
	/// </summary>
	public abstract class OptzSerializerClass<T> where T : IOptzSerializable
	{
		/// <summary>
		/// Writes aValue and its CurVersion.
		/// </summary>
		public static void Write(BinaryWriter aOutput, T aValue)
		{
			OptzFormat.WriteClass(aOutput, aValue);
		}

		/// <summary>
		/// Reads an object written by Write: a new T reads its fields at the stored version.
		/// </summary>
		public static void Read(BinaryReader aInput, out T aValue)
		{
			aValue = OptzFormat.ReadClass<T>(aInput);
		}
	}
}
