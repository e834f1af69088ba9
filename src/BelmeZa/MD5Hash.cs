using System.Security.Cryptography;
using System.Text;

namespace BelmeZa
{
	/// <summary>
	/// MD5 checksums of downloaded packages, in the one form the manifest stores: 32 lowercase hex digits.
	/// </summary>
	public static class MD5Hash
	{
		/// <summary>
		/// MD5 of the given bytes as 32 lowercase hex digits.
		/// </summary>
		public static string GetHash(byte[] aData)
		{
			using (MD5 lMD5 = MD5.Create())
			{
				byte[] lHash = lMD5.ComputeHash(aData);
				StringBuilder lBuilder = new StringBuilder(lHash.Length * 2);
				foreach (byte lByte in lHash)
				{
					lBuilder.Append(lByte.ToString("x2"));
				}
				return lBuilder.ToString();
			}
		}

		/// <summary>
		/// True when the file exists and its MD5 is aHash; a missing file gives false.
		/// </summary>
		public static bool CompareHashToFile(string aHash, string aFilePath)
		{
			if (!System.IO.File.Exists(aFilePath))
			{
				return false;
			}
			return GetHash(System.IO.File.ReadAllBytes(aFilePath)) == aHash;
		}
	}
}
