/*
 * Pairs an RData value with an optional streamed-scene file name, and serializes both in a fixed
 * order through the OptimizedSerialization serializers.
 */
using System;
using Object = System.Object;
using System.IO;
using BelmeZa;
using OptimizedSerialization;

namespace BelmeZa
{
	[Serializable]
	public class BundleData : IOptzSerializable
	{
		public int CurVersion { get { return 0; } } 
		public RData m_RData;
		/// <summary>
		/// This is an empty string, not null, when the default or one-argument constructor is used.
		/// </summary>
		public string m_StreamedSceneFile = string.Empty;
		
		public BundleData()
		{
		}
		public BundleData(RData aRData)
		{
			m_RData = aRData;
		}
		public BundleData(RData aRData, string aStreamedSceneFile)
		{
			m_RData = aRData;
			m_StreamedSceneFile = aStreamedSceneFile;
		}
		
		IOptzSerializable IOptzSerializable.ReadBinary(BinaryReader aInput, int aVersion)
		{
			// Reading with out replaces the field with a new value, and the read order must match
			// WriteBinary.
			OptzSerializerClass<RData>.Read(aInput, out m_RData);
			OptzSerializer<string>.Read(aInput, ref m_StreamedSceneFile);
			return this;
		}
		
		void IOptzSerializable.WriteBinary(BinaryWriter aOutput)
		{
			OptzSerializerClass<RData>.Write(aOutput, m_RData);
			OptzSerializer<string>.Write(aOutput, m_StreamedSceneFile);
		}
	}
}
