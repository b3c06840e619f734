/*
 * Wraps a line geometry under the JSON property name geometry.
 */
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class TransportationSearchPathGeometry
    {
        [JsonPropertyName("geometry")]
        public TransportationSearchGeometry Geometry { get; set; }
    }
}
