// Stands in for the GalroRix API's JSON settings: the same form the client's Refit settings use
// (System.Text.Json web defaults, camelCase names, enums as camelCase strings), read leniently.
using System.Text.Json;
using System.Text.Json.Serialization;
using GalroRix.Models;

namespace GalroRix.Api;

public static class Json
{
    public static void Configure(JsonSerializerOptions options)
    {
        options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
        options.DictionaryKeyPolicy = JsonNamingPolicy.CamelCase;
        options.PropertyNameCaseInsensitive = true;
        options.NumberHandling = JsonNumberHandling.AllowReadingFromString;
        options.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        options.Converters.Add(new LenientEnumConverterFactory());
    }

    public static readonly JsonSerializerOptions Options = Create();

    static JsonSerializerOptions Create()
    {
        var options = new JsonSerializerOptions(JsonSerializerDefaults.Web);
        Configure(options);
        return options;
    }
}

/// <summary>
/// Writes an enum the way Refit's CamelCaseStringEnumConverter does (the name with its first letter lowered),
/// except StudentOptOutStatusCode, written as its number: two of its names share each value (OptIn/OptedIn, OptOut/OptedOut).
/// Reads numbers and names in any case, with or without underscores or dashes.
/// </summary>
public sealed class LenientEnumConverterFactory : JsonConverterFactory
{
    public override bool CanConvert(Type typeToConvert) => typeToConvert.IsEnum;

    public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) =>
        (JsonConverter)Activator.CreateInstance(typeof(LenientEnumConverter<>).MakeGenericType(typeToConvert))!;

    sealed class LenientEnumConverter<T> : JsonConverter<T> where T : struct, Enum
    {
        static string Key(string name) => name.Replace("_", "").Replace("-", "").ToLowerInvariant();

        public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            if (reader.TokenType == JsonTokenType.Number)
            {
                return (T)Enum.ToObject(typeof(T), reader.GetInt64());
            }

            var text = reader.GetString() ?? string.Empty;
            if (long.TryParse(text, out var number))
            {
                return (T)Enum.ToObject(typeof(T), number);
            }

            var key = Key(text);
            foreach (var name in Enum.GetNames<T>())
            {
                if (Key(name) == key || Key(name) == key.Replace("opted", "opt"))
                {
                    return Enum.Parse<T>(name);
                }
            }

            throw new JsonException($"'{text}' is not a {typeof(T).Name}.");
        }

        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            var name = Enum.GetName(value);
            if (typeof(T) == typeof(StudentOptOutStatusCode) || name is null)
            {
                writer.WriteNumberValue(Convert.ToInt64(value));
                return;
            }

            writer.WriteStringValue(char.ToLowerInvariant(name[0]) + name[1..]);
        }
    }
}
