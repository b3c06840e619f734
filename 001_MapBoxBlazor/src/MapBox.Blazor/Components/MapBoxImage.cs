using Microsoft.AspNetCore.Components;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Components
{
    /// <summary>
    /// Wrapper for Image in Mapbox
    /// </summary>
    public class MapBoxImage : MapComponent
    {
        /// <summary>
        /// Both values are required, and the component gives neither a default.
        /// </summary>
        [Parameter]
        public required string Id { get; set; }
        [Parameter]
        public required string Url { get; set; }
    }
}
