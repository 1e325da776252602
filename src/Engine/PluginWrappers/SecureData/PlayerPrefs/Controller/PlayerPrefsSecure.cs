/*
 * Typed PlayerPrefs wrapper. It stores every value as a string passed through IHashSigner.Encode
 * with the key as the extra argument, and reads it back through Decode with the same key. Ints and
 * floats are written and parsed in invariant culture. The Unity class is aliased because the
 * enclosing namespace has a PlayerPrefs segment that would otherwise hide it.
 */
using System.Globalization;
using Engine.PluginWrappers.Cryptography.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using UnityPlayerPrefs = UnityEngine.PlayerPrefs;

namespace Engine.PluginWrappers.SecureData.PlayerPrefs.Controller
{
	public class PlayerPrefsSecure : IPlayerPrefsSecure
	{
		#region Private fields

		private readonly IHashSigner _hashSigner;

		#endregion

		#region Public constructors

		public PlayerPrefsSecure(IHashSigner hashSigner)
		{
			_hashSigner = hashSigner;
		}

		#endregion

		#region IPlayerPrefsSecure impl

		public bool HasKey(string key)
		{
			// A key counts as present only if it is stored and Decode gives a non-null result.
			return Read(key) != null;
		}

		public void DeleteKey(string key)
		{
			// Removes the raw entry; no decoding is involved.
			UnityPlayerPrefs.DeleteKey(key);
		}

		public string GetString(string key, string defaultValue = "")
		{
			return Read(key) ?? defaultValue;
		}

		public void SetString(string key, string value)
		{
			// Null is stored as an empty string.
			UnityPlayerPrefs.SetString(key, _hashSigner.Encode(value ?? string.Empty, key));
		}

		public int GetInt(string key, int defaultValue = 0)
		{
			// A missing or unparsable value gives defaultValue; for example, a stored 12.5 fails
			// Integer parsing and returns 0 by default.
			return int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value)
				? value
				: defaultValue;
		}

		public void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public float GetFloat(string key, float defaultValue = 0f)
		{
			return float.TryParse(Read(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var value)
				? value
				: defaultValue;
		}

		public void SetFloat(string key, float value)
		{
			// The round-trip format R lets GetFloat read back the same float.
			SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void Save()
		{
			UnityPlayerPrefs.Save();
		}

		#endregion

		#region Private methods

		private string Read(string key)
		{
			if (!UnityPlayerPrefs.HasKey(key))
				return null;

			return _hashSigner.Decode(UnityPlayerPrefs.GetString(key, string.Empty), key);
		}

		#endregion
	}
}
