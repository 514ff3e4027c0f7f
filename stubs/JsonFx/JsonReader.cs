// Small replacement for the JsonFx JSON reader, handed on to System.Text.Json: public fields are read, enums by
// name, member names as written.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
	public class JsonReader
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Converters = { new JsonStringEnumConverter() },
		};

		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, options);
		}
	}
}
