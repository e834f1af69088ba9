using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BelmeZa
{
	/// <summary>
	/// Encryption of the save files: AES-256 in CBC mode with PKCS7 padding, a fresh random IV written
	/// in front of the cipher text, and the key derived from a fixed pass phrase. Decrypt is the exact
	/// inverse of Encrypt.
	/// </summary>
	public static class EncryptData
	{
		#region Constants
		private const string PASS_PHRASE = @"BelmeZa.SaveFile.v1";
		/// <summary>
		/// The IV size, which is also the AES block size: a file is the IV then whole blocks.
		/// </summary>
		private const int IV_SIZE = 16;
		#endregion

		private static readonly byte[] s_Key = CreateKey();

		/// <summary>
		/// Encrypts what is left of aSource (from its position) and writes the IV and cipher text to
		/// aDestination. Neither stream is closed.
		/// </summary>
		public static void Encrypt(Stream aSource, Stream aDestination)
		{
			byte[] lPlain = ReadToEnd(aSource);

			using (Aes lAes = CreateAes())
			{
				lAes.GenerateIV();
				using (ICryptoTransform lEncryptor = lAes.CreateEncryptor())
				{
					byte[] lCipher = lEncryptor.TransformFinalBlock(lPlain, 0, lPlain.Length);
					aDestination.Write(lAes.IV, 0, IV_SIZE);
					aDestination.Write(lCipher, 0, lCipher.Length);
				}
			}
		}

		/// <summary>
		/// Decrypts what is left of aSource (written by Encrypt) into aDestination and leaves
		/// aDestination at position 0, ready to be read. Throws on a source that isn't an IV and whole
		/// blocks, or whose padding is bad.
		/// </summary>
		public static void Decrypt(Stream aSource, Stream aDestination)
		{
			byte[] lData = ReadToEnd(aSource);

			if (lData.Length < IV_SIZE * 2 || lData.Length % IV_SIZE != 0)
			{
				throw new InvalidDataException("Encrypted data of a bad length: " + lData.Length);
			}

			byte[] lIV = new byte[IV_SIZE];
			System.Array.Copy(lData, lIV, IV_SIZE);

			using (Aes lAes = CreateAes())
			{
				lAes.IV = lIV;
				using (ICryptoTransform lDecryptor = lAes.CreateDecryptor())
				{
					byte[] lPlain = lDecryptor.TransformFinalBlock(lData, IV_SIZE, lData.Length - IV_SIZE);
					aDestination.Write(lPlain, 0, lPlain.Length);
					aDestination.Position = 0;
				}
			}
		}

		private static Aes CreateAes()
		{
			Aes lAes = Aes.Create();
			lAes.Mode = CipherMode.CBC;
			lAes.Padding = PaddingMode.PKCS7;
			lAes.Key = s_Key;
			return lAes;
		}

		private static byte[] CreateKey()
		{
			using (SHA256 lSha = SHA256.Create())
			{
				return lSha.ComputeHash(Encoding.UTF8.GetBytes(PASS_PHRASE));
			}
		}

		private static byte[] ReadToEnd(Stream aSource)
		{
			using (MemoryStream lBuffer = new MemoryStream())
			{
				aSource.CopyTo(lBuffer);
				return lBuffer.ToArray();
			}
		}
	}
}
