/*
 * Holds the spatial reference id, read and written as JSON wkid.
 */
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class TransportationSearchSpatialReference
    {
        [JsonPropertyName("wkid")]
        public long Wkid { get; set; }
    }
}
