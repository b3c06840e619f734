/*
 * Line geometry written to JSON as spatialReference and paths, where paths holds nested lists of
 * doubles.
 */
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    public class TransportationSearchGeometry
    {
        [JsonPropertyName("spatialReference")]
        public TransportationSearchSpatialReference SpatialReference { get; set; }

        [JsonPropertyName("paths")]
        public List<List<List<double>>> Paths { get; set; } = new();

        /// <summary>
        /// Shallow copy: the clone shares the same Paths list and SpatialReference object.
        /// </summary>
        public TransportationSearchGeometry ShallowCopy()
        {
            return (TransportationSearchGeometry)MemberwiseClone();
        }
    }
}
