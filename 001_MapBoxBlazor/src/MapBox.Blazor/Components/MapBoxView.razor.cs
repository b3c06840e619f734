/*
 * Hosts a Mapbox GL map in a Blazor component and relays the map's events back to .NET callbacks.
 * Parameters are copied into an options object at initialization, and the map is created once
 * after the first render through MapBoxJsInterop. Readiness is detected in two ways: by asking the
 * map directly in CheckIfLoaded, or by "styleload" and "load" events arriving through
 * EventCallback. Controls, images, layers and markers that register before the map is loaded are
 * queued and replayed once it loads. Most camera and bounds calls use the JS object returned at
 * creation, while other calls go through MapBoxJsInterop keyed by Id.
 */
using MapBox.Blazor.Interfaces;
using MapBox.Blazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using System.Collections.Concurrent;
using System.Text.Json;

namespace MapBox.Blazor.Components
{
    public partial class MapBoxView : MapComponent
    {
        [Parameter]
        public double StartingLatitude { get; set; }

        [Parameter]
        public double StartingLongitude { get; set; }

        [Parameter]
        public string AccessToken { get; set; }


        [Parameter]
        public bool Antialias { get; set; }

        [Parameter]
        public int MinPitch { get; set; }
        [Parameter]
        public int MinZoom { get; set; }

        [Parameter]
        public int Pitch { get; set; }

        /// <summary>
        /// Passed to both CreateMapAsync and RemoveMapAsync. When true, DisposeAsync also skips
        /// disposing the JS map reference.
        /// </summary>
        [Parameter]
        public bool TryToReuseInSession { get; set; }

        [Parameter]
        public bool TestMode { get; set; }

        [Parameter]
        public double Zoom { get; set; }

        [Parameter]
        public EventCallback<double> ZoomChanged { get; set; }

        [Parameter]
        public string Style { get; set; }


        /// <summary>
        /// Backing field for the lazily created reference below. One instance is shared by
        /// CreateMapAsync and RequestAnimationFrameAsync, so JS calls back into this same
        /// component.
        /// </summary>
        private DotNetObjectReference<MapBoxView> _dotNetObjectReferenceValue;
        private DotNetObjectReference<MapBoxView> _dotNetObjectReference => _dotNetObjectReferenceValue ??= DotNetObjectReference.Create(this);

        /// <summary>
        /// Set only by MapLoadedAsync. Until then, registrations and adds are queued instead of
        /// reaching the map.
        /// </summary>
        public bool IsLoaded { get; private set; }

        [Parameter]
        public EventCallback MapLoaded { get; set; }

        [Parameter]
        public EventCallback StyleLoaded { get; set; }

        /// <summary>
        /// Receives the numeric payload of each "animationframe" event, read with
        /// JsonElement.GetDouble.
        /// </summary>
        [Parameter]
        public EventCallback<double> OnAnimationFrame { get; set; }

        [Parameter]
        public EventCallback DragStart { get; set; }

        [Parameter]
        public EventCallback DragEvent { get; set; }

        [Parameter]
        public EventCallback DragEnd { get; set; }

        [Parameter]
        public EventCallback MoveStart { get; set; }

        [Parameter]
        public EventCallback MoveEvent { get; set; }

        [Parameter]
        public EventCallback MoveEnd { get; set; }

        [Parameter]
        public EventCallback ZoomStart { get; set; }

        [Parameter]
        public EventCallback ZoomEvent { get; set; }

        [Parameter]
        public EventCallback ZoomEnd { get; set; }

        [Inject]
        private ILogger<MapBoxView> Logger { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private MapBoxJsInterop MapBoxJsInterop { get; set; }

        /// <summary>
        /// Defaults to a fresh GUID for each instance. It is the key for every MapBoxJsInterop
        /// call, so two views never share map state unless they are given the same Id.
        /// </summary>
        [Parameter]
        public string Id { get; set; } = Guid.NewGuid().ToString();

        [Parameter]
        public bool DoubleClickZoom { get; set; } = true;
        [Parameter]
        public bool DragPan { get; set; } = true;

        [Parameter]
        public bool DragRotate { get; set; } = true;

        [Parameter]
        public bool Interactive { get; set; } = true;

        [Parameter]
        public bool Keyboard { get; set; } = true;
        [Parameter]
        public string Language { get; set; } = "auto";
        [Parameter]
        public string LogoPosition { get; set; } = "bottom-left";
        [Parameter]
        public int MaxPitch { get; set; } = 85;
        [Parameter]
        public int MaxZoom { get; set; } = 22;
        [Parameter]
        public bool PerformanceMetricsCollection { get; set; } = true;
        [Parameter]
        public bool PitchWithRotate { get; set; } = true;
        [Parameter]
        public string MapStyle { get; set; } = "mapbox://styles/mapbox/streets-v12";
        [Parameter]
        public bool TrackResize { get; set; } = true;



        /// <summary>
        /// Filled once in OnInitialized and handed to CreateMapAsync on first render.
        /// </summary>
        private MapBoxOptions _mapBoxOptions = new MapBoxOptions();
        /// <summary>
        /// Children that registered while IsLoaded was false. MapLoadedAsync drains this queue
        /// through RegisterChildComponentAsync.
        /// </summary>
        private ConcurrentQueue<MapComponent> _childrenPendingRegistrations = new();

        /// <summary>
        /// Keeps the map from being created a second time.
        /// </summary>
        private bool _mapCreated;
        /// <summary>
        /// Becomes true once the style is known to be loaded. This makes CheckIfLoaded skip the
        /// style query on later calls.
        /// </summary>
        private bool _styleReady;
        /// <summary>
        /// The map object returned by CreateMapAsync. It is null until after the first render, so
        /// any method that calls it directly needs the map created first.
        /// </summary>
        private IJSObjectReference _jsObjectReference;

        /// <summary>
        /// Parameters are read only here. Changing them after initialization does not reach the
        /// map, because the options are never rebuilt; runtime changes go through the setter
        /// methods instead. MapStyle is copied into the options' Style.
        /// </summary>
        protected override void OnInitialized()
        {
            _mapBoxOptions.StartingLatitude = StartingLatitude;
            _mapBoxOptions.StartingLongitude = StartingLongitude;
            _mapBoxOptions.Antialias = Antialias;
            _mapBoxOptions.DoubleClickZoom = DoubleClickZoom;
            _mapBoxOptions.DragPan = DragPan;
            _mapBoxOptions.DragRotate = DragRotate;
            _mapBoxOptions.Interactive = Interactive;
            _mapBoxOptions.Keyboard = Keyboard;
            _mapBoxOptions.Language = Language;
            _mapBoxOptions.LogoPosition = LogoPosition;
            _mapBoxOptions.MaxPitch = MaxPitch;
            _mapBoxOptions.MaxZoom = MaxZoom;
            _mapBoxOptions.MinPitch = MinPitch;
            _mapBoxOptions.MinZoom = MinZoom;
            _mapBoxOptions.PerformanceMetricsCollection = PerformanceMetricsCollection;
            _mapBoxOptions.Pitch = Pitch;
            _mapBoxOptions.PitchWithRotate = PitchWithRotate;
            _mapBoxOptions.Style = MapStyle;
            _mapBoxOptions.TestMode = TestMode;
            _mapBoxOptions.TrackResize = TrackResize;
            _mapBoxOptions.Zoom = Zoom;

            Logger.LogInformation("MapBoxView Initialized");
        }

        /// <summary>
        /// Dispatches on the child's runtime type. The generic layer cases match only those exact
        /// closed types, so a layer with other type arguments falls through to the base
        /// implementation.
        /// </summary>
        public override async Task RegisterChildComponentAsync(MapComponent child)
        {
            Logger.LogInformation("Register Child Component: " + child.GetType().Name);

            // Before load, the child is parked and the method returns. MapLoadedAsync later calls
            // this method again for it.
            if (!IsLoaded)
            {
                _childrenPendingRegistrations.Enqueue(child);
                return;
            }

            switch (child)
            {
                case FullscreenControl fullscreenControl:
                    await AddFullscreenControlAsync(fullscreenControl);
                    break;
                case MapBoxImage mapBoxImage:
                    await AddImageAsync(mapBoxImage);
                    break;
                case MapBoxLayer<MapBoxFeature<MapBoxLineString>, MapBoxLayerLineLayout> mapBoxLayerLine:
                    await AddLayerAsync(mapBoxLayerLine);
                    break;
                case MapBoxLayer<MapBoxFeature<MapBoxPoint>, MapBoxLayerIconLayout> mapBoxLayerPoint:
                    await AddLayerAsync(mapBoxLayerPoint);
                    break;
                case MapBoxLayer3d mapBoxLayerModel:
                    await AddLayerAsync(mapBoxLayerModel);
                    // A 3D model layer also has its label updated once it is on the map.
                    await mapBoxLayerModel.UpdateLabelAsync();
                    break;
                case MapBoxMarker mapBoxMarker:
                    await AddMarkerAsync(mapBoxMarker);
                    break;
                case NavigationControl navigationControl:
                    await AddNavigationControlAsync(navigationControl);
                    break;
                case ScaleControl scaleControl:
                    await AddScaleControlAsync(scaleControl);
                    break;
                default:
                    await base.RegisterChildComponentAsync(child);
                    break;
            }
        }

        /// <summary>
        /// Mirrors the registration switch with the matching remove methods.
        /// </summary>
        public override async Task UnregisterChildComponentAsync(MapComponent child)
        {
            Logger.LogInformation("Unregistering Child Component: " + child.GetType().Name);
            // Before load, nothing has been added to the JS map, so there is nothing to remove and
            // the method returns.
            if (!IsLoaded) return;

            switch (child)
            {
                case FullscreenControl fullscreenControl:
                    await RemoveFullscreenControlAsync(fullscreenControl);
                    break;
                case MapBoxImage mapBoxImage:
                    await RemoveImageAsync(mapBoxImage);
                    break;
                case MapBoxLayer<MapBoxFeature<MapBoxLineString>, MapBoxLayerLineLayout> mapBoxLayerLine:
                    await RemoveLayerAsync(mapBoxLayerLine);
                    break;
                case MapBoxLayer<MapBoxFeature<MapBoxPoint>, MapBoxLayerIconLayout> mapBoxLayerPoint:
                    await RemoveLayerAsync(mapBoxLayerPoint);
                    break;
                case MapBoxLayer3d mapBoxLayerModel:
                    await RemoveLayerAsync(mapBoxLayerModel);
                    break;
                case MapBoxMarker mapBoxMarker:
                    await RemoveMarkerAsync(mapBoxMarker);
                    break;
                case NavigationControl navigationControl:
                    await RemoveNavigationControlAsync(navigationControl);
                    break;
                case ScaleControl scaleControl:
                    await RemoveScaleControlAsync(scaleControl);
                    break;
                default:
                    await base.UnregisterChildComponentAsync(child);
                    break;
            }
        }

        /// <summary>
        /// JS interop is available only after rendering, so the map is created here, on the first
        /// render only.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {

            if (firstRender && !_mapCreated)
            {
                _jsObjectReference = await MapBoxJsInterop.CreateMapAsync(JSRuntime, Id, _dotNetObjectReference, _mapBoxOptions, TryToReuseInSession);
                _mapCreated = true;
                // Asks the map directly whether the style and the map are already loaded. This way
                // readiness is picked up even if no "styleload" or "load" event reaches
                // EventCallback afterwards.
                await CheckIfLoaded();
            }


        }

        /// <summary>
        /// The returned JS reference is stored on the control so RemoveFullscreenControlAsync can
        /// hand the same object back.
        /// </summary>
        public async ValueTask AddFullscreenControlAsync(FullscreenControl fullscreenControl)
        {
            fullscreenControl.JsObjectReference = await MapBoxJsInterop.AddFullscreenControlAsync(Id);
        }

        /// <summary>
        /// Does nothing for a control that never received a JS reference.
        /// </summary>
        public async ValueTask RemoveFullscreenControlAsync(FullscreenControl fullscreenControl)
        {
            if (fullscreenControl.JsObjectReference != null)
            {
                await MapBoxJsInterop.RemoveControlAsync(Id, fullscreenControl.JsObjectReference);
            }

        }

        /// <summary>
        /// Removes the fullscreen control by map Id alone, without a control object.
        /// </summary>
        public async ValueTask RemoveFullscreenControlAsync()
        {
            await MapBoxJsInterop.RemoveFullscreenControlAsync(Id);
        }



        /// <summary>
        /// Passes the control's compass, zoom and pitch settings, and keeps the returned reference
        /// for removal.
        /// </summary>
        public async ValueTask AddNavigationControlAsync(NavigationControl navigationControl)
        {
            navigationControl.JsObjectReference = await MapBoxJsInterop.AddNavigationControlAsync(Id,
                                                                                    navigationControl.ShowCompass,
                                                                                    navigationControl.ShowZoom,
                                                                                    navigationControl.VisualizePitch);
        }

        public async ValueTask RemoveNavigationControlAsync(NavigationControl navigationControl)
        {
            if (navigationControl.JsObjectReference != null)
            {
                await MapBoxJsInterop.RemoveControlAsync(Id, navigationControl.JsObjectReference);
            }
        }

        public async ValueTask RemoveNavigationControlAsync()
        {
            await MapBoxJsInterop.RemoveNavigationControlAsync(Id);
        }

        /// <summary>
        /// MaxWidth and Unit are passed through as given. The returned reference is kept on the
        /// control for RemoveScaleControlAsync.
        /// </summary>
        public async ValueTask AddScaleControlAsync(ScaleControl scaleControl)
        {
            scaleControl.JsObjectReference = await MapBoxJsInterop.AddScaleControlAsync(Id, scaleControl.MaxWidth, scaleControl.Unit);
        }

        public async ValueTask RemoveScaleControlAsync(ScaleControl scaleControl)
        {
            if (scaleControl.JsObjectReference != null)
            {
                await MapBoxJsInterop.RemoveControlAsync(Id, scaleControl.JsObjectReference);
            }
        }

        /// <summary>
        /// Removes a scale control by map Id and unit string, with no stored reference.
        /// </summary>
        public async ValueTask RemoveScaleControlAsync(string unit)
        {
            await MapBoxJsInterop.RemoveScaleControlAsync(Id, unit);
        }


        /// <summary>
        /// Calling this twice is harmless, because IsAddedToMap returns early the second time.
        /// Before load, the layer is queued just as in RegisterChildComponentAsync.
        /// </summary>
        public async ValueTask AddLayerAsync<T, U>(MapBoxLayer<T, U> layer) where T : IMapBoxData
                                                                           where U : IMapBoxLayerLayout
        {
            if (!IsLoaded)
            {
                _childrenPendingRegistrations.Enqueue(layer);
                return;
            }
            if (layer.IsAddedToMap) return;

            // When the layer has no parent, only SetParentAsync runs here and the interop add is
            // skipped. The direct interop add happens only for a layer that already has a parent.
            // Either way, the layer is then flagged as added.
            if (layer.Parent == null)
            {
                await layer.SetParentAsync(this);
            }
            else
            {
                await MapBoxJsInterop.AddLayerAsync(Id, layer);
            }

            layer.IsAddedToMap = true;
        }

        /// <summary>
        /// Detaches the parent before removing the layer from the map. A layer never flagged as
        /// added is left alone.
        /// </summary>
        public async ValueTask RemoveLayerAsync<T, U>(MapBoxLayer<T, U> layer) where T : IMapBoxData
                                                                               where U : IMapBoxLayerLayout
        {
            if (!layer.IsAddedToMap) return;
            await layer.SetParentAsync(null);
            await MapBoxJsInterop.RemoveLayerAsync(Id, layer);
            layer.IsAddedToMap = false;
        }

        /// <summary>
        /// Unlike the generic overload, this one always makes the interop add call, whether or not
        /// it first had to set the parent.
        /// </summary>
        public async ValueTask AddLayerAsync(MapBoxLayer3d layer)
        {
            if (!IsLoaded)
            {
                _childrenPendingRegistrations.Enqueue(layer);
                return;
            }
            if (layer.IsAddedToMap) return;

            if (layer.Parent == null)
            {
                await layer.SetParentAsync(this);
            }

            await MapBoxJsInterop.AddLayerAsync(Id, layer);
            layer.IsAddedToMap = true;
        }

        public async ValueTask RemoveLayerAsync(MapBoxLayer3d layer)
        {
            if (!layer.IsAddedToMap) return;
            await layer.SetParentAsync(null);
            // Removes the 3D layer through the map object's removeLayer by layer.Id, rather than
            // through MapBoxJsInterop.
            await _jsObjectReference.InvokeVoidAsync("removeLayer", layer.Id);
            layer.IsAddedToMap = false;
        }

        /// <summary>
        /// No added flag is kept for images. When the image already has a parent, each call repeats
        /// the interop add.
        /// </summary>
        public async ValueTask AddImageAsync(MapBoxImage mapBoxImage)
        {

            if (!IsLoaded)
            {
                _childrenPendingRegistrations.Enqueue(mapBoxImage);
                return;
            }
            if (mapBoxImage.Parent == null)
            {
                await mapBoxImage.SetParentAsync(this);
            }
            else
            {
                await MapBoxJsInterop.AddImageAsync(Id, mapBoxImage);
            }


        }
        /// <summary>
        /// Before load this does nothing. Otherwise it clears any parent, then removes the image
        /// from the map.
        /// </summary>
        public async ValueTask RemoveImageAsync(MapBoxImage mapBoxImage)
        {
            if (!IsLoaded) return;
            if (mapBoxImage.Parent != null)
            {
                await mapBoxImage.SetParentAsync(null);
            }
            await MapBoxJsInterop.RemoveImageAsync(Id, mapBoxImage);
        }

        /// <summary>
        /// Follows the same queue, added-flag and parent rules as the generic AddLayerAsync.
        /// </summary>
        public async ValueTask AddMarkerAsync(MapBoxMarker mapBoxMarker)
        {


            if (!IsLoaded)
            {
                _childrenPendingRegistrations.Enqueue(mapBoxMarker);
                return;
            }
            if (mapBoxMarker.IsAddedToMap)
            {
                return;
            }

            if (mapBoxMarker.Parent == null)
            {
                await mapBoxMarker.SetParentAsync(this);
            }
            else
            {
                await MapBoxJsInterop.AddMarkerAsync(Id, mapBoxMarker);
            }

            mapBoxMarker.IsAddedToMap = true;

        }
        /// <summary>
        /// Only a marker flagged as added is removed; any other marker logs a warning and returns.
        /// </summary>
        public async ValueTask RemoveMarkerAsync(MapBoxMarker mapBoxMarker)
        {
            if (!mapBoxMarker.IsAddedToMap)
            {
                Logger.LogWarning("Marker {Id} is not added to the map yet", mapBoxMarker.Id);
                return;
            }

            await mapBoxMarker.SetParentAsync(null);

            // The marker's own JS object removes itself. If it has none, the marker is still
            // marked as not added after a warning.
            if (mapBoxMarker._jsObjectReference != null)
            {
                await mapBoxMarker._jsObjectReference.InvokeVoidAsync("remove");
            }
            else
            {
                Logger.LogWarning("Marker {Id} has no JSObjectReference", mapBoxMarker.Id);
            }

            mapBoxMarker.IsAddedToMap = false;
        }


        /// <summary>
        /// The bounds are passed straight to the map's fitBounds. In Mapbox GL that means two
        /// corner pairs, such as [[west, south], [east, north]]. A null options value is sent as JS
        /// null.
        /// </summary>
        public async ValueTask FitBoundsAsync(List<List<double>> boundingBox, MapBoxBoundsOptions options = default)
        {
            await _jsObjectReference.InvokeVoidAsync("fitBounds", boundingBox, options);
        }

        /// <summary>
        /// getBounds returns a JS LngLatBounds object, and toArray turns it into [[swLng, swLat],
        /// [neLng, neLat]]. The intermediate reference is released by await using.
        /// </summary>
        public async ValueTask<List<List<double>>> GetBoundsAsync()
        {
            await using var latLngBounds = await _jsObjectReference.InvokeAsync<IJSObjectReference>("getBounds");

            return await latLngBounds.InvokeAsync<List<List<double>>>("toArray");
        }

        /// <summary>
        /// Reads and writes the map's pitch and zoom limits directly. A null argument is sent to JS
        /// as null.
        /// </summary>
        public async ValueTask<double> GetMaxPitchAsync() => await _jsObjectReference.InvokeAsync<double>("getMaxPitch");
        public async ValueTask SetMaxPitchAsync(double? pitch) => await _jsObjectReference.InvokeVoidAsync("setMaxPitch", pitch);

        public async ValueTask<double> GetMinPitchAsync() => await _jsObjectReference.InvokeAsync<double>("getMinPitch");
        public async ValueTask SetMinPitchAsync(double? pitch) => await _jsObjectReference.InvokeVoidAsync("setMinPitch", pitch);

        public async ValueTask SetMaxZoomAsync(double? zoom) => await _jsObjectReference.InvokeVoidAsync("setMaxZoom", zoom);
        public async ValueTask<double> GetMaxZoomAsync() => await _jsObjectReference.InvokeAsync<double>("getMaxZoom");


        public async ValueTask SetMinZoomAsync(double? zoom) => await _jsObjectReference.InvokeVoidAsync("setMinZoom", zoom);
        public async ValueTask<double> GetMinZoomAsync() => await _jsObjectReference.InvokeAsync<double>("getMinZoom");

        /// <summary>
        /// Frames arrive back through this component's object reference as the "animationframe"
        /// event handled in EventCallback.
        /// </summary>
        public async ValueTask RequestAnimationFrameAsync()
        {
            await MapBoxJsInterop.RequestAnimationFrameAsync(_dotNetObjectReference);
        }

        /// <summary>
        /// Hands the free camera options to the interop layer for the map with this Id.
        /// </summary>
        public async ValueTask SetFreeCameraPosition(MapBoxFreeCameraOptions freeCameraOptions)
        {
            await MapBoxJsInterop.SetFreeCameraPosition(Id, freeCameraOptions);
        }

        /// <summary>
        /// Swaps the basemap style in place. _styleReady is not reset here, so a later "styleload"
        /// event is handled by EventCallback, not by CheckIfLoaded.
        /// </summary>
        public async ValueTask SetStyleAsync(string basemapStyle)
        {
            await _jsObjectReference.InvokeVoidAsync("setStyle", basemapStyle);
        }

        /// <summary>
        /// The handler name is passed through unchanged to the interop call for this map.
        /// </summary>
        public async ValueTask EnableHandlerAsync(string handler)
        {
            await MapBoxJsInterop.EnableMapHandlerAsync(Id, handler);
        }

        public async ValueTask DisableHandlerAsync(string handler)
        {
            await MapBoxJsInterop.DisableMapHandlerAsync(Id, handler);
        }
        public async ValueTask JumpToAsync(MapBoxCameraOptions options)
        {
            await _jsObjectReference.InvokeVoidAsync("jumpTo", options);
        }
        public async ValueTask EaseToAsync(MapBoxCameraOptions options)
        {
            await _jsObjectReference.InvokeVoidAsync("easeTo", options);
        }

        /// <summary>
        /// Pushes the source's current data to the map with this Id. Being internal, it is meant
        /// for source components within this library.
        /// </summary>
        internal async ValueTask UpdateSourceDataAsync<T>(IMapBoxSource<T> mapBoxSource) where T : IMapBoxData
        {
            await MapBoxJsInterop.UpdateSourceDataAsync(Id, mapBoxSource);
        }

        /// <summary>
        /// Runs when CheckIfLoaded sees the map as loaded, and also on each "load" event.
        /// </summary>
        private async ValueTask MapLoadedAsync()
        {
            Logger.LogInformation("Map Loaded");
            // Set before the queue is drained, so replayed children reach the switch in
            // RegisterChildComponentAsync instead of being queued again.
            IsLoaded = true;
            // Waits 250 ms before raising MapLoaded and replaying queued children.
            await Task.Delay(250);
            await MapLoaded.InvokeAsync();
            // Loops until the queue is empty. TryDequeue keeps an empty or concurrently drained
            // queue from throwing.
            while (!_childrenPendingRegistrations.IsEmpty)
            {
                if (_childrenPendingRegistrations.TryDequeue(out var child))
                {
                    await RegisterChildComponentAsync(child);
                }
            }
        }

        /// <summary>
        /// Marks the style ready and raises StyleLoaded, then checks whether the whole map is
        /// loaded.
        /// </summary>
        private async ValueTask StyleLoadedAsync()
        {
            Logger.LogInformation("Map Style Loaded");

            _styleReady = true;
            await StyleLoaded.InvokeAsync();
            // Because _styleReady is already true, this nested CheckIfLoaded skips the style query
            // and checks only loaded, so it cannot recurse back here.
            await CheckIfLoaded();
        }

        /// <summary>
        /// Checks the style first, then the map. For example, if isStyleLoaded returns true,
        /// StyleLoadedAsync runs a nested check that may call MapLoadedAsync. Back here, IsLoaded
        /// is then true, so the loaded query is skipped.
        /// </summary>
        private async ValueTask CheckIfLoaded()
        {
            if (!_styleReady)
            {
                if (await _jsObjectReference.InvokeAsync<bool>("isStyleLoaded"))
                {
                    await StyleLoadedAsync();
                }
            }

            if (!IsLoaded)
            {
                if (await _jsObjectReference.InvokeAsync<bool>("loaded"))
                {
                    await MapLoadedAsync();
                }
            }
        }


        /// <summary>
        /// Invoked from JS under the name "EventCallback". Any event name not listed below is
        /// ignored.
        /// </summary>
        [JSInvokable("EventCallback")]
        public async Task EventCallback(string eventName, JsonElement data)
        {
            // "animationframe" fires once per frame, so it is left out of trace logging.
            if (eventName != "animationframe") Logger.LogTrace("EventCallback: " + eventName);
            switch (eventName)
            {
                case "animationframe":
                    await OnAnimationFrame.InvokeAsync(data.GetDouble());
                    break;
                case "dragstart":
                    await DragStart.InvokeAsync();
                    break;
                case "drag":
                    await DragEvent.InvokeAsync();
                    break;
                case "dragend":
                    await DragEnd.InvokeAsync();
                    break;
                case "load":
                    await MapLoadedAsync();
                    break;
                case "movestart":
                    await MoveStart.InvokeAsync();
                    break;
                case "move":
                    await MoveEvent.InvokeAsync();
                    break;
                case "moveend":
                    await MoveEnd.InvokeAsync();
                    break;
                case "styleload":
                    await StyleLoadedAsync();
                    break;
                case "zoomstart":
                    await ZoomStart.InvokeAsync();
                    break;
                case "zoom":
                    await ZoomEvent.InvokeAsync();
                    break;
                case "zoomend":
                    await ZoomEnd.InvokeAsync();
                    // After a zoom ends, the map's actual zoom is read back into Zoom, so the
                    // value reported by ZoomChanged is the real zoom and not the requested one.
                    Zoom = await MapBoxJsInterop.GetZoomAsync(Id);
                    await ZoomChanged.InvokeAsync(Zoom);
                    break;
            }
        }

        /// <summary>
        /// Makes DisposeAsync run its teardown only once. The flag is set only after every step
        /// succeeds.
        /// </summary>
        private bool _isDisposed = false;

        public override async ValueTask DisposeAsync()
        {
            if (_isDisposed) return;

            Logger.LogInformation("Closing MapBox View");
            // The map is removed by Id first. When TryToReuseInSession is true, the JS map object
            // is kept rather than disposed.
            await MapBoxJsInterop.RemoveMapAsync(Id, TryToReuseInSession);
            if (!TryToReuseInSession)
            {
                await _jsObjectReference.DisposeAsync();
            }
            // Releases the .NET reference held by JS, so callbacks to this component stop
            // resolving after disposal.
            _dotNetObjectReference.Dispose();
            await base.DisposeAsync();
            _isDisposed = true;
            Logger.LogInformation("MapBox View Closed");
        }

    }
}
