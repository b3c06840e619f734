/*
 * Blazor component for a map marker whose position and rotation are kept in step with a JavaScript
 * marker object. Option parameters write straight into the serialized Options object, while LatLng
 * and Popup are serialized beside it. OnParametersSetAsync compares incoming values with the last
 * ones sent and calls SetLatLngAsync or SetRotationAsync only on a change. A popup child that
 * registers through the parent chain becomes the marker's Popup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Text.Json.Serialization;
using MapBox.Blazor.Models;

namespace MapBox.Blazor.Components
{
    /// <summary>
    /// Component to add markers to your maps
    /// </summary>
    public class MapBoxMarker : MapComponent
    {
        [Parameter]
        [JsonPropertyName("elementClassName")]
        public string? ElementClassName { get; set; }
        [Parameter]
        [JsonPropertyName("id")]
        public string Id { get; set; } = Guid.NewGuid().ToString();
        [Parameter]
        [JsonPropertyName("iconUrl")]
        public string? IconUrl { get; set; }
        [Parameter]
        [JsonPropertyName("options")]
        public MapBoxMarkerOptions Options { get; set; } = new MapBoxMarkerOptions();

        #region Mapbox Default options
        /// <summary>
        /// Each option parameter below is JsonIgnore and reads or writes Options, so its value is
        /// serialized only once, inside options.
        /// </summary>
        [Parameter, JsonIgnore]
        public string? Anchor { get => Options.Anchor; set => Options.Anchor = value; }
        [Parameter, JsonIgnore]
        public string? ClassName { get => Options.ClassName; set => Options.ClassName = value; }
        [Parameter, JsonIgnore]
        public double ClickTolerance { get => Options.ClickTolerance; set => Options.ClickTolerance = value; }
        [Parameter, JsonIgnore]
        public string Color { get => Options.Color; set => Options.Color = value; }
        [Parameter, JsonIgnore]
        public bool Draggable { get => Options.Draggable; set => Options.Draggable = value; }
        [Parameter, JsonIgnore]
        public double OccludedOpacity { get => Options.OccludedOpacity; set => Options.OccludedOpacity = value; }
        [Parameter, JsonIgnore]
        public List<double>? Offset { get => Options.Offset; set => Options.Offset = value; }
        [Parameter, JsonIgnore]
        public string PitchAlignment { get => Options.PitchAlignment; set => Options.PitchAlignment = value; }
        [Parameter, JsonIgnore]
        public double Rotation { get => Options.Rotation; set => Options.Rotation = value; }
        [Parameter, JsonIgnore]
        public string RotationAlignment { get => Options.RotationAlignment; set => Options.RotationAlignment = value; }
        [Parameter, JsonIgnore]
        public double Scale { get => Options.Scale; set => Options.Scale = value; }
        #endregion
        [Parameter]
        [JsonPropertyName("latLng")]
        public List<double>? LatLng { get; set; }
        [Parameter]
        [JsonPropertyName("popup")]
        public MapBoxPopup? Popup { get => _popup; set => _popup = value; }

        /// <summary>
        /// JavaScript marker object; while it is null, the Set methods change only C# state.
        /// </summary>
        internal IJSObjectReference? _jsObjectReference;
        /// <summary>
        /// Starts at 0, so a Rotation within 0.001 of 0 never triggers a first SetRotationAsync
        /// call.
        /// </summary>
        private double _lastRotation;
        private List<double>? _lastLatLng;
        private MapBoxPopup? _popup;

        public override async Task RegisterChildComponentAsync(MapComponent child)
        {
            if (child is MapBoxPopup popup)
            {
                Popup = popup;
            }
            await base.RegisterChildComponentAsync(child);
        }
        public override async Task UnregisterChildComponentAsync(MapComponent child)
        {
            if (child is MapBoxPopup popup)
            {
                Popup = null;
            }
            await base.UnregisterChildComponentAsync(child);
        }

        protected async override Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            // The first non-null LatLng is always pushed; later ones only when their contents
            // differ. For example, [10, 20] followed by a new list [10, 20] sends nothing, but
            // [10, 21] does. A null LatLng never sends.
            if (LatLng != null && _lastLatLng == null)
            {
                await SetLatLngAsync(LatLng);
            }
            else if (LatLng != null && _lastLatLng != null && !LatLng.SequenceEqual(_lastLatLng))
            {
                await SetLatLngAsync(LatLng);
            }
            // Tolerance check: Rotation 45 against a last value of 0 differs by 45 and is sent,
            // while 10.0005 against 10 differs by 0.0005 and is skipped.
            if (Math.Abs(Rotation - _lastRotation) > 0.001)
            {
                await SetRotationAsync(Rotation);
            }
        }
        public async ValueTask SetLatLngAsync(List<double> latLng)
        {
            // Keeps the very list passed in, so later in-place edits to that list are not seen as
            // a change by OnParametersSetAsync; assign a new list instead.
            _lastLatLng = latLng;
            if (LatLng is null || !LatLng.SequenceEqual(latLng))
            {
                LatLng = latLng;
            }
            if (_jsObjectReference is not null)
            {
                await _jsObjectReference.InvokeVoidAsync("setLngLat", latLng);
            }
        }
        public async ValueTask SetRotationAsync(double rotation)
        {
            _lastRotation = rotation;
            // Writes Rotation only on a real difference, so Options is left untouched when the
            // value already matches.
            if (Math.Abs(Options.Rotation - rotation) > 0.001)
            {
                Rotation = rotation;
            }

            if (_jsObjectReference is not null)
            {
                await _jsObjectReference.InvokeVoidAsync("setRotation", rotation);
            }
        }
    }
}
