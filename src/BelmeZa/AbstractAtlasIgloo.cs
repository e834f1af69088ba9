/*
 * Maps keys of type T to atlas RData entries and resolves an integer index to a loaded AtlasData.
 * It pairs the two serialized lists by index into a dictionary after every deserialization, or on
 * first lookup when the dictionary is still missing.
 */
using System.Collections.Generic;
using BelmeZa.Extension.Dotnet;
using UnityEngine;

namespace BelmeZa
{
	[System.Serializable]
	public abstract class AbstractAtlasIgloo<T> : ScriptableObject, IAtlasIgloo, ISerializationCallbackReceiver
	{
		[SerializeField]
		public List<T> m_Resolutions = new List<T>();

		[SerializeField]
		public List<RData> m_AtlasDatas = new List<RData>();

		public Dictionary<T, RData> m_AtlasByRes;

		public RData this[T aKey]
		{
			get
			{
				return m_AtlasByRes[aKey];
			}
		}

		string IAtlasIgloo.name
		{
			get
			{
				return this.name;
			}
		}

		public RData GetEntry(int aEnumIndex)
		{
			if (m_AtlasByRes.IsNullExt())
			{
				Rebuild();
			}
			RData value;
			// The int is boxed and then unboxed as T, which succeeds only when T is int or an enum
			// backed by int; any other T throws InvalidCastException. A key that is not present
			// leaves value null.
			m_AtlasByRes.TryGetValue((T)(object)aEnumIndex, out value);
			return value;
		}

		public AtlasData GetAtlasData(int aEnumIndex)
		{
			RData entry = GetEntry(aEnumIndex);
			if (entry.IsNullExt())
			{
				return null;
			}
			if (!entry.IsAvailable)
			{
				return null;
			}
			return (AtlasData)entry.target;
		}

		public void OnAfterDeserialize()
		{
			Rebuild();
		}

		public void Rebuild()
		{
			// Pairing stops at the shorter list, so 3 resolutions with 2 atlas entries map only
			// the first 2. A duplicate resolution makes Add throw.
			int count = Mathf.Min(m_Resolutions.Count, m_AtlasDatas.Count);
			m_AtlasByRes = new Dictionary<T, RData>(count);
			for (int i = 0; i < count; i++)
			{
				m_AtlasByRes.Add(m_Resolutions[i], m_AtlasDatas[i]);
			}
		}

		public List<RData> AllAtlasRData
		{
			get
			{
				return new List<RData>(m_AtlasDatas);
			}
		}

		public void OnBeforeSerialize() { }

		public AtlasData GetMainAtlasData()
		{
			return GetAtlasData(0);
		}
	}
}
