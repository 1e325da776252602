// Stand-in for LitJson's enum handling (not the real library): builds EnumNumberConverter<T> for each enum type.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LitJson
{
	internal class EnumNumberConverterFactory : JsonConverterFactory
	{
		#region JsonConverterFactory impl

		public override bool CanConvert(Type typeToConvert)
		{
			return typeToConvert.IsEnum;
		}

		public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
		{
			return (JsonConverter)Activator.CreateInstance(typeof(EnumNumberConverter<>).MakeGenericType(typeToConvert));
		}

		#endregion
	}
}
