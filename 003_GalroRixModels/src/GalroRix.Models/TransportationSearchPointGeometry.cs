/*
 * Wraps a single point under the JSON property name geometry.
 */
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class TransportationSearchPointGeometry
    {
        [JsonPropertyName("geometry")]
        public TransportationSearchPoint Geometry { get; set; }
    }
}
