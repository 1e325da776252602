// Stand-in for LitJson's JsonMapper (not the real library): hands the work to System.Text.Json with LitJson's rules.
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace LitJson
{
	public static class JsonMapper
	{
		#region Private fields

		private static readonly JsonSerializerOptions Options = CreateOptions();

		#endregion

		#region Public methods

		public static T ToObject<T>(string json)
		{
			// Null or blank input returns default here, whereas LitJson's reader throws on a null
			// string.
			if (string.IsNullOrWhiteSpace(json))
				return default;

			return JsonSerializer.Deserialize<T>(json, Options);
		}

		public static string ToJson(object obj)
		{
			if (obj == null)
				return "null";

			return JsonSerializer.Serialize(obj, obj.GetType(), Options);
		}

		#endregion

		#region Private methods

		private static JsonSerializerOptions CreateOptions()
		{
			var options = new JsonSerializerOptions
			{
				IncludeFields = true,
				PropertyNameCaseInsensitive = false,
				NumberHandling = JsonNumberHandling.AllowReadingFromString,
				ReadCommentHandling = JsonCommentHandling.Skip,
				AllowTrailingCommas = true,
				TypeInfoResolver = new DefaultJsonTypeInfoResolver
				{
					Modifiers = { LitJsonContract.Modify }
				}
			};

			options.Converters.Add(new EnumNumberConverterFactory());
			options.Converters.Add(new PlainObjectConverter());
			return options;
		}

		#endregion
	}
}
