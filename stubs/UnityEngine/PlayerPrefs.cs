// Engine stand-in (Unity): PlayerPrefs, string preferences kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// String preferences kept in the file PlayerPrefs.dat under Application.persistentDataPath:
	/// each change is written at once, and the file is read again whenever persistentDataPath
	/// points elsewhere.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FILE_NAME = "PlayerPrefs.dat";

		private static Dictionary<string, string> s_Values = new Dictionary<string, string>();
		private static string s_LoadedFile;

		/// <summary>
		/// Sets the string stored under aKey and writes the file.
		/// </summary>
		public static void SetString(string aKey, string aValue)
		{
			Values[aKey] = aValue;
			Store();
		}

		/// <summary>
		/// The string stored under aKey, or "" when there is none.
		/// </summary>
		public static string GetString(string aKey)
		{
			return GetString(aKey, string.Empty);
		}

		/// <summary>
		/// The string stored under aKey, or aDefaultValue when there is none.
		/// </summary>
		public static string GetString(string aKey, string aDefaultValue)
		{
			string lValue;
			return Values.TryGetValue(aKey, out lValue) ? lValue : aDefaultValue;
		}

		/// <summary>
		/// True when a value is stored under aKey.
		/// </summary>
		public static bool HasKey(string aKey)
		{
			return Values.ContainsKey(aKey);
		}

		/// <summary>
		/// Removes aKey and its value and writes the file.
		/// </summary>
		public static void DeleteKey(string aKey)
		{
			if (Values.Remove(aKey))
			{
				Store();
			}
		}

		private static string FilePath
		{
			get { return System.IO.Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		/// <summary>
		/// The values of the file under the current persistentDataPath, read on first use there.
		/// </summary>
		private static Dictionary<string, string> Values
		{
			get
			{
				string lFile = FilePath;
				if (lFile != s_LoadedFile)
				{
					s_Values = Load(lFile);
					s_LoadedFile = lFile;
				}

				return s_Values;
			}
		}

		/// <summary>
		/// File format: an int count, then each key and value as length-prefixed UTF-8 strings.
		/// </summary>
		private static Dictionary<string, string> Load(string aFile)
		{
			Dictionary<string, string> lValues = new Dictionary<string, string>();
			if (!System.IO.File.Exists(aFile))
			{
				return lValues;
			}

			using (BinaryReader lReader = new BinaryReader(System.IO.File.OpenRead(aFile)))
			{
				int lCount = lReader.ReadInt32();
				for (int i = 0; i < lCount; i++)
				{
					string lKey = lReader.ReadString();
					lValues[lKey] = lReader.ReadString();
				}
			}

			return lValues;
		}

		private static void Store()
		{
			using (BinaryWriter lWriter = new BinaryWriter(System.IO.File.Create(s_LoadedFile)))
			{
				lWriter.Write(s_Values.Count);
				foreach (KeyValuePair<string, string> lPair in s_Values)
				{
					lWriter.Write(lPair.Key);
					lWriter.Write(lPair.Value);
				}
			}
		}
	}
}
