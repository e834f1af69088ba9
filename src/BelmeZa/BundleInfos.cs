/*
 * Describes one asset bundle entry: its path, version, size and MD5, and whether it is tied to a
 * streamed scene, along with that scene's size and MD5. It also holds a validity flag and the
 * BundleData items the bundle contains. ReadBinary and WriteBinary handle the fields one by one in
 * the same order, including the validity flag. GetKeyName derives a key from the path by dropping
 * its last dash-separated part.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Object =  System.Object;
using BelmeZa;
using OptimizedSerialization;

namespace BelmeZa
{
	[Serializable]
	public class BundleInfos : IOptzSerializable
	{
		public string m_Path = null;
		public int m_Version = 0;
		public int m_Size = 0;
		public string m_MD5 = null;
		public bool m_LinkedToStreamedScene = false;
		public int m_StreamedSceneSize = 0;
		public string m_SceneMD5 = null;
		public List<BundleData> m_BundleData = new List<BundleData>();
		
		/// <summary>
		/// Set through Valid and stored in the binary form, so a deserialized entry keeps the
		/// validity it was saved with.
		/// </summary>
		private bool m_IsValid = false;
		
		public int CurVersion { get { return 0; } } 
		
		public BundleInfos()
		{
		}
		
		public BundleInfos(String a_Path, int a_Version, int a_Size, String a_MD5,
			bool a_LinkedToStreamedScene, int a_StreamedSceneSize, String a_SceneMD5)
		{
			m_Path = a_Path;
			m_Version = a_Version;
			m_Size = a_Size;
			m_MD5 = a_MD5;
			m_LinkedToStreamedScene = a_LinkedToStreamedScene;
			m_StreamedSceneSize = a_StreamedSceneSize;
			m_SceneMD5 = a_SceneMD5;
			m_BundleData = new List<BundleData>();
		}
		
		public BundleInfos(String a_Path, int a_Version, int a_Size, String a_MD5,
			bool a_LinkedToStreamedScene, int a_StreamedSceneSize, String a_SceneMD5, List<BundleData> a_BundleDataList) : this(a_Path, a_Version, a_Size, a_MD5, a_LinkedToStreamedScene, a_StreamedSceneSize, a_SceneMD5)
		{
			// Copies the given items into this entry's own list, leaving out nulls.
			SetBundleDataList(a_BundleDataList);
		}
		
		public void SetBundleDataList(List<BundleData> aBundleDataList)
		{
			// Clearing first makes repeated calls replace the contents rather than append to them;
			// a null list argument throws when enumerated.
			m_BundleData.Clear();
			foreach (BundleData v_BundleData in aBundleDataList)
			{
				if (v_BundleData != null)
					m_BundleData.Add(v_BundleData);
			}
		}
		
		public String GetKeyName()
		{
			// Splits on every dash and rejoins all parts but the last. For example,
			// "ui-main-android" gives "ui-main". A path with no dash yields one part, so index
			// Length - 2 is -1 and throws, and a null path throws at Split.
			string[] v_Args = m_Path.Split(new string[] { "-" }, StringSplitOptions.None);
			System.Text.StringBuilder v_Builder = new System.Text.StringBuilder();
			
			for(int i = 0; i < v_Args.Length - 2; i++)
			{
				v_Builder.Append(v_Args[i]);
				v_Builder.Append("-");
			}
			
			v_Builder.Append(v_Args[v_Args.Length - 2]);
			
			return v_Builder.ToString();
		}
		
		public bool Valid
		{
			get { return m_IsValid; }
			set
			{
				m_IsValid = value;
			}
		}
		
		IOptzSerializable IOptzSerializable.ReadBinary(BinaryReader aInput, int aVersion)
		{
			OptzSerializer<string>.Read(aInput, ref m_Path);
			OptzSerializer<int>.Read(aInput, ref m_Version);
			OptzSerializer<int>.Read(aInput, ref m_Size);
			OptzSerializer<string>.Read(aInput, ref m_MD5);
			OptzSerializer<bool>.Read(aInput, ref m_LinkedToStreamedScene);
			// The validity flag sits between the streamed-scene flag and size; moving it in only
			// one of the two methods would misalign every later field.
			OptzSerializer<bool>.Read(aInput, ref m_IsValid);
			OptzSerializer<int>.Read(aInput, ref m_StreamedSceneSize);
			OptzSerializer<string>.Read(aInput, ref m_SceneMD5);
			OptzSerializerClass<List<BundleData>, BundleData>.Read(aInput, ref m_BundleData);
			return this;
		}
		
		void IOptzSerializable.WriteBinary(BinaryWriter aOutput)
		{
			OptzSerializer<string>.Write(aOutput, m_Path);
			OptzSerializer<int>.Write(aOutput, m_Version);
			OptzSerializer<int>.Write(aOutput, m_Size);
			OptzSerializer<string>.Write(aOutput, m_MD5);
			OptzSerializer<bool>.Write(aOutput, m_LinkedToStreamedScene);
			OptzSerializer<bool>.Write(aOutput, m_IsValid);
			OptzSerializer<int>.Write(aOutput, m_StreamedSceneSize);
			OptzSerializer<string>.Write(aOutput, m_SceneMD5);
			OptzSerializerClass<List<BundleData>, BundleData>.Write(aOutput, m_BundleData);
		}
	}
}
