// Stand-in for Unity's UnityEngine.PlayerPrefs (not the real engine): kept in memory; LoadFile/SaveFile let the host keep them in a JSON file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		private static string _file;

		public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out object value) && value is int result ? result : defaultValue;

		public static float GetFloat(string key, float defaultValue = 0f) => _values.TryGetValue(key, out object value) && value is float result ? result : defaultValue;

		public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out object value) && value is string result ? result : defaultValue;

		public static void SetInt(string key, int value) => _values[key] = value;

		public static void SetFloat(string key, float value) => _values[key] = value;

		public static void SetString(string key, string value) => _values[key] = value ?? string.Empty;

		public static bool HasKey(string key) => _values.ContainsKey(key);

		public static void DeleteKey(string key) => _values.Remove(key);

		public static void DeleteAll() => _values.Clear();

		public static void Save()
		{
			// Nothing is written until LoadFile has set a path, so values otherwise stay only in
			// memory, while Unity also writes them to disk when the application quits.
			if (_file != null)
				SaveFile(_file);
		}

		public static void LoadFile(string path)
		{
			_file = path;
			_values.Clear();
			if (!File.Exists(path))
				return;
			var data = JsonSerializer.Deserialize<Stored>(File.ReadAllText(path)) ?? new Stored();
			foreach (KeyValuePair<string, int> pair in data.Ints)
				_values[pair.Key] = pair.Value;
			foreach (KeyValuePair<string, float> pair in data.Floats)
				_values[pair.Key] = pair.Value;
			foreach (KeyValuePair<string, string> pair in data.Strings)
				_values[pair.Key] = pair.Value;
		}

		public static void SaveFile(string path)
		{
			var data = new Stored
			{
				Ints = _values.Where(p => p.Value is int).ToDictionary(p => p.Key, p => (int)p.Value),
				Floats = _values.Where(p => p.Value is float).ToDictionary(p => p.Key, p => (float)p.Value),
				Strings = _values.Where(p => p.Value is string).ToDictionary(p => p.Key, p => (string)p.Value)
			};
			string folder = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(folder);
			File.WriteAllText(path, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
		}

		private sealed class Stored
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}
	}
}
