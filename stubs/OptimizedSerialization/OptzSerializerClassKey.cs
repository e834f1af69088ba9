// Stand-in for the binary serializer library (OptimizedSerialization): serializer of a dictionary with IOptzSerializable keys.
using System.Collections.Generic;
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Writes and reads a dictionary of IOptzSerializable keys and plain values.
	/// </summary>
	public abstract class OptzSerializerClassKey<TDict, TKey, TValue> where TDict : class, IDictionary<TKey, TValue>, new() where TKey : IOptzSerializable
	{
		/// <summary>
		/// Writes aValue.
		/// </summary>
		public static void Write(BinaryWriter aOutput, TDict aValue)
		{
			OptzFormat.WriteDictionary(aOutput, aValue, OptzFormat.WriteClass, OptzFormat.WriteValue);
		}

		/// <summary>
		/// Reads a dictionary written by Write into aValue.
		/// </summary>
		public static void Read(BinaryReader aInput, ref TDict aValue)
		{
			aValue = OptzFormat.ReadDictionary<TDict, TKey, TValue>(aInput, OptzFormat.ReadClass<TKey>, OptzFormat.ReadValue<TValue>);
		}
	}
}
