/*
 * Holds a three-component point whose properties serialize under lowercase x, y and z keys.
 */
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;

public class Coordinate
{
    [JsonPropertyName("x")]
    public double X { get; set; }
    [JsonPropertyName("y")]
    public double Y { get; set; }
    [JsonPropertyName("z")]
    public double Z { get; set; }
}
