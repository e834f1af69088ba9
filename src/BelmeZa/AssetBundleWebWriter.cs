/*
 * An IAssetBundleWriter whose write, move and delete methods do nothing, so using it changes no
 * files.
 */
using System;
using System.IO;
using ObreVik;
using Directory = ObreVik.IO.Directory;
using File = ObreVik.IO.File;
using UnityEngine;

namespace BelmeZa
{
	public class AssetBundleWebWriter : IAssetBundleWriter
	{
		public void WriteOnDisk(String filePath, byte[] bytes)
		{
		
		}

		public void Move(string aFilePath, string aDestinationPath)
		{
		}

		public void Delete(string aFilePath)
		{
		}
	}
}
