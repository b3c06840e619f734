/*
 * Collects map creation settings; CreateMapAsync creates a default instance when given none and
 * passes it to the script's createMap call. Most members are fixed defaults; the start position
 * differs, since StartingLatitude and StartingLongitude stay out of JSON and surface only through
 * the computed center.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;

/// <summary>
/// <a href="https://docs.mapbox.com/mapbox-gl-js/api/map#map-parameters">Reference</a>
/// </summary>
internal class MapBoxOptions
{
    [JsonPropertyName("access_token")] //Sent to the javascript interop to handle setting the token
    public string? AccessToken { get; set; }

    [JsonPropertyName("antialias")]
    public bool Antialias { get; set; } = false;

    [JsonPropertyName("bounds")]
    public List<List<double>>? Bounds { get; set; }

    /// <summary>
    /// Getter-only, so it is written when serialized but never filled on read; it yields null
    /// unless both starting values are set.
    /// </summary>
    [JsonPropertyName("center")]
    public List<double>? Center
    {
        get
        {
            if (!StartingLatitude.HasValue || !StartingLongitude.HasValue)
            {
                return null;
            }

            // Longitude comes first, in GeoJSON order: latitude 51.5 with longitude -0.1 gives
            // [-0.1, 51.5].
            return new List<double> { StartingLongitude.Value, StartingLatitude.Value };
        }
    }

    [JsonIgnore]
    public double? StartingLatitude { get; set; }

    [JsonIgnore]
    public double? StartingLongitude { get; set; }

    [JsonPropertyName("cooperativeGestures")]
    public bool CooperativeGestures { get; set; }

    [JsonPropertyName("doubleClickZoom")]
    public bool DoubleClickZoom { get; set; } = true;

    [JsonPropertyName("dragPan")]
    public bool DragPan { get; set; } = true;

    [JsonPropertyName("dragRotate")]
    public bool DragRotate { get; set; } = true;

    [JsonPropertyName("interactive")]
    public bool Interactive { get; set; } = true;

    [JsonPropertyName("keyboard")]
    public bool Keyboard { get; set; } = true;

    [JsonPropertyName("language")]
    public string Language { get; set; } = "auto";

    [JsonPropertyName("logoPosition")]
    public string LogoPosition { get; set; } = "bottom-left";

    /// <summary>
    /// Pitch and zoom limits are integers, whereas the starting pitch and zoom are doubles.
    /// </summary>
    [JsonPropertyName("maxPitch")]
    public int MaxPitch { get; set; } = 85;

    [JsonPropertyName("maxZoom")]
    public int MaxZoom { get; set; } = 22;

    [JsonPropertyName("minPitch")]
    public int MinPitch { get; set; } = 0;

    [JsonPropertyName("minZoom")]
    public int MinZoom { get; set; } = 0;

    [JsonPropertyName("pitch")]
    public double Pitch { get; set; } = 0.0;

    [JsonPropertyName("performanceMetricsCollection")]
    public bool PerformanceMetricsCollection { get; set; } = true;

    [JsonPropertyName("pitchWithRotate")]
    public bool PitchWithRotate { get; set; } = true;

    /// <summary>
    /// Default style string used whenever the caller leaves Style unset.
    /// </summary>
    [JsonPropertyName("style")]
    public string Style { get; set; } = "mapbox://styles/mapbox/streets-v12";

    /// <summary>
    /// When true, CreateMapAsync skips its GL support check before creating the map.
    /// </summary>
    [JsonPropertyName("testMode")]
    public bool TestMode { get; set; } = false;

    [JsonPropertyName("trackResize")]
    public bool TrackResize { get; set; } = true;

    [JsonPropertyName("zoom")]
    public double Zoom { get; set; } = 0.0;
}
