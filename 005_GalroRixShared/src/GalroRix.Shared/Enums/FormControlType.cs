namespace GalroRix.Shared.Enums;

using System.Text.Json.Serialization;

/// <summary>
/// The form control types.
/// </summary>
public enum FormControlType {
    /// <summary>
    /// Represents an auto complete (or autosuggestion) form control.
    /// </summary>
    [JsonPropertyName("autocomplete")] AutoComplete = 0,

    /// <summary>
    /// Represents a button form control.
    /// </summary>
    [JsonPropertyName("button")] Button = 1,

    /// <summary>
    /// Represents a checkbox group form control.
    /// </summary>
    [JsonPropertyName("checkbox-group")] CheckboxGroup = 2,

    /// <summary>
    /// Represents a date form control.
    /// </summary>
    [JsonPropertyName("date")] Date = 3,

    /// <summary>
    /// Represents a file form control.
    /// </summary>
    [JsonPropertyName("file")] File = 4,

    /// <summary>
    /// Represents a header form control.
    /// </summary>
    [JsonPropertyName("header")] Header = 5,

    /// <summary>
    /// Represents a hidden form control.
    /// </summary>
    [JsonPropertyName("hidden")] Hidden = 6,

    /// <summary>
    /// Represents a number form control.
    /// </summary>
    [JsonPropertyName("number")] Number = 7,

    /// <summary>
    /// Represents a paragraph form control.
    /// </summary>
    [JsonPropertyName("paragraph")] Paragraph = 8,

    /// <summary>
    /// Represents a radio group form control.
    /// </summary>
    [JsonPropertyName("radio-group")] RadioGroup = 9,

    /// <summary>
    /// Represents a select form control.
    /// </summary>
    [JsonPropertyName("select")] Select = 10,

    /// <summary>
    /// Represents a star rating form control.
    /// </summary>
    [JsonPropertyName("star-rating")] StarRating = 11,

    /// <summary>
    /// Represents a text form control.
    /// </summary>
    [JsonPropertyName("text")] Text = 12,

    /// <summary>
    /// Represents a textarea form control.
    /// </summary>
    [JsonPropertyName("textarea")] TextArea = 13
}
