using System.Text.Json;
using System.Text.Json.Serialization;

namespace GalroRix.Shared.Extensions;

public static class FormsExtensions
{
    /// <summary>
    /// Creates form controls from the JSON content provided by the Form Builder API.
    /// </summary>
    /// <param name="formStructure">String containing JSON for the form</param>
    /// <returns>Queue of FormControl entities</returns>
    public static Queue<Models.Forms.FormControl> CreateFormControlsFromJson(this string formStructure)
    {
        Queue<Models.Forms.FormControl> formControls = new();
        // Null or empty input throws here, outside the try, so that exception reaches the caller.
        ArgumentException.ThrowIfNullOrEmpty(formStructure);

        // Any deserialization failure is swallowed and an empty queue is returned; a JSON null
        // does the same.
        try
        {
            var formControlJsonItems = formStructure;
            var options = new JsonSerializerOptions();
            // Enum names are read as lower kebab-case, and numeric enum values are also accepted.
            options.Converters.Add(new JsonStringEnumConverter(JsonNamingPolicy.KebabCaseLower, true));
            foreach (var control in JsonSerializer.Deserialize<List<Models.Forms.FormControl>>(formControlJsonItems, options) ?? [])
            {
                formControls.Enqueue(control);
            }
        }
        catch
        {
        }

        return formControls;
    }
}
