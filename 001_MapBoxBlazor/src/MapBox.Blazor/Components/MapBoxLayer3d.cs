/*
 * Blazor component for a 3D model layer whose position, rotation and popup label are kept in step
 * with a JavaScript object. Most parameters forward into two serialized option objects, Options
 * and ThreeDOptions, while Rotation and LatLng are serialized at top level. OnParametersSetAsync
 * sends coordinates and rotation only when they change. The popup label link is attempted when a
 * popup child registers, when JavaScript reports the model loaded, and whenever the popup
 * refreshes its content. Disposal detaches the component from its parent and asks JavaScript to
 * remove the model by Id.
 */
using MapBox.Blazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Text.Json.Serialization;

namespace MapBox.Blazor.Components
{
    public class MapBoxLayer3d : MapComponent
    {
        [JsonPropertyName("options")]
        public MapBoxLayer3dOptions Options { get; set; } = new MapBoxLayer3dOptions();
        [JsonPropertyName("threeDOptions")]
        public ThreeDModelOptions ThreeDOptions { get; set; } = new ThreeDModelOptions();
        /// <summary>
        /// Sent through setModelRotation; this is separate from ObjectRotation, which lives in
        /// ThreeDOptions.Rotation.
        /// </summary>
        [Parameter]
        [JsonPropertyName("rotation")]
        public Coordinate Rotation { get; set; } = new Coordinate();
        [Parameter, JsonIgnore]
        public string Id { get => Options.Id; set => Options.Id = value; }
        [Parameter, JsonIgnore]
        public string Type { get => Options.Type; set => Options.Type = value; }
        [Parameter, JsonIgnore]
        public double? FixedZoom { get => ThreeDOptions.FixedZoom; set => ThreeDOptions.FixedZoom = value; }
        [Parameter, JsonIgnore]
        public double MaxZoom { get => Options.MaxZoom; set => Options.MaxZoom = value; }
        [Parameter, JsonIgnore]
        public double MinZoom { get => Options.MinZoom; set => Options.MinZoom = value; }
        [Parameter, JsonIgnore]
        public string RenderingMode { get => Options.RenderingMode; set => Options.RenderingMode = value; }
        [Parameter, JsonIgnore]
        public string ObjectUrl { get => ThreeDOptions.Obj; set => ThreeDOptions.Obj = value; }
        [Parameter, JsonIgnore]
        public string ObjectType { get => ThreeDOptions.Type; set => ThreeDOptions.Type = value; }
        [Parameter, JsonIgnore]
        public Coordinate Scale { get => ThreeDOptions.Scale; set => ThreeDOptions.Scale = value; }
        [Parameter, JsonIgnore]
        public string? Slot { get => Options.Slot; set => Options.Slot = value; }
        [Parameter, JsonIgnore]
        public bool Tooltip { get => ThreeDOptions.Tooltip; set => ThreeDOptions.Tooltip = value; }
        [Parameter, JsonIgnore]
        public string Units { get => ThreeDOptions.Units; set => ThreeDOptions.Units = value; }
        [Parameter, JsonIgnore]
        public Coordinate ObjectRotation { get => ThreeDOptions.Rotation; set => ThreeDOptions.Rotation = value; }

        [Parameter]
        [JsonPropertyName("latLng")]
        public List<double>? LatLng { get; set; }
        [JsonIgnore]
        internal IJSObjectReference? _jsObjectReference;

        /// <summary>
        /// Created lazily on first access and then reused; DisposeAsync disposes it, after which
        /// JavaScript can no longer call OnModelLoaded through it.
        /// </summary>
        [JsonIgnore]
        internal DotNetObjectReference<MapBoxLayer3d> _dotNetObjectReference => _dotNetObjectReferenceValue ??= DotNetObjectReference.Create(this);
        private DotNetObjectReference<MapBoxLayer3d>? _dotNetObjectReferenceValue;
        private List<double>? _lastLatLng;
        /// <summary>
        /// Null until the first SetRotationAsync, so the first parameter set always sends Rotation,
        /// even the default Coordinate.
        /// </summary>
        private Coordinate? _lastRotation;

        private MapBoxPopup? _popup;

        /// <summary>
        /// Subscribes to the popup's RefreshContentCallback, which MapBoxPopup.RefreshContentAsync
        /// invokes at its start, even before it has a JavaScript reference, so the label is re-sent
        /// on each refresh.
        /// </summary>
        public override async Task RegisterChildComponentAsync(MapComponent child)
        {
            if (child is MapBoxPopup popup)
            {
                _popup = popup;
                _popup.RefreshContentCallback += RefreshPopupContentCallback;
                await UpdateLabelAsync();
            }
            await base.RegisterChildComponentAsync(child);
        }
        public override async Task UnregisterChildComponentAsync(MapComponent child)
        {
            if (child is MapBoxPopup popup)
            {
                _popup.RefreshContentCallback -= RefreshPopupContentCallback;
                _popup = null;
            }
            await base.UnregisterChildComponentAsync(child);
        }

        protected async override Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            // The first non-null LatLng is always sent; later ones only when SequenceEqual finds
            // different contents, e.g. [1, 2] followed by [1, 3].
            if (LatLng != null && _lastLatLng == null)
            {
                await SetLatLngAsync(LatLng);
            }
            else if (LatLng != null && _lastLatLng != null && !LatLng.SequenceEqual(_lastLatLng))
            {
                await SetLatLngAsync(LatLng);
            }

            if (_lastRotation == null)
            {
                await SetRotationAsync(Rotation);
            }
            else if (_lastRotation != null && !Rotation.Equals(_lastRotation))
            {
                await SetRotationAsync(Rotation);
            }
        }

        public async ValueTask SetLatLngAsync(List<double> latLng)
        {
            _lastLatLng = latLng;
            // LatLng is replaced only on a content change; _lastLatLng keeps the list passed in,
            // so later in-place edits to that list are not detected.
            if (LatLng is null || !LatLng.SequenceEqual(latLng))
            {
                LatLng = latLng;
            }
            if (_jsObjectReference != null)
            {
                // JavaScript addresses the model by its Id, which is read from Options.
                await _jsObjectReference.InvokeVoidAsync("setModelCoords", Id, latLng);
            }
        }

        public async ValueTask SetRotationAsync(Coordinate rotation)
        {
            _lastRotation = rotation;
            if (!Rotation.Equals(rotation))
            {
                Rotation = rotation;
            }

            if (_jsObjectReference != null)
            {
                await _jsObjectReference.InvokeVoidAsync("setModelRotation", Id, rotation);
            }
        }

        public async ValueTask UpdateLabelAsync()
        {
            // Needs both the JavaScript reference and a popup; OnModelLoaded calls this again once
            // JavaScript reports the model ready.
            if (_jsObjectReference != null && _popup is not null)
            {
                await _jsObjectReference.InvokeVoidAsync("setModelLabel", Id, _popup.Id);
            }
        }
        [JSInvokable("OnModelLoaded")]
        public async Task OnModelLoaded()
        {
            await UpdateLabelAsync();
        }

        /// <summary>
        /// An event handler must return void, so this is async void; it only re-links the popup
        /// label.
        /// </summary>
        private async void RefreshPopupContentCallback(object? sender, EventArgs args)
        {
            await UpdateLabelAsync();
        }

        public override async ValueTask DisposeAsync()
        {
            await base.DisposeAsync();

            // Clears Parent and the registration flag after the base class has unregistered this
            // component from its parent.
            await SetParentAsync(null);

            if (_jsObjectReference is not null)
            {
                // Removes the model from the map before the reference is dropped.
                await _jsObjectReference.InvokeVoidAsync("removeModel", Id);
            }

            _jsObjectReference = null;

            _dotNetObjectReferenceValue?.Dispose();
        }
    }
}
