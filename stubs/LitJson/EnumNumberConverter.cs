// Stand-in for LitJson's enum handling (not the real library): reads an enum from its number or its name, writes its number.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
	internal class EnumNumberConverter<TEnum> : JsonConverter<TEnum> where TEnum : struct, Enum
	{
		#region JsonConverter impl

		public override TEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
		{
			if (reader.TokenType == JsonTokenType.Number)
			{
				if (reader.TryGetInt64(out var number))
					return (TEnum)Enum.ToObject(typeof(TEnum), number);

				throw new JsonException($"Can't read {reader.GetDouble()} as enum {typeof(TEnum).FullName}.");
			}

			if (reader.TokenType == JsonTokenType.String)
			{
				var text = reader.GetString();

				if (Enum.TryParse<TEnum>(text, false, out var value))
					return value;

				throw new JsonException($"'{text}' is not a value of enum {typeof(TEnum).FullName}.");
			}

			throw new JsonException($"Can't read {reader.TokenType} as enum {typeof(TEnum).FullName}.");
		}

		public override void Write(Utf8JsonWriter writer, TEnum value, JsonSerializerOptions options)
		{
			writer.WriteNumberValue(Convert.ToInt64(value));
		}

		#endregion
	}
}
