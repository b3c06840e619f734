/*
 * Models GeoJSON objects for serialization: each class inherits a type property, and its
 * constructor sets that property to its own kind. A feature builds its geometry through the
 * parameterless constructor, so the geometry's type is set too.
 */
using MapBox.Blazor.Interfaces;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;

public class MapBoxBase
{
    [JsonPropertyName("type")]
    public string? Type { get; set; }
}

public class MapBoxFeature<T> : MapBoxBase, IMapBoxData where T : IMapBoxGeoJsonType, new()
{
    public MapBoxFeature()
    {
        Type = "Feature";
    }

    [JsonPropertyName("properties")]
    public Dictionary<string, object> Properties { get; set; } = new();

    [JsonPropertyName("geometry")]
    public T Geometry { get; set; } = new();
}

public class MapBoxPoint : MapBoxBase, IMapBoxGeoJsonType
{
    public MapBoxPoint()
    {
        Type = "Point";
    }
    [JsonPropertyName("coordinates")]
    public List<double> Coordinates { get; set; } = new List<double>();
}

public class MapBoxLineString : MapBoxBase, IMapBoxGeoJsonType
{
    public MapBoxLineString()
    {
        Type = "LineString";
    }
    [JsonPropertyName("coordinates")]
    public List<List<double>> Coordinates { get; set; } = new List<List<double>>();
}
