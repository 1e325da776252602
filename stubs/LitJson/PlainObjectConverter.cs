// Stand-in for LitJson's untyped values (not the real library): reads JSON into int/long/double, string, bool, Dictionary<string, object>, List<object>.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
	internal class PlainObjectConverter : JsonConverter<object>
	{
		#region JsonConverter impl

		public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			switch (reader.TokenType)
			{
				case JsonTokenType.Null:
					return null;
				case JsonTokenType.True:
					return true;
				case JsonTokenType.False:
					return false;
				case JsonTokenType.String:
					return reader.GetString();
				case JsonTokenType.Number:
					if (reader.TryGetInt32(out var intValue))
						return intValue;
					if (reader.TryGetInt64(out var longValue))
						return longValue;
					return reader.GetDouble();
				case JsonTokenType.StartArray:
					var list = new List<object>();
					while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
						list.Add(Read(ref reader, typeof(object), options));
					return list;
				case JsonTokenType.StartObject:
					var dictionary = new Dictionary<string, object>();
					while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
					{
						var key = reader.GetString();
						reader.Read();
						dictionary[key] = Read(ref reader, typeof(object), options);
					}
					return dictionary;
				default:
					throw new JsonException($"Unexpected JSON token {reader.TokenType}.");
			}
		}

		public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
		{
			if (value.GetType() == typeof(object))
			{
				writer.WriteStartObject();
				writer.WriteEndObject();
				return;
			}

			JsonSerializer.Serialize(writer, value, value.GetType(), options);
		}

		#endregion
	}
}
