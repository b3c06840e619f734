using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Models
{
    /// <summary>
    /// Configuration options for popup components
    /// </summary>
    public class MapBoxPopupOptions
    {
        /// <summary>
        /// A string indicating responsive placement relative to anchor.
        /// </summary>
        [JsonPropertyName("anchor")]
        public string Anchor { get; set; }
        /// <summary>
        /// Space-separated CSS class names to add to popup container
        /// </summary>
        [JsonPropertyName("className")]
        public string ClassName { get; set; }
        /// <summary>
        /// If true, the popup will closed when the map moves.
        /// </summary>
        [JsonPropertyName("closeOnMove")]
        public bool CloseOnMove { get; set; }
        /// <summary>
        /// Show close button
        /// </summary>
        [JsonPropertyName("closeButton")]
        public bool CloseButton { get; set; } = true;
        /// <summary>
        /// Close if close button clicked
        /// </summary>
        [JsonPropertyName("closeOnClick")]
        public bool CloseOnClick { get; set; } = true;
        /// <summary>
        /// Automatically focus after open on already open popup.
        /// </summary>
        [JsonPropertyName("focusAfterOpen")]
        public bool FocusAfterOpen { get; set; } = true;
        /// <summary>
        /// A CSS max-with property. Default 240px.
        /// </summary>
        [JsonPropertyName("maxWidth")]
        public string MaxWidth { get; set; } = "240px";
        /// <summary>
        /// Adjust fine tune of popup
        /// </summary>
        [JsonPropertyName("offset")]
        public Dictionary<string, List<double>> Offset { get; set; }
    }
}
