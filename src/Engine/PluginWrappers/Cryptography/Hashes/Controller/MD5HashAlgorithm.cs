/*
 * Computes the MD5 digest of a string's UTF-8 bytes and returns it as lowercase hex.
 */
using Engine.PluginWrappers.Cryptography.Interfaces;
using System.Security.Cryptography;
using System.Text;

namespace Engine.PluginWrappers.Cryptography.Hashes.Controller
{
	public class MD5HashAlgorithm : IHashAlgorithm
	{
		/// <summary>
		/// Sixteen digest bytes at two hex characters each give 32, the length that
		/// StringHashSigner strips off.
		/// </summary>
		public int HashLength => 32;

		public string GetHash(string value)
		{
			var md5 = MD5.Create();
			var data = System.Text.Encoding.UTF8.GetBytes(value);
			var newData = md5.ComputeHash(data);

			var strBuilder = new StringBuilder();
			for (int i = 0; i < newData.Length; i++)
			{
				strBuilder.Append(newData[i].ToString("x2"));
			}

			return strBuilder.ToString();
		}
	}
}
