/*
 * Checks a JSON envelope that holds encrypted data and its salted hash, and only when the
 * recomputed hash matches does it return the decrypted text through the out parameter.
 */
using System;
using System.Collections.Generic;
using Engine.PluginWrappers.SecureData.DataProvider.Interfaces;
using Engine.PluginWrappers.SecurityData.Interfaces;
using LitJson;

namespace Engine.PluginWrappers.SecureData.DataProvider.Controllers
{
	public class SecurityDataProvider : ISecurityDataProvider
	{
		#region Private fields

		private const string DataKey = "Data";
		private const string HashKey = "Hash";

		private readonly IEncryptController _encryptController;

		#endregion

		#region Public constructors

		public SecurityDataProvider(IEncryptController encryptController)
		{
			_encryptController = encryptController;
		}

		#endregion

		#region ISecurityDataProvider

		// jsonData is {"Data": AES text in base64, "Hash": salted MD5 of Data}; json is the decrypted text.
		public bool GetDataFromJson(string jsonData, out string json)
		{
			// Every failure path leaves json null.
			json = null;
			if (string.IsNullOrEmpty(jsonData))
				return false;

			try
			{
				// Malformed JSON or non-string values throw and are caught below, returning false.
				var payload = JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
				if (payload == null || !payload.TryGetValue(DataKey, out var data) || !payload.TryGetValue(HashKey, out var hash))
					return false;

				// The compare ignores case, so digests that differ only in letter case still
				// match.
				if (!string.Equals(_encryptController.GetSaltMD5(data), hash, StringComparison.OrdinalIgnoreCase))
					return false;

				// Decryption runs only after the hash check passes.
				json = _encryptController.DecryptString(data);
				// An empty decryption result also counts as failure.
				return !string.IsNullOrEmpty(json);
			}
			catch (Exception)
			{
				json = null;
				return false;
			}
		}

		#endregion
	}
}
