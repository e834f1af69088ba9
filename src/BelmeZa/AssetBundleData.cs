/*
 * Holds an asset bundle manifest: per-bundle entries, a minimum app version, a bundle version, a
 * total byte size and a list of removed bundle names. It reads and writes these as binary through
 * the OptimizedSerialization serializers. m_TotalSize is stored rather than derived on read, so
 * call ComputeSize after changing the entries. FromBytes wraps a byte array in a reader and passes
 * it to FromStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelmeZa;
using OptimizedSerialization;

namespace BelmeZa
{
	[Serializable]
	public class AssetBundleData : IOptzSerializable
	{
		public List<BundleInfos> m_AssetBundleInfos = new List<BundleInfos>();
		public int m_MinimumAppVersion = 0;
		public int m_TotalSize = 0;
		public int m_BundleVersion = 0;
		/// <summary>
		/// Format version 1 added m_RemovedBundles, which ReadBinary checks.
		/// </summary>
		public int CurVersion { get { return 1; } }
		public List<String> m_RemovedBundles = new List<string>();
		
		public AssetBundleData()
		{
		}
		
		/// <summary>
		/// Adds each entry's bundle size and streamed-scene size; for example, entries of 100+20
		/// and 50+0 give 170.
		/// </summary>
		public void ComputeSize()
		{
			m_TotalSize = 0;
			for(int i = 0; i < m_AssetBundleInfos.Count; ++i)
			{
				m_TotalSize += m_AssetBundleInfos[i].m_Size;
				m_TotalSize += m_AssetBundleInfos[i].m_StreamedSceneSize;
			}
		}
		
		IOptzSerializable IOptzSerializable.ReadBinary(BinaryReader aInput, int aVersion)
		{
			// Fields are read back in sequence without tags, so this order must match WriteBinary
			// exactly.
			OptzSerializer<int>.Read(aInput, ref m_TotalSize);
			OptzSerializerClass<List<BundleInfos>, BundleInfos>.Read(aInput, ref m_AssetBundleInfos);
			OptzSerializer<int>.Read(aInput, ref m_MinimumAppVersion);
			OptzSerializer<int>.Read(aInput, ref m_BundleVersion);
			if(aVersion >= 1)
				OptzSerializer<List<string>,string>.Read(aInput,ref m_RemovedBundles);
			else
				m_RemovedBundles.Clear();
			return this;
		}
		
		void IOptzSerializable.WriteBinary(BinaryWriter aOutput)
		{
			OptzSerializer<int>.Write(aOutput, m_TotalSize);
			OptzSerializerClass<List<BundleInfos>, BundleInfos>.Write(aOutput, m_AssetBundleInfos);
			OptzSerializer<int>.Write(aOutput, m_MinimumAppVersion);
			OptzSerializer<int>.Write(aOutput, m_BundleVersion);
			OptzSerializer<List<string>,string>.Write(aOutput,m_RemovedBundles);
		}
		
		public static AssetBundleData FromBytes(byte[] a_Data)
		{
			using (MemoryStream v_Stream = new MemoryStream(a_Data))
			{
				using(BinaryReader v_BStream = new BinaryReader(v_Stream))
				{
					return FromStream(v_BStream);
				}
			}
		}
		
		public static AssetBundleData FromStream(BinaryReader aStream)
		{
			AssetBundleData v_BundleData = null;
			
			try
			{
				OptzSerializerClass<AssetBundleData>.Read(aStream, out v_BundleData);
			}
			catch
			{
				// Any exception while reading, such as truncated data, gives null, so callers must
				// check the result.
				return null;
			}
			return v_BundleData;
		}
	}
}
