/*
 * Encrypts and decrypts strings with AES, using a key and IV derived from a password, and returns
 * Base64 text. It also produces lowercase hex MD5 digests, with or without an appended salt value.
 * The one-argument methods use the password given at construction, while the two-argument ones
 * take it per call. Each call derives the key and IV again from the password, so the same password
 * reproduces them.
 */
using Engine.PluginWrappers.SecurityData.Interfaces;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Engine.PluginWrappers.Cryptography.Controllers
{
	public class EncryptController : IEncryptController
	{
		private static readonly byte[] Salt = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
		/// <summary>
		/// Its decimal text is appended to the input in GetSaltMD5.
		/// </summary>
		private static readonly int SaltHash = 42;
		public const int KeySize = 256;
		public const int BlockSize = 128;
		private readonly string _password;

		public EncryptController(string password)
		{
			_password = password;
		}

		public string EncryptString(string original)
		{
			return EncryptString(original, _password);
		}

		public string DecryptString(string encrypt)
		{
			return DecryptString(encrypt, _password);
		}

		public string EncryptString(string original, string password)
		{
			using (var myAes = Aes.Create())
			{
				myAes.KeySize = KeySize;
				myAes.BlockSize = BlockSize;

				var passwordBytes = Encoding.UTF8.GetBytes(password);
				// PBKDF2 runs over the password with the static salt and 1000 iterations; the same
				// inputs yield the same byte stream, which is what lets DecryptString rebuild this
				// key and IV.
				var key = new Rfc2898DeriveBytes(passwordBytes, Salt, 1000);

				// Key and IV are consecutive reads from one derived stream: 256 / 8 = 32 bytes of
				// key, then 128 / 8 = 16 bytes of IV.
				myAes.Key = key.GetBytes(myAes.KeySize / 8);
				myAes.IV = key.GetBytes(myAes.BlockSize / 8);

				byte[] encrypted = EncryptStringToBytes_Aes(original, myAes.Key, myAes.IV);
				// The ciphertext bytes become Base64 so the result can be stored as ordinary text.
				return System.Convert.ToBase64String(encrypted);
			}
		}

		public string DecryptString(string encrypt, string password)
		{
			using (var myAes = Aes.Create())
			{
				myAes.KeySize = KeySize;
				myAes.BlockSize = BlockSize;

				var passwordBytes = Encoding.UTF8.GetBytes(password);
				var key = new Rfc2898DeriveBytes(passwordBytes, Salt, 1000);

				myAes.Key = key.GetBytes(myAes.KeySize / 8);
				myAes.IV = key.GetBytes(myAes.BlockSize / 8);

				// Input that is not valid Base64 makes FromBase64String throw FormatException.
				var encryptedBytes = System.Convert.FromBase64String(encrypt);
				return DecryptStringFromBytes_Aes(encryptedBytes, myAes.Key, myAes.IV);
			}
		}

		public string GetMD5(string input)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] data = Encoding.UTF8.GetBytes(input);
				byte[] hash = md5.ComputeHash(data);

				StringBuilder strBuilder = new StringBuilder();
				for (int i = 0; i < hash.Length; i++)
				{
					// Each byte becomes two lowercase hex digits, so the 16-byte MD5 digest gives
					// a 32-character string.
					strBuilder.Append(hash[i].ToString("x2"));
				}

				return strBuilder.ToString();
			}
		}
		
		public string GetSaltMD5(string input)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] data = Encoding.UTF8.GetBytes(input + SaltHash);
				byte[] hash = md5.ComputeHash(data);

				StringBuilder strBuilder = new StringBuilder();
				for (int i = 0; i < hash.Length; i++)
				{
					strBuilder.Append(hash[i].ToString("x2"));
				}

				return strBuilder.ToString();
			}
		}


		private byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
		{
			// A null or empty plaintext throws ArgumentNullException, so EncryptString cannot
			// encrypt an empty string.
			if (plainText == null || plainText.Length <= 0)
				throw new System.ArgumentNullException("plainText");
			if (Key == null || Key.Length <= 0)
				throw new System.ArgumentNullException("Key");
			if (IV == null || IV.Length <= 0)
				throw new System.ArgumentNullException("IV");

			byte[] encrypted;
			using (var aesAlg = Aes.Create())
			{
				aesAlg.Key = Key;
				aesAlg.IV = IV;

				var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

				using (MemoryStream msEncrypt = new MemoryStream())
				{
					using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
					{
						// Disposing the writer closes the CryptoStream, which flushes the final
						// padded block; ToArray is called only after that, so the output is
						// complete.
						using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
						{
							swEncrypt.Write(plainText);
						}
						encrypted = msEncrypt.ToArray();
					}
				}
			}


			return encrypted;
		}


		private string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
		{
			if (cipherText == null || cipherText.Length <= 0)
				throw new System.ArgumentNullException("cipherText");
			if (Key == null || Key.Length <= 0)
				throw new System.ArgumentNullException("Key");
			if (IV == null || IV.Length <= 0)
				throw new System.ArgumentNullException("IV");


			// Declare the string used to hold
			// the decrypted text.
			string plaintext = null;

			// Create an Aes object
			// with the specified key and IV.
			using (var aesAlg = Aes.Create())
			{
				aesAlg.Key = Key;
				aesAlg.IV = IV;

				// Create a decryptor to perform the stream transform.
				var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

				// Create the streams used for decryption.
				using (MemoryStream msDecrypt = new MemoryStream(cipherText))
				{
					using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
					{
						using (StreamReader srDecrypt = new StreamReader(csDecrypt))
						{
							// Read the decrypted bytes from the decrypting stream
							// and place them in a string.
							plaintext = srDecrypt.ReadToEnd();
						}
					}
				}
			}

			return plaintext;
		}
	}
}
