/*
 * Holds marker settings serialized under camel-case names; most members carry defaults, so a new
 * instance already describes a center-anchored marker at scale 1.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;

public class MapBoxMarkerOptions
{
    [JsonPropertyName("anchor")]
    public string Anchor { get; set; } = "center";
    [JsonPropertyName("className")]
    public string? ClassName { get; set; }
    [JsonPropertyName("clickTolerance")]
    public double ClickTolerance { get; set; }
    [JsonPropertyName("color")]
    public string Color { get; set; } = "#3FB1CE";
    [JsonPropertyName("draggable")]
    public bool Draggable { get; set; }
    /// <summary>
    /// Offset and class name are the only members left null by default.
    /// </summary>
    [JsonPropertyName("offset")]
    public List<double>? Offset { get; set; }
    [JsonPropertyName("occludedOpacity")]
    public double OccludedOpacity { get; set; } = 0.2;
    /// <summary>
    /// Both alignment members default to the string auto.
    /// </summary>
    [JsonPropertyName("pitchAlignment")]
    public string PitchAlignment { get; set; } = "auto";
    [JsonPropertyName("rotation")]
    public double Rotation { get; set; }
    [JsonPropertyName("rotationAlignment")]
    public string RotationAlignment { get; set; } = "auto";
    [JsonPropertyName("scale")]
    public double Scale { get; set; } = 1.0;
}
