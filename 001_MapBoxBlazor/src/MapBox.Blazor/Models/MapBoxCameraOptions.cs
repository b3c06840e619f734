using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;

/// <summary>
/// <a href="https://docs.mapbox.com/mapbox-gl-js/api/map/#camera#cameraoptions">Reference</a>
/// </summary>
public class MapBoxCameraOptions
{
    /// <summary>
    /// If <tt>zoom</tt> is specified, <tt>around</tt> determines the point around which the zoom is centered.
    /// </summary>
    [JsonPropertyName("around")]
    public List<double>? Around { get; set; }
    /// <summary>
    /// Bearing, measured in degrees counter-clockwise from north.
    /// If <tt>bearing</tt> is not specified, the camera's bearing will not change.
    /// </summary>
    [JsonPropertyName("bearing")]
    public double? Bearing { get; set; }
    /// <summary>
    /// The desired center.
    /// </summary>
    [JsonPropertyName("center")]
    public List<double>? Center { get; set; }
    /// <summary>
    /// Dimensions in pixels applied on each side of the viewport for shifting the vanishing point.
    /// </summary>
    [JsonPropertyName("padding")]
    public double? Padding { get; set; }
    /// <summary>
    /// Pitch, measured in degrees away from the plane of the screen (0-60).
    /// </summary>
    [JsonPropertyName("pitch")]
    public double? Pitch { get; set; }
    /// <summary>
    /// Zoom level.
    /// </summary>
    [JsonPropertyName("zoom")]
    public double? Zoom { get; set; }
    /// <summary>
    /// Default <c>animateOptions.duration</c> to use when moving.
    /// </summary>
    [JsonPropertyName("duration")]
    public int? Duration { get; set; }
    /// <summary>
    /// This option is only respected when used with <a href="#map.panTo">panTo</a>, and when the animation requested
    /// by <tt>panTo</tt> would take less than <tt>options.duration</tt> to complete. In that scenario the map would
    /// normally require a 'long flight' using <tt>flyTo</tt> to reach the destination, but instead it will ignore
    /// <tt>options.duration</tt> and choose a fixed duration based on the pixel distance.
    /// A value of <tt>true</tt> makes the map always respect <tt>options.duration</tt> in this scenario, causing
    /// the map <a href="#map.jumpTo">instantly jump</a> to <tt>options.center</tt> when the specified duration is 0.
    /// </summary>
    [JsonPropertyName("essential")]
    public bool Essential { get; set; }
}
