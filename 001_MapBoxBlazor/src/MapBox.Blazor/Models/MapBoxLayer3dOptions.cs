using MapBox.Blazor.Interfaces;
using System;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;


/// <summary>
/// Each instance gets a fresh GUID id, so 3D layers without an explicit id never collide. Type
/// defaults to "custom", and MinZoom and MaxZoom default to 0.
/// </summary>
public class MapBoxLayer3dOptions
{

    /// <summary>
    /// ID (required)
    /// </summary>
    [JsonPropertyName("id")]
    public string Id { get; set; } = Guid.NewGuid().ToString();

    /// <summary>
    /// Type (required)
    /// </summary>
    [JsonPropertyName("type")]
    public string Type { get; set; } = "custom";


    /// <summary>
    /// Serialised as "renderingMode". The default "3d" is sent unless overridden.
    /// </summary>
    [JsonPropertyName("renderingMode")]
    public string RenderingMode { get; set; } = "3d";

    /// <summary>
    /// A layer with a maxzoom of 17 will not be shown if zoom is 17.5.
    /// A layer with minzoom 12 and maxzoom 18 will appear if zoom is 16, but not if zoom is 20.
    /// </summary>
    [JsonPropertyName("maxzoom")]
    public double MaxZoom { get; set; }

    /// <summary>
    /// A layer with a minzoom of 10 will not be shown if zoom is 9.3.
    /// A layer with minzoom 12 and maxzoom 18 will appear if zoom is 16, but not if zoom is 10.
    /// </summary>
    [JsonPropertyName("minzoom")]
    public double MinZoom { get; set; }

    /// <summary>
    /// Optional slot the layer will be assigned to
    /// </summary>
    [JsonPropertyName("slot")]
    public string Slot { get; set; }
}
