// Stand-in for the binary serializer library (OptimizedSerialization): the wire format shared by its serializers.
using System;
using System.Collections.Generic;
using System.IO;

namespace OptimizedSerialization
{
	/// <summary>
	/// The wire format. int: 4 bytes little endian; bool: 1 byte (0 or 1); string: a presence byte
	/// (0 = null, 1 = set) then the length-prefixed UTF-8 text; byte[]: an int length (-1 = null) then
	/// the bytes; collection: an int count (-1 = null) then the elements; class: a presence byte, then
	/// CurVersion as an int, then the object's own fields. Anything else read throws.
	/// </summary>
	internal static class OptzFormat
	{
		#region Values
		/// <summary>
		/// Writes a value of one of the plain types: int, bool, string, byte[].
		/// </summary>
		public static void WriteValue<T>(BinaryWriter aOutput, T aValue)
		{
			object lValue = aValue;

			if (typeof(T) == typeof(int))
			{
				aOutput.Write((int)lValue);
			}
			else if (typeof(T) == typeof(bool))
			{
				aOutput.Write((bool)lValue);
			}
			else if (typeof(T) == typeof(string))
			{
				WritePresence(aOutput, lValue);
				if (lValue != null)
				{
					aOutput.Write((string)lValue);
				}
			}
			else if (typeof(T) == typeof(byte[]))
			{
				byte[] lBytes = (byte[])lValue;
				WriteCount(aOutput, lBytes == null ? -1 : lBytes.Length);
				if (lBytes != null)
				{
					aOutput.Write(lBytes);
				}
			}
			else
			{
				throw new NotSupportedException("OptzSerializer can't write values of type " + typeof(T).FullName);
			}
		}

		/// <summary>
		/// Reads a value written by WriteValue.
		/// </summary>
		public static T ReadValue<T>(BinaryReader aInput)
		{
			object lValue;

			if (typeof(T) == typeof(int))
			{
				lValue = aInput.ReadInt32();
			}
			else if (typeof(T) == typeof(bool))
			{
				lValue = ReadFlag(aInput);
			}
			else if (typeof(T) == typeof(string))
			{
				lValue = ReadFlag(aInput) ? aInput.ReadString() : null;
			}
			else if (typeof(T) == typeof(byte[]))
			{
				int lCount = ReadCount(aInput);
				lValue = lCount < 0 ? null : ReadExactly(aInput, lCount);
			}
			else
			{
				throw new NotSupportedException("OptzSerializer can't read values of type " + typeof(T).FullName);
			}

			return (T)lValue;
		}
		#endregion

		#region Classes
		/// <summary>
		/// Writes the presence byte, CurVersion and the object's fields.
		/// </summary>
		public static void WriteClass<T>(BinaryWriter aOutput, T aValue) where T : IOptzSerializable
		{
			WritePresence(aOutput, aValue);
			if (aValue != null)
			{
				aOutput.Write(aValue.CurVersion);
				aValue.WriteBinary(aOutput);
			}
		}

		/// <summary>
		/// Reads an object written by WriteClass: a new instance reads its fields at the stored version.
		/// </summary>
		public static T ReadClass<T>(BinaryReader aInput) where T : IOptzSerializable
		{
			if (!ReadFlag(aInput))
			{
				return default(T);
			}

			int lVersion = aInput.ReadInt32();
			T lValue = (T)Activator.CreateInstance(typeof(T), true);

			return (T)lValue.ReadBinary(aInput, lVersion);
		}
		#endregion

		#region Collections
		/// <summary>
		/// Writes the count (-1 for null) then each element.
		/// </summary>
		public static void WriteCollection<TElem>(BinaryWriter aOutput, ICollection<TElem> aValue, Action<BinaryWriter, TElem> aWriteElem)
		{
			WriteCount(aOutput, aValue == null ? -1 : aValue.Count);
			if (aValue != null)
			{
				foreach (TElem lElem in aValue)
				{
					aWriteElem(aOutput, lElem);
				}
			}
		}

		/// <summary>
		/// Reads a collection written by WriteCollection into a new TColl.
		/// </summary>
		public static TColl ReadCollection<TColl, TElem>(BinaryReader aInput, Func<BinaryReader, TElem> aReadElem) where TColl : class, ICollection<TElem>, new()
		{
			int lCount = ReadCount(aInput);
			if (lCount < 0)
			{
				return null;
			}

			TColl lValue = new TColl();
			for (int i = 0; i < lCount; i++)
			{
				lValue.Add(aReadElem(aInput));
			}

			return lValue;
		}

		/// <summary>
		/// Writes the count (-1 for null) then each key followed by its value.
		/// </summary>
		public static void WriteDictionary<TKey, TValue>(BinaryWriter aOutput, IDictionary<TKey, TValue> aValue, Action<BinaryWriter, TKey> aWriteKey, Action<BinaryWriter, TValue> aWriteValue)
		{
			WriteCount(aOutput, aValue == null ? -1 : aValue.Count);
			if (aValue != null)
			{
				foreach (KeyValuePair<TKey, TValue> lPair in aValue)
				{
					aWriteKey(aOutput, lPair.Key);
					aWriteValue(aOutput, lPair.Value);
				}
			}
		}

		/// <summary>
		/// Reads a dictionary written by WriteDictionary into a new TDict; a repeated key throws.
		/// </summary>
		public static TDict ReadDictionary<TDict, TKey, TValue>(BinaryReader aInput, Func<BinaryReader, TKey> aReadKey, Func<BinaryReader, TValue> aReadValue) where TDict : class, IDictionary<TKey, TValue>, new()
		{
			int lCount = ReadCount(aInput);
			if (lCount < 0)
			{
				return null;
			}

			TDict lValue = new TDict();
			for (int i = 0; i < lCount; i++)
			{
				TKey lKey = aReadKey(aInput);
				lValue.Add(lKey, aReadValue(aInput));
			}

			return lValue;
		}
		#endregion

		#region Counts and flags
		/// <summary>
		/// Writes a count, -1 standing for null.
		/// </summary>
		public static void WriteCount(BinaryWriter aOutput, int aCount)
		{
			aOutput.Write(aCount);
		}

		/// <summary>
		/// Reads a count: -1 for null; a count below -1 or beyond the bytes left throws, since each
		/// element takes at least one byte.
		/// </summary>
		public static int ReadCount(BinaryReader aInput)
		{
			int lCount = aInput.ReadInt32();
			Stream lStream = aInput.BaseStream;

			if (lCount < -1 || (lStream.CanSeek && lCount > lStream.Length - lStream.Position))
			{
				throw new InvalidDataException("OptzSerializer: bad count " + lCount);
			}

			return lCount;
		}

		private static void WritePresence(BinaryWriter aOutput, object aValue)
		{
			aOutput.Write(aValue != null);
		}

		private static bool ReadFlag(BinaryReader aInput)
		{
			byte lFlag = aInput.ReadByte();

			if (lFlag > 1)
			{
				throw new InvalidDataException("OptzSerializer: bad flag byte " + lFlag);
			}

			return lFlag == 1;
		}

		private static byte[] ReadExactly(BinaryReader aInput, int aCount)
		{
			byte[] lBytes = aInput.ReadBytes(aCount);

			if (lBytes.Length != aCount)
			{
				throw new EndOfStreamException();
			}

			return lBytes;
		}
		#endregion
	}
}
