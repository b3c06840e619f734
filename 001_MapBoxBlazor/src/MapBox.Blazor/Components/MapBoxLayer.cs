using MapBox.Blazor.Interfaces;
using MapBox.Blazor.Models;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Components
{
    /// <summary>
    /// Contains the layer of a given source
    /// </summary>
    /// <typeparam name="T">Type of source</typeparam>
    /// <typeparam name="U">Type of layout of layer</typeparam>
    public class MapBoxLayer<T, U> : MapComponent where T : IMapBoxData where U : IMapBoxLayerLayout
    {
        /// <summary>
        /// Uniquely identify the layer.
        /// </summary>
        [JsonPropertyName("id")]
        public string Id { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Maximum zoom to display layer
        /// </summary>
        [JsonPropertyName("maxzoom")]
        public double MaxZoom { get; set; } = 24;
        /// <summary>
        /// Minimum zoom to display layer
        /// </summary>
        [JsonPropertyName("minzoom")]
        public double MinZoom { get; set; } = 0;
        /// <summary>
        /// Slot portion of basemap
        /// </summary>
        [JsonPropertyName("slot")]
        public string? Slot { get; set; }
        /// <summary>
        /// Type of source. Can be geojson, raster, vector, raster-dem, image or video
        /// </summary>
        [JsonPropertyName("type")]
        public required string Type { get; set; }
        /// <summary>
        /// Style options like opacity or color
        /// </summary>
        [JsonPropertyName("paint")]
        public MapBoxLayerPaint Paint { get; set; } = new MapBoxLayerPaint();
        /// <summary>
        /// Layer options to select what will be visible
        /// </summary>
        [JsonPropertyName("layout")]
        public U? Layout { get; set; }
        /// <summary>
        /// Source of data
        /// </summary>
        [JsonIgnore]
        public IMapBoxSource<T>? Source { get; set; }
        /// <summary>
        /// Name of source that is used internally in Mapbox
        /// </summary>
        [JsonPropertyName("source")]
        public string? SourceName => Source?.SourceName;
        /// <summary>
        /// Hands the same parent to the source, so a layer and its source move together and a null
        /// parent detaches both. Without a source, only the layer's parent changes.
        /// </summary>
        internal override async Task SetParentAsync(MapComponent? parent)
        {
            await base.SetParentAsync(parent);

            // Source is excluded from JSON, so Mapbox sees only its name through SourceName. Its
            // parent is set here rather than carried in the layer's data.
            if (Source is not null)
            {
                Source.Parent = parent;
            }
        }
    }
}
