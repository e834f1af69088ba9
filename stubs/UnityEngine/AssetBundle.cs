// Engine stand-in for Unity's AssetBundle. Its container is the stand-in's own, in the plainest form,
// written with System.IO.BinaryWriter (little-endian; a string is its UTF-8 byte count as a 7-bit
// encoded int, then those bytes):
//   the 4 ASCII bytes "UABF" | int32 entry count | per entry: string name | int32 byte count | the bytes
// Each entry is one asset: LoadAsset(name, type) gives it back as a TextAsset of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Named assets read from downloaded bytes (WWW.assetBundle).
	/// </summary>
	public class AssetBundle
	{
		private const string MAGIC = "UABF";

		private Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>();
		private readonly Dictionary<string, TextAsset> m_Loaded = new Dictionary<string, TextAsset>();

		private AssetBundle()
		{
		}

		/// <summary>
		/// Reads the container; throws InvalidDataException when aData is not one (aSource names it).
		/// </summary>
		internal static AssetBundle FromBytes(byte[] aData, string aSource)
		{
			AssetBundle lBundle = new AssetBundle();
			try
			{
				using (BinaryReader lReader = new BinaryReader(new MemoryStream(aData), Encoding.UTF8))
				{
					if (Encoding.ASCII.GetString(lReader.ReadBytes(MAGIC.Length)) != MAGIC)
					{
						throw new InvalidDataException("Not an asset bundle: " + aSource);
					}
					int lCount = lReader.ReadInt32();
					for (int i = 0; i < lCount; ++i)
					{
						string lName = lReader.ReadString();
						int lLength = lReader.ReadInt32();
						byte[] lBytes = lReader.ReadBytes(lLength);
						if (lBytes.Length != lLength)
						{
							throw new EndOfStreamException();
						}
						lBundle.m_Entries[lName] = lBytes;
					}
				}
			}
			catch (Exception lException) when (!(lException is InvalidDataException))
			{
				throw new InvalidDataException("Damaged asset bundle: " + aSource, lException);
			}
			return lBundle;
		}

		/// <summary>
		/// The entry aName as a TextAsset (the same object on each call), or null when the bundle has no
		/// such entry, a TextAsset is not an aType, or the bundle was unloaded.
		/// </summary>
		public Object LoadAsset(string aName, Type aType)
		{
			byte[] lBytes;
			if (m_Entries == null || aName == null || !m_Entries.TryGetValue(aName, out lBytes))
			{
				return null;
			}
			if (aType != null && !aType.IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			TextAsset lAsset;
			if (!m_Loaded.TryGetValue(aName, out lAsset))
			{
				lAsset = new TextAsset(lBytes);
				lAsset.name = aName;
				m_Loaded[aName] = lAsset;
			}
			return Resources.Loaded(lAsset);
		}

		/// <summary>
		/// Frees the entries; with aUnloadAllLoadedObjects the assets already loaded are destroyed too.
		/// </summary>
		public void Unload(bool aUnloadAllLoadedObjects)
		{
			if (aUnloadAllLoadedObjects)
			{
				foreach (TextAsset lAsset in m_Loaded.Values)
				{
					Object.DestroyImmediate(lAsset);
				}
			}
			m_Loaded.Clear();
			m_Entries = null;
		}
	}
}
