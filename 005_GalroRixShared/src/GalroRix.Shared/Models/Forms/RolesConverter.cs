namespace GalroRix.Shared.Models.Forms;

using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Reads the roles of a form control written either as a list or as one comma-separated string.
/// </summary>
public class RolesConverter : JsonConverter<List<string>> {
    public override List<string> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
        if (reader.TokenType == JsonTokenType.String) {
            return (reader.GetString() ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        }

        if (reader.TokenType == JsonTokenType.StartArray) {
            return JsonSerializer.Deserialize<List<string>>(ref reader) ?? [];
        }

        reader.Skip();
        return [];
    }

    public override void Write(Utf8JsonWriter writer, List<string> value, JsonSerializerOptions options) {
        JsonSerializer.Serialize(writer, value);
    }
}
