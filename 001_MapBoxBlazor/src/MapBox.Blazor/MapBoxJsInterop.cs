using MapBox.Blazor.Components;
using MapBox.Blazor.Interfaces;
using MapBox.Blazor.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MapBox.Blazor;

/// <summary>
/// The Service that handles API Interop with Javascript and MapBoxGLJS
/// </summary>
public class MapBoxJsInterop : IAsyncDisposable
{
    /// <summary>
    /// Created map handles, keyed by container id. Every per-map call looks its map up here, so
    /// callers must pass the same id they used in CreateMapAsync.
    /// </summary>
    private readonly ConcurrentDictionary<string, IJSObjectReference> _maps = new();
    private IJSObjectReference? _module;
    /// <summary>
    /// Created lazily on first use. All maps then share one .NET reference to this service for JS
    /// callbacks such as OnMapLoaded, and it is released in DisposeAsync.
    /// </summary>
    private DotNetObjectReference<MapBoxJsInterop> _dotNetObjectReference => _dotNetObjectReferenceValue ??= DotNetObjectReference.Create(this);
    private DotNetObjectReference<MapBoxJsInterop>? _dotNetObjectReferenceValue;
    /// <summary>
    /// Pending load signals, keyed by container id. An entry lives from CreateMapAsync until
    /// OnMapLoaded completes and removes it, and per-map calls wait on it meanwhile.
    /// </summary>
    private readonly ConcurrentDictionary<string, TaskCompletionSource> _mapLoadTasks = new();
    /// <summary>
    /// Lets only one InitializeAsync run at a time, so concurrent callers neither import the module
    /// twice nor send the token in parallel.
    /// </summary>
    private SemaphoreSlim _initializeLock = new SemaphoreSlim(1, 1);
    private IConfiguration _configuration;

    /// <summary>
    /// Indicates whether the MapBoxJsInterop has been initialized.
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Constructor for MapBoxJsInterop, used internally for dependency injection.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    public MapBoxJsInterop(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// Initialize the MapBoxJsInterop with a MapBox GL Token
    /// </summary>
    /// <param name="jsRuntime">Passes in the JSRuntime for the module</param>
    /// <param name="token">MapboxToken</param>
    internal async ValueTask InitializeAsync(IJSRuntime jsRuntime, string token)
    {
        await _initializeLock.WaitAsync();
        try
        {
            // A null or empty token falls back to the "MapBoxApiKey" configuration value. If that
            // is empty too, this throws and IsInitialized stays false.
            if (string.IsNullOrEmpty(token))
            {
                token = _configuration["MapBoxApiKey"];
            }

            if (string.IsNullOrEmpty(token))
            {
                throw new InvalidOperationException("Mapbox API token is required.  Please provide a token in the configuration or pass it in when initializing the Mapbox API.");
            }

            // The module is imported only once. Later initialisations reuse it and only resend the
            // token.
            _module ??= await jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/MapBox.Blazor/mapboxJsInterop.js");

            await _module!.InvokeVoidAsync("initialize", token);
            // Set only after the JS side has taken the token, so a failed attempt leaves the
            // service uninitialised and a later call can retry.
            IsInitialized = true;
        }
        finally
        {
            // Released in finally, so a throw from a missing token or a failed import does not
            // block later callers forever.
            _initializeLock.Release();
        }
    }

    /// <summary>
    /// Creates a MapBox Map on the Javascript Interop and enables access to controls
    /// </summary>
    /// <param name="jsRuntime">Passes in the JSRuntime for the module</param>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="dotNetObjectReference">The Parent Object</param> 
    /// <param name="mapboxOptions">Optionally sets the creation properties of the Map</param>
    /// <param name="allowReuse">Allow Reuse of map</param>
    internal async ValueTask<IJSObjectReference?> CreateMapAsync(IJSRuntime jsRuntime, string containerId, DotNetObjectReference<MapBoxView> dotNetObjectReference, MapBoxOptions? mapboxOptions = null, bool allowReuse = false)
    {
        // Lazy initialisation here has no token to pass, so it relies on the configuration value.
        if (!IsInitialized)
        {
            //If not initialized, we can try once more
            await InitializeAsync(jsRuntime, null);

            if (!IsInitialized)
            {
                throw new InvalidOperationException("Cannot create map before initializing the Mapbox API.");
            }
        }

        ArgumentException.ThrowIfNullOrEmpty(containerId);

        if (mapboxOptions is null)
        {
            mapboxOptions = new MapBoxOptions();
        }

        // Registered before the JS map is created, so an OnMapLoaded callback that arrives during
        // or right after createMap finds the entry. TryAdd keeps an existing pending entry for the
        // same id, so earlier waiters stay attached to it.
        _mapLoadTasks.TryAdd(containerId, new TaskCompletionSource());

        // TestMode skips the WebGL support probe, which would otherwise throw
        // NotSupportedException.
        if (!mapboxOptions.TestMode)
        {
            //If the map is not in test mode, we need to check if MapBoxGLJS is supported
            await CheckIfGLIsSupportedAsync();
        }

        // Two .NET references go to JS: this service's for load notifications, and the view's.
        var map = await _module!.InvokeAsync<IJSObjectReference>("createMap", containerId, mapboxOptions, allowReuse, _dotNetObjectReference, dotNetObjectReference);
        if (map is null)
        {
            throw new InvalidOperationException("Failed to create map.  Please check your access token and try again.");
        }

        // Replaces any earlier handle stored for the same container id, for example when a map is
        // recreated. The earlier handle is not disposed here.
        _maps.AddOrUpdate(containerId, _ => map, (_, _) => map);

        return map;
    }

    /// <summary>
    /// Removes a map from the Javascript Interop
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="allowReuse">Allow Reuse of map</param>
    /// <returns></returns>
    internal async ValueTask RemoveMapAsync(string containerId, bool allowReuse = false)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("removeMap", containerId, allowReuse);
    }

    /// <summary>
    /// Adds a Fullscreen control to the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <returns></returns>
    public async ValueTask<IJSObjectReference> AddFullscreenControlAsync(string containerId)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        return await _module!.InvokeAsync<IJSObjectReference>("addFullscreenControl", containerId);
    }

    /// <summary>
    /// Removes the fullscreen control from the map
    /// </summary>
    /// <param name="containerId">DOM Element to remove the control from</param>
    /// <returns></returns>
    public async ValueTask RemoveFullscreenControlAsync(string containerId)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("removeFullscreenControl", containerId);
    }

    /// <summary>
    /// Adds a Navigation control to the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="showCompass">True for Show compass</param>
    /// <param name="showZoom">True for Show zoom buttons</param>
    /// <param name="visualizePitch">True for Visualize pitch changes</param>
    /// <returns></returns>
    public async ValueTask<IJSObjectReference> AddNavigationControlAsync(string containerId, bool showCompass = true, bool showZoom = true, bool visualizePitch = false)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        return await _module!.InvokeAsync<IJSObjectReference>("addNavigationControl", containerId, showCompass, showZoom, visualizePitch);
    }

    /// <summary>
    /// Removes the navigation control from the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <returns></returns>
    public async ValueTask RemoveNavigationControlAsync(string containerId)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("removeNavigationControl", containerId);
    }

    /// <summary>
    /// Adds a Scale control to the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="maxWidth">Max Width of the scale control in Pixels</param>
    /// <param name="unit">Unit of Measure for the scale control</param>
    /// <returns></returns>
    public async ValueTask<IJSObjectReference> AddScaleControlAsync(string containerId, int maxWidth, string unit)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        return await _module!.InvokeAsync<IJSObjectReference>("addScaleControl", containerId, maxWidth, unit);
    }

    /// <summary>
    /// Removes the scale control from the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="unit">The scale control measure to remove</param>
    /// <returns></returns>
    public async ValueTask RemoveScaleControlAsync(string containerId, string unit)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("removeScaleControl", containerId, unit);
    }

    /// <summary>
    /// Removes a control from the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="control">The controld to remove represented as an IJSObjectReference</param>
    /// <returns></returns>
    public async ValueTask RemoveControlAsync(string containerId, IJSObjectReference control)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("removeControl", containerId, control);
    }

    /// <summary>
    /// Adds a layer to the map
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="U"></typeparam>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="layer">Pass in a layer to add</param>
    /// <returns></returns>
    public async ValueTask AddLayerAsync<T, U>(string containerId, MapBoxLayer<T, U> layer)
            where T : IMapBoxData
            where U : IMapBoxLayerLayout
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        var map = await VerifyAndWaitForMapAsync(containerId);

        // The layer refers to its source by name, so the source is added first.
        await map.InvokeVoidAsync("addSource", layer.SourceName, layer.Source);

        //Add the layer to the map which will reference the source
        await map.InvokeVoidAsync("addLayer", layer);
    }

    /// <summary>
    /// Removes a layer from the map
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="U"></typeparam>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="layer">Pass in a layer to remove</param>
    /// <returns></returns>
    public async ValueTask RemoveLayerAsync<T, U>(string containerId, MapBoxLayer<T, U> layer)
        where T : IMapBoxData
        where U : IMapBoxLayerLayout
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        // Reverse of the add order. The layer goes before its source, because Mapbox GL JS will
        // not remove a source that a layer still uses.
        await _module!.InvokeVoidAsync("safeRemoveLayer", containerId, layer.Id);
        await _module!.InvokeVoidAsync("safeRemoveSource", containerId, layer.SourceName);
    }

    /// <summary>
    /// Adds a layer to the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="layer">Pass in a layer to add</param>
    /// <returns></returns>
    public async ValueTask AddLayerAsync(string containerId, MapBoxLayer3d layer)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        // The layer's own .NET reference is passed so the JS custom layer can call back into it.
        await _module!.InvokeVoidAsync("addLayer3d", containerId, layer, layer._dotNetObjectReference);

        //Attach the child layers JS Object Reference to this Operator
        layer._jsObjectReference = _module;
    }

    /// <summary>
    /// Adds an image to the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="mapBoxImage">Pass in an image to add</param>
    /// <returns></returns>
    public async ValueTask AddImageAsync(string containerId, MapBoxImage mapBoxImage)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("addImage", containerId, mapBoxImage.Id, mapBoxImage.Url);
    }

    /// <summary>
    /// Removes an image from the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="mapBoxImage">Pass in an image to remove</param>
    /// <returns></returns>
    public async ValueTask RemoveImageAsync(string containerId, MapBoxImage mapBoxImage)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("removeImage", containerId, mapBoxImage.Id);
    }

    /// <summary>
    /// Adds a marker to the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="marker">Pass in a marker to add</param>
    /// <returns></returns>
    public async ValueTask AddMarkerAsync(string containerId, MapBoxMarker marker)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        //Add Marker
        IJSObjectReference jsMarker = await _module!.InvokeAsync<IJSObjectReference>("addMarker", containerId, marker);

        //Attach the markers JS Object Reference to the Marker parameter
        marker._jsObjectReference = jsMarker;

        //Do we have a popup to add?
        if (marker.Popup is not null)
        {
            // The popup's JS handle is taken from the marker just created, so it is set only once
            // addMarker has returned.
            MapBoxPopup popup = marker.Popup;
            //Map the Popup the marker's JS Object Reference
            popup._jsObjectReference = await jsMarker.InvokeAsync<IJSObjectReference>("getPopup");
        }
    }

    /// <summary>
    /// Updates the source data of a map
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="mapBoxSource">Pass in a source to update</param>
    /// <returns></returns>
    public async ValueTask UpdateSourceDataAsync<T>(string containerId, IMapBoxSource<T> mapBoxSource) where T : IMapBoxData
    {
        // Waits for the map to load first, so the source exists if it was added at load time.
        IJSObjectReference map = await VerifyAndWaitForMapAsync(containerId);

        // Looked up by SourceName, which must match the name used when the source was added.
        IJSObjectReference source = await map.InvokeAsync<IJSObjectReference>("getSource", mapBoxSource.SourceName);

        await source.InvokeVoidAsync("setData", mapBoxSource.GetData());
    }

    /// <summary>
    /// Requests an animation frame for the Javascript Renderer
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dotNetObjectReference">Javascript Object Reference for the MapBox Component</param>
    public async ValueTask RequestAnimationFrameAsync<T>(DotNetObjectReference<T> dotNetObjectReference) where T : MapComponent
    {
        // Needs only the imported module. Unlike per-map calls, this does not wait for any map to
        // finish loading.
        if (!IsInitialized || _module is null)
        {
            throw new InvalidOperationException("Cannot request animation frame before initializing the Mapbox API.");
        }

        await _module!.InvokeVoidAsync("requestMapboxAnimationFrame", dotNetObjectReference);
    }

    /// <summary>
    /// Updates the free camera position of the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="freeCameraOptions">Pass in a freecamera options to update</param>
    /// <returns></returns>
    public async ValueTask SetFreeCameraPosition(string containerId, MapBoxFreeCameraOptions freeCameraOptions)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("setFreeCameraPosition", containerId, freeCameraOptions);
    }

    /// <summary>
    /// Gets the zoom level of the map
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <returns></returns>
    public async ValueTask<double> GetZoomAsync(string containerId)
    {
        IJSObjectReference map = await VerifyAndWaitForMapAsync(containerId);

        return await map.InvokeAsync<double>("getZoom");
    }

    /// <summary>
    /// Enables a given handler for the map, valid options include: boxZoom, doubleClickZoom, dragPan, dragRotate, keyboard, scrollZoom, touchPitch, touchZoomRotate
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="handlerName">Handler name to enable</param>
    /// <returns></returns>
    public async ValueTask EnableMapHandlerAsync(string containerId, string handlerName)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("enableMapHandler", containerId, handlerName);
    }

    /// <summary>
    /// Disables a given handler for the map, valid options include: boxZoom, doubleClickZoom, dragPan, dragRotate, keyboard, scrollZoom, touchPitch, touchZoomRotate
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    /// <param name="handlerName">Handler name to disable</param>
    /// <returns></returns>
    public async ValueTask DisableMapHandlerAsync(string containerId, string handlerName)
    {
        //Need to make sure we're in a valid state for javascript interop and the map container is initialized
        await VerifyAndWaitForMapAsync(containerId);

        await _module!.InvokeVoidAsync("disableMapHandler", containerId, handlerName);
    }

    /// <summary>
    /// callback for JavascriptInterop to indicate the map is loaded
    /// </summary>
    /// <param name="containerId">DOM Element to show the map</param>
    [JSInvokable("OnMapLoaded")]
    public void OnMapLoaded(string containerId)
    {
        //Set the tasks result
        if (_mapLoadTasks.TryGetValue(containerId, out var tcs))
        {
            // Releases every VerifyAndWaitForMapAsync caller waiting on this container, then drops
            // the entry so later calls go straight through. Ids with no pending entry are ignored.
            tcs.SetResult();
            _mapLoadTasks.TryRemove(containerId, out _);
        }
    }

    /// <summary>
    /// Gate for every per-map call. It throws when uninitialised, waits while a load is pending,
    /// and throws when no map was stored under the id.
    /// </summary>
    private async ValueTask<IJSObjectReference> VerifyAndWaitForMapAsync(string containerId)
    {
        if (!IsInitialized || _module is null)
        {
            throw new InvalidOperationException("Cannot add controls before initializing the Mapbox API.");
        }

        //What if we're on a silent re-render, we still want to add the control, so lets check the rendering queue
        if (_mapLoadTasks.TryGetValue(containerId, out var tcs))
        {
            //We have the map in the buffer, so we wait until we're loaded
            await tcs.Task; // This will wait until the JavaScript sets the result
        }

        // A map that is still loading has already been awaited above. This fails only when
        // CreateMapAsync never stored a handle for the id.
        if (!_maps.TryGetValue(containerId, out IJSObjectReference? map))
        {
            throw new InvalidOperationException("Map not found.  Please create the map before adding controls.");
        }

        return map;
    }

    /// <summary>
    /// Asks the JS side whether Mapbox GL can run in this browser, and throws NotSupportedException
    /// before any map is created if not.
    /// </summary>
    private async ValueTask CheckIfGLIsSupportedAsync()
    {
        var isGlSupported = await _module!.InvokeAsync<bool>("isMapboxGlSupported");
        if (!isGlSupported)
        {
            throw new NotSupportedException("Mapbox GL is not supported in this browser.");
        }
    }

    /// <summary>
    /// Disposes the Javascript Interop References and the Mapbox API
    /// </summary>
    /// <returns></returns>
    public async ValueTask DisposeAsync()
    {
        // IsInitialized is reset together with the module, so calls after disposal throw instead
        // of using a disposed module.
        if (_module is not null)
        {
            await _module.DisposeAsync();
            _module = null;
            IsInitialized = false;
        }

        if (_maps.Any())
        {
            foreach (var map in _maps)
            {
                await map.Value.DisposeAsync();
            }

            _maps.Clear();
        }

        // The ?. skips this when no reference was ever created.
        _dotNetObjectReferenceValue?.Dispose();
    }
}
