/*
 * PlayerPrefs-like store of strings, ints and floats with defaults for missing keys, plus delete
 * and save; PlayerPrefsSecure backs it with signed values.
 */
namespace Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces
{
	public interface IPlayerPrefsSecure
	{
		#region Methods

		bool HasKey(string key);

		void DeleteKey(string key);

		string GetString(string key, string defaultValue = "");

		void SetString(string key, string value);

		int GetInt(string key, int defaultValue = 0);

		void SetInt(string key, int value);

		float GetFloat(string key, float defaultValue = 0f);

		void SetFloat(string key, float value);

		void Save();

		#endregion
	}
}
