/*
 * Reads a JSON object from a Resources text asset into strings keyed by members of T, then
 * converts them on request. String values are stored unquoted and any other value as raw JSON
 * text. Later loads add keys or overwrite earlier ones. The getters parse with the invariant
 * culture and fall back to float parsing. A missing key logs an error and yields 0 or false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using UnityEngine;

namespace Engine.Extensions.ConfigsProvider.ConfigsProvider
{
	public class ConfigsProvider<T> : IConfigsProvider<T>
		where T : struct
	{
		#region Private fields

		private readonly IUnityResourceProvider _resourceProvider;
		private readonly Dictionary<T, string> _values = new Dictionary<T, string>();

		#endregion

		#region Public constructors

		public ConfigsProvider(IUnityResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;
		}

		#endregion

		#region IConfigsProvider impl

		public void LoadData(string path)
		{
			var textAsset = _resourceProvider.LoadAsset<TextAsset>(path);

			if (textAsset == null)
				return;

			using (var document = JsonDocument.Parse(textAsset.text))
			{
				foreach (var property in document.RootElement.EnumerateObject())
				{
					// This Enum.TryParse overload is case-sensitive, so a property whose name
					// differs only in casing is skipped with a warning.
					if (!Enum.TryParse(property.Name, out T key))
					{
						Debug.LogWarning($"Warning. Config {path} has unknown property: {property.Name}");
						continue;
					}

					_values[key] = property.Value.ValueKind == JsonValueKind.String
						? property.Value.GetString()
						: property.Value.GetRawText();
				}
			}
		}

		public int GetIntegerValue(T property)
		{
			var value = GetValue(property);

			if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result))
				return result;

			// Non-integer numbers are truncated toward zero: 2.9 gives 2, -2.9 gives -2, and
			// unparsable text gives 0.
			return (int)ParseFloat(value);
		}

		public float GetFloatValue(T property)
		{
			return ParseFloat(GetValue(property));
		}

		public bool GetBooleanValue(T property)
		{
			var value = GetValue(property);

			if (bool.TryParse(value, out var result))
				return result;

			// A JSON true or false is stored as raw text that bool.TryParse accepts; numbers count
			// as true when non-zero, so 0.0 is false.
			return ParseFloat(value) != 0f;
		}

		#endregion

		#region Private methods

		private string GetValue(T property)
		{
			if (_values.TryGetValue(property, out var value))
				return value;

			Debug.LogError($"Error. Config property: {property} - not found.");
			return null;
		}

		private static float ParseFloat(string value)
		{
			float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var result);
			return result;
		}

		#endregion
	}
}
