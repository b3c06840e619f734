/*
 * Holds free-camera settings that SetFreeCameraPosition passes to script; every member is
 * nullable, so callers set only the values they need.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;

public class MapBoxFreeCameraOptions
{
    [JsonPropertyName("position")]
    public List<double>? Position { get; set; }
    [JsonPropertyName("lookAt")]
    public List<double>? LookAt { get; set; }
    [JsonPropertyName("altitude")]
    public int? Altitude { get; set; }
    [JsonPropertyName("pitch")]
    public double? Pitch { get; set; }
    [JsonPropertyName("bearing")]
    public double? Bearing { get; set; }

}
