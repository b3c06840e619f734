/*
 * Defines paint and layout property sets serialized under hyphenated style keys; both layout
 * classes implement IMapBoxLayerLayout, so either can fill a layer's layout type parameter.
 */
using System.Text.Json.Serialization;
using MapBox.Blazor.Interfaces;

namespace MapBox.Blazor.Models;


public class MapBoxLayerPaint
{
    [JsonPropertyName("line-color")]
    public string? LineColor { get; set; }
    [JsonPropertyName("line-width")]
    public double? LineWidth { get; set; }
    /// <summary>
    /// Unlike its siblings this is non-nullable, so an unset value is 0 rather than null.
    /// </summary>
    [JsonPropertyName("line-emissive-strength")]
    public double LineEmissiveStrength { get; set; }
}

public class MapBoxLayerIconLayout : IMapBoxLayerLayout
{
    [JsonPropertyName("icon-image")]
    public string? IconImage { get; set; }
    [JsonPropertyName("icon-size")]
    public double? IconSize { get; set; }
}

public class MapBoxLayerLineLayout : IMapBoxLayerLayout
{
    [JsonPropertyName("line-join")]
    public string? LineJoin { get; set; }
    [JsonPropertyName("line-cap")]
    public string? LineCap { get; set; }

}
