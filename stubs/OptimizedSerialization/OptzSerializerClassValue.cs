// Stand-in for the binary serializer library (OptimizedSerialization): serializer of a dictionary with IOptzSerializable values.
using System.Collections.Generic;
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// Writes and reads a dictionary of plain keys and IOptzSerializable values.
	/// </summary>
	public abstract class OptzSerializerClassValue<TDict, TKey, TValue> where TDict : class, IDictionary<TKey, TValue>, new() where TValue : IOptzSerializable
	{
		/// <summary>
		/// Writes aValue.
		/// </summary>
		public static void Write(BinaryWriter aOutput, TDict aValue)
		{
			OptzFormat.WriteDictionary(aOutput, aValue, OptzFormat.WriteValue, OptzFormat.WriteClass);
		}

		/// <summary>
		/// Reads a dictionary written by Write into aValue.
		/// </summary>
		public static void Read(BinaryReader aInput, ref TDict aValue)
		{
			aValue = OptzFormat.ReadDictionary<TDict, TKey, TValue>(aInput, OptzFormat.ReadValue<TKey>, OptzFormat.ReadClass<TValue>);
		}
	}
}
