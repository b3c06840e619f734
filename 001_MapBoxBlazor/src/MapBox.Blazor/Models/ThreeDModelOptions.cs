using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models
{
    /// <summary>
    /// Descriptor for 3D models
    /// </summary>
    public class ThreeDModelOptions
    {
        /// <summary>
        /// A string indicating responsive placement relative to anchor.
        /// </summary>
        [JsonPropertyName("anchor")]
        public string Anchor { get; set; } = "auto";
        /// <summary>
        /// Maximum zoom when refering to a 3d model. When set to -1, it doesn't get resized.
        /// </summary>
        [JsonPropertyName("fixedZoom")]
        public double? FixedZoom { get; set; }
        /// <summary>
        /// Path to the .obj file.
        /// </summary>
        [JsonPropertyName("obj")]
        public string Obj { get; set; }
        /// <summary>
        /// Rotate of model in degrees.
        /// </summary>
        [JsonPropertyName("rotation")]
        public Coordinate Rotation { get; set; } = new Coordinate();
        /// <summary>
        /// Scale of model.
        /// </summary>
        [JsonPropertyName("scale")]
        public Coordinate Scale { get; set; } = new Coordinate();
        /// <summary>
        /// Show tooltip of model
        /// </summary>
        [JsonPropertyName("tooltip")]
        public bool Tooltip { get; set; }
        /// <summary>
        /// Model unit meters or pixels
        /// </summary>
        [JsonPropertyName("units")]
        public string Units { get; set; } = "meters";
        /// <summary>
        /// Object type one of ('line', 'fill', 'fill-extrusion', 'custom')
        /// </summary>
        [JsonPropertyName("type")]
        public string Type { get; set; }
    }
}
