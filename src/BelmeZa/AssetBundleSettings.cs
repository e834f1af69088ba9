/*
 * A Unity settings asset naming the bundle root and file, an app version and the bundles to
 * include.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelmeZa
{
	public class AssetBundleSettings : ScriptableObject
	{
		public string m_AssetsBundleRoot = string.Empty;
		public string m_AssetsBundleName = "AssetsBundle-WindowsStandalone.bytes";
		public int mAppVersion = 0;

		public List<string> m_IncludedAssetbundles = new List<string>();
	}
}
