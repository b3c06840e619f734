/*
 * Holds options for fitting the map to bounds, serialized under camel-case names; only padding,
 * pitch and duration are nullable.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;

public class MapBoxBoundsOptions
{
    [JsonPropertyName("bearing")]
    public double Bearing { get; set; }
    [JsonPropertyName("linear")]
    public bool Linear { get; set; }
    [JsonPropertyName("maxZoom")]
    public double MaxZoom { get; set; } = 24;
    /// <summary>
    /// Starts as two zeros, so an unset offset is [0, 0] rather than null.
    /// </summary>
    [JsonPropertyName("offset")]
    public List<double> Offset { get; set; } = [0, 0];
    [JsonPropertyName("padding")]
    public double? Padding { get; set; }
    [JsonPropertyName("pitch")]
    public double? Pitch { get; set; }
    [JsonPropertyName("duration")]
    public int? Duration { get; set; }
}
