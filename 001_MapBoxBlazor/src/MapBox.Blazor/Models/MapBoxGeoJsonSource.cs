/*
 * Wraps data as a geojson source whose JSON holds only type and data. SetDataAsync replaces the
 * data, and with a MapBoxView parent hands this source to its UpdateSourceDataAsync.
 */
using MapBox.Blazor.Components;
using MapBox.Blazor.Interfaces;
using System.Threading.Tasks;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models;

public class MapBoxGeoJsonSource<T> : MapBoxBase, IMapBoxSource<T> where T : IMapBoxData, new()
{
    public MapBoxGeoJsonSource()
    {
        Type = "geojson";
    }

    [JsonPropertyName("data")]
    public T Data { get; set; } = new T();

    [JsonIgnore]
    public string SourceName { get; set; } = string.Empty;

    /// <summary>
    /// Explicit implementation lets the interface set Parent while the public setter stays
    /// internal.
    /// </summary>
    [JsonIgnore]
    MapComponent IMapBoxSource<T>.Parent { get => Parent; set => Parent = value; }
    [JsonIgnore]
    public MapComponent Parent { get; internal set; }

    public T GetData()
    {
        return Data;
    }

    public async ValueTask SetDataAsync(T data)
    {
        Data = data;

        if (Parent is MapBoxView mapBox)
        {
            await mapBox.UpdateSourceDataAsync(this);
        }

    }
}
