/*
 * Signs a string by appending a hash of the extra args, the data and a salt. It verifies by
 * stripping the hash, recomputing it over the prefix and comparing; the args must be passed in the
 * same order to Encode and Decode.
 */
using Engine.PluginWrappers.Cryptography.Interfaces;

namespace Engine.PluginWrappers.Cryptography.Controller
{
	public class StringHashSigner : IHashSigner
	{
		private readonly IHashAlgorithm _hashAlgorithm;
		private readonly string _salt;

		public StringHashSigner(IHashAlgorithm hashAlgorithm, string salt)
		{
			_hashAlgorithm = hashAlgorithm;
			_salt = salt;
		}

		public string Decode(string data, params string[] args)
		{
			// Input shorter than the hash yields null. Example: with a 32-character hash and a
			// 40-character input, the first 8 characters are the payload, which is hashed again
			// with the same args and salt.
			if (data.Length < _hashAlgorithm.HashLength)
				return null;

			var magickString = string.Concat(args ?? new string[0]);
			var encodedData = data.Substring(0, data.Length - _hashAlgorithm.HashLength);
			var hashString = _hashAlgorithm.GetHash(magickString + encodedData + _salt);

			return data.EndsWith(hashString) ? encodedData : null;
		}

		public string Encode(string data, params string[] args)
		{
			var magickString = string.Concat(args ?? new string[0]);
			var hashString = _hashAlgorithm.GetHash(magickString + data + _salt);
			return data + hashString;
		}
	}

}
