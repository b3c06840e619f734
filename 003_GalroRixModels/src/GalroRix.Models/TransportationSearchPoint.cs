/*
 * A point with x and y values and a spatial reference, read and written under those lowercase JSON
 * names.
 */
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class TransportationSearchPoint
    {
        [JsonPropertyName("x")]
        public double X {  get; set; }

        [JsonPropertyName("y")]
        public double Y { get; set; }

        [JsonPropertyName("spatialReference")]
        public TransportationSearchSpatialReference SpatialReference { get; set; }
    }
}
