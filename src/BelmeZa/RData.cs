using System;
using System.Collections;
using System.IO;
using ObreVik.Reflection;
using OptimizedSerialization;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// Serialized reference to an asset, found by its Resources path or inside an asset bundle, and
    /// loaded through the loader registered with Data. Two references to the same asset (same GUID)
    /// are equal. Asset bundle manifests and indexes store it through IOptzSerializable.
    /// </summary>
    [Serializable]
    public class RData : IOptzSerializable
    {
        [SerializeField]
        private string m_GUID = string.Empty;

        [SerializeField]
        private string m_Name = string.Empty;

        [SerializeField]
        private string m_ResourcesName = string.Empty;

        [SerializeField]
        private string m_AssetBundleName = string.Empty;

        [SerializeField]
        private string m_TypeName = string.Empty;

        [NonSerialized]
        private Type m_Type;

        [NonSerialized]
        private UnityEngine.Object m_Target;

        public RData()
        {
        }

        /// <summary>
        /// aTypeName is the full name of the asset's type (e.g. UnityEngine.GameObject).
        /// </summary>
        public RData(string aGUID, string aName, string aResourcesName, string aAssetBundleName, string aTypeName)
        {
            m_GUID = aGUID;
            m_Name = aName;
            m_ResourcesName = aResourcesName;
            m_AssetBundleName = aAssetBundleName;
            m_TypeName = aTypeName;
        }

        #region Properties
        /// <summary>
        /// The asset's identity: equality and hashing use it alone.
        /// </summary>
        public string GUID { get { return m_GUID; } }

        public string name { get { return m_Name; } }

        /// <summary>
        /// The path under a Resources folder, without extension.
        /// </summary>
        public string ResourcesName { get { return m_ResourcesName; } }

        /// <summary>
        /// The asset's name inside its asset bundle.
        /// </summary>
        public string AssetBundleName { get { return m_AssetBundleName; } }

        public string TypeName { get { return m_TypeName; } }

        /// <summary>
        /// The asset's type, looked up by TypeName in the loaded assemblies; null when none has it.
        /// </summary>
        public Type type
        {
            get
            {
                if (m_Type == null && string.IsNullOrEmpty(m_TypeName) == false)
                {
                    m_Type = Type.GetType(m_TypeName);
                    foreach (var _Assembly in AssemblyDomain.GetAssemblies())
                    {
                        if (m_Type != null)
                        {
                            break;
                        }
                        m_Type = _Assembly.GetType(m_TypeName);
                    }
                }
                return m_Type;
            }
        }

        /// <summary>
        /// False, with the loader's message logged, when the registered loader can't give the asset
        /// yet; always true without a loader.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                IDataLoader _Loader = Data.Loader;
                string _Error = null;
                if (_Loader == null || _Loader.IsAvailable(this, out _Error))
                {
                    return true;
                }
                Debug.LogWarning(_Error);
                return false;
            }
        }

        /// <summary>
        /// The asset: the one Load brought, or else fetched at once from the loader (or Resources).
        /// </summary>
        public UnityEngine.Object target
        {
            get
            {
                if (m_Target == null)
                {
                    IDataLoader _Loader = Data.Loader;
                    m_Target = _Loader != null ? _Loader.GetResources(this) : Resources.Load(m_ResourcesName, type);
                }
                return m_Target;
            }
        }
        #endregion

        #region Methods
        public bool TypeExists()
        {
            return type != null;
        }

        /// <summary>
        /// Starts loading the asset on the registered loader and returns its coroutine; without a
        /// loader the asset is read from Resources at once and null is returned (yielding it waits
        /// one frame).
        /// </summary>
        public Coroutine Load()
        {
            IDataLoader _Loader = Data.Loader;
            if (_Loader == null)
            {
                m_Target = Resources.Load(m_ResourcesName, type);
                return null;
            }
            MonoBehaviour _Host = _Loader.GetInstance();
            return _Host.StartCoroutine(LoadRoutine(_Host, _Loader));
        }

        /// <summary>
        /// Drops the loaded asset; target loads it again when read.
        /// </summary>
        public void Dispose()
        {
            m_Target = null;
        }

        public static bool IsNullOrEmpty(RData aData)
        {
            return aData == null || string.IsNullOrEmpty(aData.m_GUID);
        }

        public override bool Equals(object aOther)
        {
            RData _Other = aOther as RData;
            return _Other != null && (_Other.m_GUID ?? string.Empty) == (m_GUID ?? string.Empty);
        }

        public override int GetHashCode()
        {
            return (m_GUID ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("RData {0} (GUID {1}, type {2}, Resources \"{3}\", bundle \"{4}\")",
                m_Name, m_GUID, m_TypeName, m_ResourcesName, m_AssetBundleName);
        }

        private IEnumerator LoadRoutine(MonoBehaviour aHost, IDataLoader aLoader)
        {
            Coroutine<UnityEngine.Object> _Routine = aHost.StartCoroutine<UnityEngine.Object>(aLoader.LoadResources(this));
            yield return _Routine.coroutine;
            m_Target = _Routine.Value;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Layout version 0: GUID, name, Resources path, bundle name, type name.
        /// </summary>
        public int CurVersion { get { return 0; } }

        IOptzSerializable IOptzSerializable.ReadBinary(BinaryReader aInput, int aVersion)
        {
            OptzSerializer<string>.Read(aInput, ref m_GUID);
            OptzSerializer<string>.Read(aInput, ref m_Name);
            OptzSerializer<string>.Read(aInput, ref m_ResourcesName);
            OptzSerializer<string>.Read(aInput, ref m_AssetBundleName);
            OptzSerializer<string>.Read(aInput, ref m_TypeName);
            return this;
        }

        void IOptzSerializable.WriteBinary(BinaryWriter aOutput)
        {
            OptzSerializer<string>.Write(aOutput, m_GUID);
            OptzSerializer<string>.Write(aOutput, m_Name);
            OptzSerializer<string>.Write(aOutput, m_ResourcesName);
            OptzSerializer<string>.Write(aOutput, m_AssetBundleName);
            OptzSerializer<string>.Write(aOutput, m_TypeName);
        }
        #endregion
    }
}
