using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Models;
using NetTopologySuite.Densify;
using NetTopologySuite.Geometries;
using NetTopologySuite.LinearReferencing;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using AlreMex;
using AlreMex.Components;
using MapBox.Blazor.Components;
using MapBox.Blazor.Models;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.JSInterop;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using MapBoxCoordinate = MapBox.Blazor.Models.Coordinate;

namespace GalroRix.Shared.Components;

/// <summary>
/// Map component that draws runs, stops, student homes and live buses on a MapBoxView. Data and bus
/// calls wait for the map's load callback, and buses switch between 2D markers and a 3D layer when
/// one is followed.
/// </summary>
[Authorize]
public class StudentMapV2 : ComponentBase, IAsyncDisposable, IStudentMap
{
    //reference the map box api key usuallly in the apsettings.json
    //e.g  "MapBoxApiKey": ""
    //the api key is now retrieved from the server

    private const string CACHE_KEY = "MAP_LAST_EXTENT";

	#region Parameters
	[Parameter] public EventCallback ViewRenderedCallback { get; set; }

    [Parameter] public double Latitude { get; set; } = 42.751980794786554;
    [Parameter] public double Longitude { get; set; } = -73.70067871894123;

    [Parameter] public bool ShowRunPathOverride { get; set; } = false;
    [Parameter] public bool Support3D { get; set; } = false;
    [Parameter] public bool SmoothBusAnimation { get; set; } = false;
    [Parameter] public bool TryToReuseSession { get; set; } = false;
	[Parameter] public bool TestMode { get; set; }
	#endregion
	#region Properties
	public IList<MyRideStudent> Students { get; private set; }
    public IList<RunInfo> Runs { get; private set; }

    /// <summary>
    /// Token used for accessing the MapBox API. This is retrieved from the server.
    /// </summary>
    private string MapBoxToken { get; set; }

    private MapBoxView MapView { get; set; }


	/// <summary>
	/// Indicates if the map is currently following a bus in real-time.
	/// </summary>
	public bool FollowingBus { get; set; } = false;
    public bool FollowIn3D { get; set; } = false;
    public string BusBeingFollowed { get; set; }

	private bool ShowOnlyRunningBuses { get; set; } = true;
	/// <summary>
	/// Runs with this visible name are never drawn.
	/// </summary>
	private string _unavailableVisibleRunName = "Unavailable";
	#endregion
	#region Fields

	/// <summary>
	/// Kept in sync by ZoomChangedAsync, so a re-render passes the current zoom back to the map.
	/// </summary>
	private double _zoomLevel = 11;
	private Dictionary<string, int> _lastBusHeading = new();
	/// <summary>
	/// All three nulls mean no filter is pending.
	/// </summary>
	private (List<string> visibleRunNames, List<string> vehicleIds, List<int> studentIds) _pendingFilter = (null, null, null);
	private List<string> _currentBusFilter;
	private double? _lastFrameTimestamp;
	private ConcurrentDictionary<string, MapBoxLayer3d> _buses3d = new();
    private ConcurrentDictionary<string, MapBoxMarker> _busMarkers = new();
    /// <summary>
    /// Filled only when SmoothBusAnimation is on.
    /// </summary>
    private ConcurrentDictionary<string, BusLocationState> _busLastKnownLocation = new();
    private ConcurrentDictionary<string, BusAnimationState> _busAnimationState = new();
    /// <summary>
    /// Markers To be shown on the map when the map is first initialized
    /// Could be student home markers, run stop markers, or school markers.
    /// </summary>
    private ConcurrentDictionary<string, MapBoxMarker> _markers = new();
    private ConcurrentDictionary<string, MapBoxMarker> _extraPoints = new();
    private ConcurrentDictionary<string, MapBoxLayer<MapBoxFeature<MapBoxLineString>, MapBoxLayerLineLayout>> _routes = new();
	/// <summary>
	/// These handler names are disabled while following a bus and enabled again when following
	/// stops.
	/// </summary>
	private List<string> _mapHandlers = new() { "scrollZoom", "boxZoom", "dragRotate", "dragPan", "keyboard", "doubleClickZoom", "touchZoomRotate" };

    #region Map Rendering
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		// Sequence numbers must stay constant for Blazor's diffing. Parameter names must match
		// MapBoxView's parameters.
		if (_mapSetup)
		{
			__builder.OpenComponent<MapBoxView>(0);
			__builder.AddComponentParameter(1, "Style", "width: 100%; height: 100%;");
			__builder.AddComponentParameter(2, "MapStyle", _baseMap);
			__builder.AddComponentParameter(3, "Id", "myride-mapbox-mapview");
			__builder.AddComponentParameter(4, "TryToReuseInSession", TryToReuseSession);
			__builder.AddComponentParameter(5, "StartingLongitude", Longitude);
			__builder.AddComponentParameter(6, "StartingLatitude", Latitude);
			__builder.AddComponentParameter(7, "Antialias", Support3D);
			// Pitching with rotate is enabled only while a bus is followed.
			__builder.AddComponentParameter(8, "PitchWithRotate", FollowingBus);
			__builder.AddComponentParameter(9, "Zoom", _zoomLevel);
			__builder.AddComponentParameter(10, "MapLoaded", EventCallback.Factory.Create(this, OnMapLoadedCallback));
			__builder.AddComponentParameter(11, "MoveEnd", EventCallback.Factory.Create(this, MoveEndAsync));
			__builder.AddComponentParameter(12, "ZoomChanged", EventCallback.Factory.Create<double>(this, ZoomChangedAsync));
			__builder.AddComponentParameter(13, "ZoomEnd", EventCallback.Factory.Create(this, ExtentChangedAsync));
			__builder.AddComponentParameter(14, "DragEnd", EventCallback.Factory.Create(this, ExtentChangedAsync));
			__builder.AddComponentParameter(15, "OnAnimationFrame", EventCallback.Factory.Create<double>(this, SmoothBusAnimationFrame));
			__builder.AddComponentParameter(16, "AccessToken", MapBoxToken);
			__builder.AddComponentParameter(17, "TestMode", TestMode);
			__builder.AddAttribute(18, "ChildContent", (RenderFragment)((__builder2) =>
			{
				__builder2.OpenComponent<NavigationControl>(19);
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(20, "\n        ");
				__builder2.OpenComponent<FullscreenControl>(21);
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(22, "\n        ");
				__builder2.OpenComponent<ScaleControl>(23);
				__builder2.AddComponentParameter(24, "MaxWidth", 80);
				__builder2.AddComponentParameter(25, "Unit", "metric");
				__builder2.CloseComponent();
				__builder2.AddMarkupContent(26, "\n        ");
				__builder2.OpenComponent<ScaleControl>(27);
				__builder2.AddComponentParameter(28, "MaxWidth", 80);
				__builder2.AddComponentParameter(29, "Unit", "imperial");
				__builder2.CloseComponent();
			}));
			// MapView is assigned only after this render, which is why every map call checks it
			// for null.
			__builder.AddComponentReferenceCapture(30, (__value) => MapView = (MapBoxView)__value);
			__builder.CloseComponent();
		}

		if (FollowingBus)
		{
			__builder.OpenElement(31, "div");
			__builder.AddAttribute(32, "style", "text-align: center; margin-top: -50px;");
			__builder.AddAttribute(33, "b-ontjl7un7k");
			__builder.OpenComponent<RenriraButton>(34);
			__builder.AddComponentParameter(35, "ButtonType", ButtonType.Standard);
			__builder.AddComponentParameter(36, "OnClickCallback", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, StopFollowingBus));
			__builder.AddAttribute(37, "ChildContent", (RenderFragment)((__builder2) =>
			{
				__builder2.AddContent(38, "Stop Following");
			}));
			__builder.CloseComponent();
			__builder.CloseElement();
		}

		// These class names are the marker types passed to GetMarker. Renaming one breaks the
		// marker's image.
		__builder.AddMarkupContent(39, "<style b-ontjl7un7k>\n    .address-marker {\n        background-image:  url(\"/images/house-spot.svg\");\n        background-size: cover;\n        width: 50px;\n        height: 50px;\n        cursor: pointer;\n    }\n    \n    .pickup-marker {\n        background-image: url(\"/images/stop-sign-spot.svg\");\n        background-size:  cover;\n        width:  50px;\n        height: 50px;\n        cursor: pointer;\n    }\n    \n    .dropoff-marker {\n        background-image: url(\"/images/stop-sign-spot-alt.svg\");\n        background-size: cover;\n        width: 50px;\n        height: 50px;\n        cursor: pointer;\n    }\n    \n    .school-marker {\n        background-image: url(\"/images/school-spot.svg\");\n        background-size: cover;\n        width: 50px;\n        height: 50px;\n        cursor: pointer;\n    }\n    \n    .info-marker {\n        background-image: url(\"https://cdn.forge.tylertech.com/v1/images/spot/info-1-spot.svg\");\n        background-size: cover;\n        width: 25px;\n        height: 25px;\n        cursor: pointer;\n    }\n\n    .bus-marker {\n        background-image: url(\"/images/Bus3_000.svg\");\n        background-size: cover;\n        width: 50px;\n        height: 50px;\n        cursor: pointer;\n    }\n    \n    .large-bus-marker {\n        background-image: url(\"/images/Bus3_000.svg\");\n        background-size: cover;\n        width: 75px;\n        height: 75px;\n        cursor: pointer;\n    }\n    \n    .mapboxgl-popup-close-button {\n        font-size:  22px;\n    }\n    \n    /* Change content background if dark mode */\n    @media (prefers-color-scheme: dark) {\n        .mapboxgl-popup-content {\n            background-color: var(--mdc-theme-surface);\n        }\n\n        .mapboxgl-popup-anchor-bottom .mapboxgl-popup-tip {\n            border-top-color: var(--mdc-theme-surface);\n        }\n\n        .mapboxgl-popup-anchor-top .mapboxgl-popup-tip {\n            border-bottom-color: var(--mdc-theme-surface);\n        }\n        \n        .mapboxgl-popup-anchor-top-left .mapboxgl-popup-tip {\n            border-bottom-color: var(--mdc-theme-surface);\n        }\n\n        .mapboxgl-popup-anchor-left .mapboxgl-popup-tip {\n            border-right-color: var(--mdc-theme-surface);\n        }\n\n        .mapboxgl-popup-anchor-bottom-left .mapboxgl-popup-tip {\n            border-top-color: var(--mdc-theme-surface);\n        }\n\n        .mapboxgl-popup-anchor-bottom-right .mapboxgl-popup-tip {\n            border-top-color: var(--mdc-theme-surface);\n        }\n\n        .mapboxgl-popup-anchor-right .mapboxgl-popup-tip {\n            border-left-color: var(--mdc-theme-surface);\n        }\n\n        .mapboxgl-popup-anchor-top-right .mapboxgl-popup-tip {\n            border-bottom-color: var(--mdc-theme-surface);\n        }\n        \n        .mapboxgl-popup-close-button {\n            color: white;\n        }\n    }\n</style>");
	}
	#endregion
	#region Injected
	[Inject] private IJSRuntime JSRuntime { get; set; }
	[Inject] private IMapSettingService MapSettingService { get; set; }
	[Inject] private TimeProvider TimeProvider { get; set; }
	[Inject] private NavigationManager NavigationManager { get; set; }
	[Inject] private INetworkService NetworkService { get; set; }
	[Inject] private ILogger<StudentMapV2> Logger { get; set; }
	[Inject] private IDistrictInformationService DistrictInformationService { get; set; }
	[Inject] private RenriraBusyIndicator BusyIndicator { get; set; }
	[Inject] private IConfiguration Configuration { get; set; }
	[Inject] private IDeviceSettings DeviceSettings { get; set; }
	[Inject] private ISimpleSettings SimpleSettings { get; set; }
	[Inject] private IAccessTokenProvider TokenProvider { get; set; }
	[Inject] private IStringLocalizer<AppStrings> Loc { get; set; }

	#endregion
	#endregion

	#region Constants
	private double _markerHeight = 30, _markerWidth = 30, _busmarkerSize = 38;
    private string _baseMap = "mapbox://styles/example-styles/cm0phvg0e02a901o0daf7g75v";
    private readonly SemaphoreSlim _initializeDataLock = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Completed once and never replaced, so after the first load every wait returns at once.
    /// </summary>
    private TaskCompletionSource _waitForMap = new TaskCompletionSource();
    private bool _userInteracted = false;
    private bool _isDarkTheme = false;
    private bool _mapIsBusy = false;
    private bool _viewRendered = false;
	private bool _mapSetup = false;
	#endregion

	#region API
	protected override async Task OnInitializedAsync()
    {
	    // On the first render MapView is still null, so the busy indicator shows.
	    // OnMapLoadedCallback hides it.
	    if (MapView?.IsLoaded != true)
	    {
		    await BusyIndicator.ShowAsync(Loc["stumapBusyTitle"], Loc["stumapBusyMessage"]);
	    }

	    // The key is refreshed before it is read from configuration, so the map receives the
	    // current token.
	    await MapSettingService.RefreshApiKeyIfNeededAsync();
	    MapBoxToken = Configuration["MapBoxApiKey"];

	    var isDarkTheme = await DeviceSettings.IsDarkModeAsync();
	    _baseMap = isDarkTheme
		    ? "mapbox://styles/example-styles/cm0zbqeuj00my01nthbkgdh3c"
		    : "mapbox://styles/example-styles/cm0phvg0e02a901o0daf7g75v";

	    // MapView exists only when this component initializes again over a loaded map. In that
	    // case the style is swapped in place.
	    if (MapView != null)
	    {
		    await MapView.SetStyleAsync(_baseMap);
	    }

	    // A cached extent takes priority over the district address. The fixed fallback equals the
	    // parameter defaults.
	    var lastExtent = await GetLastExtent();
	    if (lastExtent != null)
	    {
		    var lastCenter = lastExtent.GetCenter();
		    Longitude = lastCenter.Longitude;
		    Latitude = lastCenter.Latitude;
	    }
	    else
	    {
		    var ex = DistrictInformationService?.DistrictInformation?.Address?.Latitude is not null &&
		             DistrictInformationService?.DistrictInformation?.Address?.Longitude != null
			    ? new MyExtent(DistrictInformationService.DistrictInformation.Address.Value.Latitude.Value,
				    DistrictInformationService.DistrictInformation.Address.Value.Longitude.Value)
			    : new MyExtent(42.751980794786554, -73.70067871894123);

		    Longitude = ex.GetCenter().Longitude;
		    Latitude = ex.GetCenter().Latitude;
	    }

	    // The MapBoxView is rendered only after the token, style and center are set, because it is
	    // created with these values.
	    _mapSetup = true;
	}

    /// <summary>
    /// On Map Loaded Callback to Get the Initial Position of the Map 
    /// </summary>
    /// <returns></returns>
    internal async Task OnMapLoadedCallback()
    {
	    Logger.LogInformation("Map Loaded");

	    _viewRendered = true;
	    await ViewRenderedCallback.InvokeAsync();
	    // This releases InitializeDataAsync and AddOrUpdateBusAsync. TrySetResult tolerates a
	    // repeated load event.
	    _waitForMap.TrySetResult();

	    if (MapView != null)
		    await MapView.SetMaxPitchAsync(0);

	    await BusyIndicator.HideAsync();
	    Logger.LogInformation("Map finished loading");

	    if (SmoothBusAnimation && MapView != null)
	    {
		    Logger.LogInformation("Setting up smooth bus animation");
		    // The first request starts the loop. SmoothBusAnimationFrame requests each frame after
		    // that.
		    await MapView.RequestAnimationFrameAsync();
	    }
    }

    /// <summary>
    /// Handles the animation frame for smooth bus movement between updates
    /// </summary>
    /// <param name="timestamp">The current time in milliseconds</param>
    private async Task SmoothBusAnimationFrame(double timestamp)
    {
	    // Returning without requesting another frame ends the animation loop. Only
	    // OnMapLoadedCallback starts it again.
	    if (!SmoothBusAnimation) return;

	    // The first frame only records a baseline timestamp, so the next frame has a delta to
	    // measure.
	    if (!_lastFrameTimestamp.HasValue)
	    {
		    _lastFrameTimestamp = timestamp;
		    await RequestNextAnimationFrameAsync();
		    return;
	    }

	    //if we are not following the bus, or we are following the bus and not in 3d mode, we	are
	    //running animation for bus movement, i.e. we use the runpath to animate the bus movement
	    //and update the heading accordingly, unless the bus is not moving
	    //if we are following the bus in 3d we move the 3d bus and the camera to the last known location here
	    if (!FollowingBus || !FollowIn3D)
	    {
		    //foreach bus on the map
		    //we need to animate the bus along the runpath, or just change the heading if the bus is stopped
		    foreach (var busMarkerKey in _busMarkers.Keys)
		    {
			    if (_busMarkers.TryGetValue(busMarkerKey, out var marker) &&
			        _busLastKnownLocation.TryGetValue(busMarkerKey, out var lastKnownLocation) &&
			        marker.LatLng != null)
			    {
				    // LatLng is stored as [longitude, latitude], so X is longitude and Y is
				    // latitude.
				    var markerCoordinate = new Coordinate(marker.LatLng[0], marker.LatLng[1]);

				    //bus is stopped if the last known location is the same as the marker location
				    var busIsStopped = lastKnownLocation.Location.IsSamePoint(marker.LatLng);
				    if (busIsStopped)
				    {
					    //bus is stopped, just adjust the heading if needed
					    //this is a simple animation to turn the bus around 360 degrees if needed
					    //this should be very smooth
					    if (Math.Abs(lastKnownLocation.Heading - marker.Rotation) > 1)
					    {
						    // The turn is one degree per frame toward the last known heading. For
						    // example, heading 90 and rotation 85 gives 86. A difference of 1 or
						    // less is left as is.
						    await marker.SetRotationAsync(lastKnownLocation.Heading > marker.Rotation
							    ? marker.Rotation + 1
							    : marker.Rotation - 1);
					    }
				    }
				    else
				    {
						//when we are moving, we need to animate the bus along the runpath
						//the following is a complex math problem that uses the runpath to calculate the heading and location along the runpath and adjust for speed and heading

					    //initial animation state check that we have a runpath created, and that we are not at the end of it. If so, we run the next position along the runpath
					    if (
						    _busAnimationState.TryGetValue(busMarkerKey, out var animationState) && //this should be null if we start following the bus 
						    animationState.BusPositionLastUpdate ==
						    lastKnownLocation
							    .AvlTimeStamp && //the last location update for the bus needs to be the same as the last update we are currently animating on
						    animationState.LastPosition + (int)(timestamp - _lastFrameTimestamp ?? 0) <
						    animationState.CurrentLineStringToAnimate.NumPoints) //we need to be in the bounds of the LineString
					    {
						    //if we have an animation
						    //we use the speed and seconds/frame to calculate the next position in the line string and put the bus there
						    //update the last frame timestamp based off of the seconds it took for this frame to execute

						    var nextPosition = animationState.LastPosition + (int)(timestamp - _lastFrameTimestamp ?? 0);

						    var nextCoordinate = animationState.CurrentLineStringToAnimate[nextPosition];

						    var nextHeading = markerCoordinate.HeadingBetweenPoints(nextCoordinate);

						    await MoveMarkerAsync(marker, nextHeading, nextCoordinate.X, nextCoordinate.Y);


						    _busAnimationState[busMarkerKey].LastPosition = nextPosition;
						    continue;
					    }

					    //no animation state found
					    //or
					    //animationState.BusPositionLastUpdate == lastKnownLocation.TimeStamp
					    //or
					    //nextPosition >= animationState.CurrentLineStringToAnimate.NumPoints - 1
					    //we need to reach a new last known location
					    //every say second or so, the server will update the path the bus is taking in the form of a line string
					    //and we need to animate the bus along that line string
					    //we need to create the line string and run the current state checks above
					    //the calculation for the line string is below
					    //the calculation is based off of the speed of the bus
					    //but we need to snap the conversion to any square and round up or down, and adjust the line string from there
					    //I use NetTopologySuite.Geometries.LineString to create the line string
					    //	and i use the speed and the line string to calculate the actual path the bus should take
					    //and we need to know what heading the bus should be facing along the line string
					    var metersPerMillisecond = ConvertSpeedToDistance(lastKnownLocation.Speed);

					    var currentRun = Runs?.FirstOrDefault(r =>
						    r.VisibleRunName ==
						    lastKnownLocation
							    .VisibleRunName); //the DIRECTIONS will come from the current run we currently know the bus to be on

					    if (currentRun is not null)
					    {
						    var (startDetail, startIndex, projectedPositionToStart) =
							    currentRun.GetClosestDirection(marker.LatLng[0], //lon
								    marker.LatLng[1], //lat
								    marker.Rotation); //position we are currently at

						    var (endDetail, endIndex, projectedPositionToEnd) = currentRun.GetClosestDirection(
							    lastKnownLocation
								    .ToBusStatus()); //the position the bus is trying to get to based off of the last know location from AVL

						    if (startDetail is not null && endDetail is not null)
						    {
							    //only animate forward: further along the same line, or on a later direction or stop
							    if (startDetail.DirectionId == endDetail.DirectionId && startIndex < endIndex ||
							        startDetail.DirectionSeq < endDetail.DirectionSeq ||
							        startDetail.DirectionSeq == endDetail.DirectionSeq &&
							        startDetail.RunStopSeq < endDetail.RunStopSeq)
							    {
								    List<Coordinate> coordinatesBetweenStartAndEnd = [];

								    //update the first points from the startindex to the end of the geometry
								    var startLine = startDetail.PointsFromDirectionLine();

								    if (startLine is not null)
								    {
									    //if there is a direction between the start and end, we need to use the last point on the line
									    var endIndexShared =
										    startDetail.DirectionId == endDetail.DirectionId ? endIndex : startLine.NumPoints - 1;

									    coordinatesBetweenStartAndEnd.AddRange(startLine.Coordinates[
										    startIndex..endIndexShared]);

									    //skip the first RunDetail as we already used it above
									    if (startDetail.DirectionId != endDetail.DirectionId)
									    {
										    foreach (var detail in currentRun.GetRunDetailsBetweenTwoDetailsIncludingEnd(
											             startDetail, endDetail))
										    {
											    var directionLine = detail.PointsFromDirectionLine();

											    if (directionLine is null)
											    {
												    // A detail without a direction line stops the walk.
												    // The coordinates gathered so far are still used if
												    // there are at least two.
												    break;
											    }

											    if (detail.DirectionId == endDetail.DirectionId)
											    {
												    // Only the end line is cut at endIndex, and that
												    // index is exclusive as well.
												    coordinatesBetweenStartAndEnd.AddRange(
													    directionLine.Coordinates[..endIndex]);
											    }
											    else
											    {
												    coordinatesBetweenStartAndEnd.AddRange(directionLine.Coordinates);
											    }
										    }
									    }
								    }

								    // A LineString needs at least two points. With fewer, the
								    // marker eases directly to the last known location instead.
								    if (coordinatesBetweenStartAndEnd.Count >= 2)
								    {
									    var finalLineString =
										    Geometry.DefaultFactory.CreateLineString(coordinatesBetweenStartAndEnd.ToArray());

									    //create the densified line string
									    var densifiedFinalLineString = (LineString)Densifier.Densify(finalLineString,
										    metersPerMillisecond / 40000d); //40km = 40 000 m

									    Logger.LogDebug(
										    "Animation LineString Calculated for {Bus}: {LineString}",
										    busMarkerKey, densifiedFinalLineString.AsText());

									    //animation should be 1 second per frame
									    //we need to animate the bus along the densified final line string
									    var firstPoint = densifiedFinalLineString[0];
									    // The new state is keyed to this AVL timestamp. The frames
									    // that follow walk this line until a newer location
									    // arrives or the line is used up.
									    _busAnimationState[busMarkerKey] = new BusAnimationState()
									    {
										    LastPosition = 0,
										    CurrentLineStringToAnimate = densifiedFinalLineString,
										    BusPositionLastUpdate = lastKnownLocation.AvlTimeStamp
									    };

									    var firstPointHeading = markerCoordinate.HeadingBetweenPoints(firstPoint);

									    await MoveMarkerAsync(marker, firstPointHeading, firstPoint.X, firstPoint.Y);

									    //we are to debug and add extra points along the path the bus is traveling
									    if (!(await SimpleSettings.ContainsKey("eta_debug")))
									    {
										    continue;
									    }

									    var animationStart = densifiedFinalLineString.StartPoint;
									    var animationEnd = densifiedFinalLineString.EndPoint;


									    await AddPointToMapAsync(animationStart.Y, animationStart.X,
										    $"{busMarkerKey}-ANIMATION-START",
										    $"{startDetail.DirectionId}|{startIndex}");
									    await AddPointToMapAsync(animationEnd.Y, animationEnd.X,
										    $"{busMarkerKey}-ANIMATION-END",
										    $"{endDetail.DirectionId}|{endIndex}");


									    continue;
								    }

								    await MoveMarkerAsync(marker, lastKnownLocation.Heading,
									    lastKnownLocation.Location.Longitude,
									    lastKnownLocation.Location.Latitude, useAnimation: true);
								    continue;
							    }

							    await MoveMarkerAsync(marker, lastKnownLocation.Heading,
								    lastKnownLocation.Location.Longitude,
								    lastKnownLocation.Location.Latitude, useAnimation: true);
						    }
						    else
						    {
							    await MoveMarkerAsync(marker, lastKnownLocation.Heading,
								    lastKnownLocation.Location.Longitude,
								    lastKnownLocation.Location.Latitude, useAnimation: true);
						    }
					    }
					    else
					    {
						    await MoveMarkerAsync(marker, lastKnownLocation.Heading,
							    lastKnownLocation.Location.Longitude,
							    lastKnownLocation.Location.Latitude, useAnimation: true);
					    }
				    }
			    }
		    }
	    }
	    else if (BusBeingFollowed != null &&
	             _buses3d.TryGetValue(BusBeingFollowed, out var followedLayer) &&
	             _busLastKnownLocation.TryGetValue(BusBeingFollowed, out var followedLocation) &&
	             followedLayer.LatLng != null &&
	             (followedLayer.LatLng[0] != followedLocation.Location.Longitude ||
	              followedLayer.LatLng[1] != followedLocation.Location.Latitude))
	    {
		    await followedLayer.SetRotationAsync(new MapBoxCoordinate
		    {
			    X = 90.0,
			    Y = CommonExtensions.TurnAround(followedLocation.Heading),
			    Z = 0.0
		    });
		    await followedLayer.SetLatLngAsync([followedLocation.Location.Longitude, followedLocation.Location.Latitude]);
		    await Move3DCameraAsync(followedLocation);
	    }

	    // Every path that reaches this point, including the continues inside the loop, records the
	    // timestamp and asks for the next frame.
	    _lastFrameTimestamp = timestamp;
	    await RequestNextAnimationFrameAsync();
    }


	#endregion
	#region Map Settings
	/// <summary>
	/// Used For Debugging, does absolutely nothing
	/// </summary>
	public void RefreshMap()
    {
        //do nothing
    }

    /// <summary>
    /// Sets the map extent based on the provided geographic coordinates.
    /// </summary>
    /// <param name="myExtent">The geographic extent containing latitude and longitude bounds.</param>
    /// <param name="save">Optional parameter to save the extent in local storage. Defaults to <c>true</c>.</param>
    /// <returns>
    /// A <see cref="ValueTask"/> that represents the asynchronous operation.
    /// </returns>
    private async ValueTask SetMapExtent(MyExtent myExtent, bool save = true)
    {
	    // An all-zero extent means no point was read, so the view is left unchanged.
	    if (myExtent != null && myExtent.MinLongitude == 0.0 && myExtent.MaxLongitude == 0.0 &&
	        myExtent.MinLatitude == 0.0 && myExtent.MaxLatitude == 0.0)
	    {
		    return; //nothing to change
	    }

		List<List<double>> mapBox_extent = [
		    [myExtent.MinLongitude, myExtent.MinLatitude], [myExtent.MaxLongitude, myExtent.MaxLatitude]
	    ];


		// While FitBounds runs, the resulting drag and zoom events must not count as user
		// interaction. MoveEndAsync clears the flag again.
		_mapIsBusy = MapView != null;
		if (MapView != null)
		    await MapView.FitBoundsAsync(mapBox_extent,
			    new MapBoxBoundsOptions { Duration = 2500, Padding = 50, MaxZoom = 17 });


		if (save)
		    await SaveLastExtentAsync(myExtent);
	}

    /// <summary>
    /// Handles zoom changed events from the map control
    /// </summary>
    /// <param name="zoom">The new zoom level after the change</param>
    /// <returns>A Task representing the asynchronous operation</returns>
    private async Task ZoomChangedAsync(double zoom)
    {
		_zoomLevel = zoom;
    }

    /// <summary>
    /// Event handler for when the extent of the map changes (user by dragging or zooming). This method saves the last known extent.
    /// </summary>
    /// <returns></returns>
    private async Task ExtentChangedAsync()
    {
		// Once set, _userInteracted is never reset. After the user moves the map, FilterDataAsync
		// stops refitting the view.
		if (!_mapIsBusy && !FollowingBus)
			_userInteracted = true;

	    if (MapView != null && MapView.IsLoaded)
	    {
		    var bounds = await MapView.GetBoundsAsync();

		    if (bounds.Count != 2 || bounds[0].Count != 2 || bounds[1].Count != 2)
		    {
			    Logger.LogWarning("Bounds could not be determined");
			    return;
		    }

		    // GetBoundsAsync returns [lon, lat] pairs, so latitude is passed before longitude for
		    // each corner.
		    await SaveLastExtentAsync(new MyExtent(bounds[0][1], bounds[0][0], bounds[1][1], bounds[1][0]));
	    }
    }

    private async Task MoveEndAsync()
    {
	    // The extent handler runs while _mapIsBusy is still true, and only then is the flag
	    // cleared. Swapping these two lines would mark programmatic moves as user interaction.
	    await ExtentChangedAsync();
	    _mapIsBusy = false;
    }

    /// <summary>
    /// Asynchronously saves the last known location extent to settings storage.
    /// </summary>
    /// <param name="ex">The location extent to save.</param>
    private async ValueTask SaveLastExtentAsync(MyExtent ex)
	{
		// An extent with MaxLongitude 0 is treated as empty and is not cached. Saved extents
		// expire after 3 days.
		if (ex.MaxLongitude != 0)
            await SimpleSettings.SaveItem(CACHE_KEY, ex, TimeSpan.FromDays(3));
    }

    /// <summary>
    /// Retrieves the last cached map extent.
    /// </summary>
    /// <returns>The last map extent if found and not expired; otherwise, null.</returns>
    private async ValueTask<MyExtent?> GetLastExtent()
    {
        if (!await SimpleSettings.ContainsKey(CACHE_KEY))
        {
            return null;
        }

        if ((await SimpleSettings.GetItem<MyExtent>(CACHE_KEY)).TryGetSettingIfNotExpires(out MyExtent? lastExtent))
        {
            return lastExtent;
        }

        return null;
    }
    #endregion

    #region Data
    /// <summary>
	/// Draw the runs on the map and add the RunInfo extents to the MyExtent
	/// </summary>
	/// <param name="extent"></param>
	private async ValueTask DrawRunsAsync(MyExtent extent)
    {
        if (Runs == null)
        {
            return;
        }

		foreach (var run in Runs)
        {
            if (!run.HasPath() || run.VisibleRunName == _unavailableVisibleRunName)
                continue;

			// Route ids combine run and student, so the same run drawn for two students gets two
			// layers.
			if (_routes.ContainsKey($"run-{run.RunId}-{run.StudentId}"))
			{
				Logger.LogInformation("Route already exists for " + run.VisibleRunName);
				continue;
			}

			if (DistrictInformationService.DistrictConfiguration?.RunPathVisible == true || ShowRunPathOverride)
            {
                var layer = new MapBoxLayer<MapBoxFeature<MapBoxLineString>, MapBoxLayerLineLayout>
                {
                    Id = $"run-{run.RunId}-{run.StudentId}",
                    Type = "line",
                    Slot = "middle",
                    Source = new MapBoxGeoJsonSource<MapBoxFeature<MapBoxLineString>>()
                    {
                        SourceName = $"route-{run.RunId}-{run.StudentId}",
                        Data = new MapBoxFeature<MapBoxLineString>
                        {
                            Geometry = new MapBoxLineString()
                            {
                                Coordinates = run.BuildPath().ToList()
                            }
                        }
                    },
                    Layout = new MapBoxLayerLineLayout
                    {
                        LineJoin = "round",
                        LineCap = "round"
                    },
                    Paint = new MapBoxLayerPaint()
                    {
                        LineColor = run.GetRunColor(DistrictInformationService.DistrictConfiguration),
                        LineWidth = 8,
						LineEmissiveStrength = 1
                    }
                };

                if (MapView != null)
                {
					await MapView.AddLayerAsync(layer);
                    _routes.AddOrUpdate(layer.Id, (_) => layer, (_, _) => layer);
                }
            }

            // Stop markers are drawn even when run paths are hidden.
            if (run.FirstStop is not null)
            {
                var stopPopup = new MapBoxPopup(JSRuntime)
                {
                    Id = $"popup-stop-{run.RunId}-{run.StudentId}-{run.FirstStop.StopId}-{run.FirstStop.ActionType}",
                    CloseButton = true,
                    HTMLContent =
                        $"<div class=\"tyl-typography\"><h3>{HtmlText(run.FirstStop.VisibleStopName)}</h3><p>{HtmlText(run.FirstStop.ActionType)} at {HtmlText(run.FirstStop.ActualStopTime.GetValueOrDefault().ToShortTimeString())}</p></div>"
				};
                // A stop with a LocationName is shown as a school. Missing coordinates become 0.
                var firstStopMarker = GetMarker($"stop-{run.RunId}-{run.StudentId}-{run.FirstStop.StopId}-{run.FirstStop.ActionType}",
	                string.IsNullOrEmpty(run.FirstStop.LocationName) ? "pickup-marker" : "school-marker",
					run.FirstStop.StopLat ?? 0, run.FirstStop.StopLong ?? 0,
	                stopPopup);

				// ReadLatLon takes latitude first, while ReadLonLat takes longitude first.
				extent.ReadLatLon(run.FirstStop.StopLat.GetValueOrDefault(), run.FirstStop.StopLong.GetValueOrDefault());

				if (MapView != null)
				{
					await MapView.AddMarkerAsync(firstStopMarker);
					_markers.AddOrUpdate(firstStopMarker.Id, (_) => firstStopMarker, (_, _) => firstStopMarker);
				}
            }

            if (run.LastStop is not null)
            {
                var stopPopup = new MapBoxPopup(JSRuntime)
                {
                    Id = $"popup-stop-{run.RunId}-{run.StudentId}-{run.LastStop.StopId}-{run.LastStop.ActionType}",
                    CloseButton = true,
                    HTMLContent =
                        $"<div class=\"tyl-typography\"><h3>{HtmlText(run.LastStop.VisibleStopName)}</h3><p>{HtmlText(run.LastStop.ActionType)} at {HtmlText(run.LastStop.ActualStopTime.GetValueOrDefault().ToShortTimeString())}</p></div>"
                };
                var lastStopMarker = GetMarker($"stop-{run.RunId}-{run.StudentId}-{run.LastStop.StopId}-{run.LastStop.ActionType}",
	                string.IsNullOrEmpty(run.LastStop.LocationName) ? "dropoff-marker" : "school-marker",
                    run.LastStop.StopLat ?? 0, run.LastStop.StopLong ?? 0,
                    stopPopup);

                extent.ReadLatLon(run.LastStop.StopLat.GetValueOrDefault(), run.LastStop.StopLong.GetValueOrDefault());

                if (MapView != null)
                {
					await MapView.AddMarkerAsync(lastStopMarker);
                    _markers.AddOrUpdate(lastStopMarker.Id, (_) => lastStopMarker,(_, _) => lastStopMarker);
                }
            }


			run.SetExtent(extent);


		}

	}

	public async ValueTask InitializeDataAsync(IList<MyRideStudent> students, IList<RunInfo>? runs = null, bool useLastExtent = true)
    {
        // The lock is taken before waiting for the map. Concurrent callers queue behind the first
        // one and run one at a time after load.
        await _initializeDataLock.WaitAsync();
        await _waitForMap.Task; //wait for the map to be loaded

        try
        {
            Students = students;
            // Without explicit runs, only runs with a running day on today's local date are used.
            // A null students list leaves Runs null.
            Runs = runs ?? students?.SelectMany(s => s.RunInfo.Where(r => r.RunningDays.Any(d => d.GetValueOrDefault().Date == TimeProvider.GetLocalNow().Date))).ToList();

            if (_viewRendered)
            {
                // Existing markers and routes are removed first. DrawRunsAsync skips any route id
                // already in _routes, so without this clear a second call would not redraw the
                // routes.
                foreach (var marker in _markers)
                {
					if (MapView != null)
                        await MapView.RemoveMarkerAsync(marker.Value);
                }
                _markers.Clear();
                foreach (var route in _routes)
                {
					if (MapView != null)
                        await MapView.RemoveLayerAsync(route.Value);
                }
                _routes.Clear();

                var extent = new MyExtent();
                await DrawRunsAsync(extent);
                await DrawStudentPointsAsync(extent);

                // With useLastExtent false, the view is fitted to the drawn data and that extent
                // is cached. Otherwise the view keeps its current or cached extent.
                if (!useLastExtent)
                {
                    await SaveLastExtentAsync(extent);
                    if (MapView != null)
                        await SetMapExtent(extent);
                }

                var pending = _pendingFilter;
                if (pending.visibleRunNames != null || pending.vehicleIds != null || pending.studentIds != null)
                {
                    // The pending filter is cleared before it is applied, so it runs exactly once
                    // after the data is drawn.
                    _pendingFilter = (null, null, null);
                    await FilterDataAsync(pending.visibleRunNames, pending.vehicleIds, pending.studentIds);
                }


			}

		}
        finally
        {
            _initializeDataLock.Release();
        }
    }

    /// <summary>
    /// Draws the locations of students on the map based on their home addresses.
    /// </summary>
    private async ValueTask DrawStudentPointsAsync(MyExtent extent)
    {
        if (Students == null)
        {
            return; //no data provided
        }

        foreach (var student in Students)
        {
            // Only students with a run today get a home marker. The STUDENT- prefix is what
            // GetStudentMarkerKeys and the student filter match on.
            if (!student.HasRunToday)
                continue;

            var layerName = $"STUDENT-{student.StudentId}";
			var studentPopup = new MapBoxPopup(JSRuntime)
            {
                Id = $"popup-{layerName}",
                CloseButton = true,
                HTMLContent =
                    $"<div class=\"tyl-typography\"><h3>{HtmlText(student.FullName)}</h3><p>{HtmlText(student.FullAddress)}</p></div>"
            };

            var marker = GetMarker(layerName, "address-marker", student.HomeAddress?.Latitude ?? 0, student.HomeAddress?.Longitude ?? 0, studentPopup);

			if (MapView != null)
			{
				await MapView.AddMarkerAsync(marker);
				_markers.AddOrUpdate(layerName, (_) => marker, (_, _) => marker);
			}

            extent.ReadLatLon((student.HomeAddress?.Latitude).GetValueOrDefault(), (student.HomeAddress?.Longitude).GetValueOrDefault());
        }
    }

    /// <summary>
    /// Filter the map data based on the provided filter values. Shows the routes, stops, buses and students in the filter and hides the others.
    /// </summary>
    /// <param name="visibleRunNames"></param>
    /// <param name="vehicleIds"></param>
    /// <param name="studentIds"></param>
    /// <returns></returns>
    public async ValueTask FilterDataAsync(List<string>? visibleRunNames, List<string>? vehicleIds, List<int>? studentIds)
    {
	    if (!_viewRendered)
	    {
		    // Before the map renders, only the latest filter is kept. InitializeDataAsync applies
		    // it after drawing.
		    _pendingFilter = (visibleRunNames, vehicleIds, studentIds);
		    return;
	    }


	    Logger.LogDebug("Filtering Map Data: {RunNames}|{VehicleIds}|{StudentIds}", string.Join(',', visibleRunNames ?? []),
		    string.Join(',', vehicleIds ?? []), string.Join(',', studentIds ?? []));

	    _currentBusFilter = vehicleIds;
	    var myExtent = new MyExtent();

	    void AddToExtent(MapBoxMarker marker)
	    {
		    if (marker.LatLng?.Count == 2)
			    myExtent.ReadLonLat(marker.LatLng[0], marker.LatLng[1]);
	    }

		if (visibleRunNames?.Any() == true && Runs != null)
	    {
		    // 1. Filter the runs
		    // 2. From the filtered runs, get the extent to visualize properly
		    foreach (var runName in visibleRunNames)
		    {
			    var run = Runs.FirstOrDefault(r => r.VisibleRunName == runName);

			    if (run == null)
			    {
				    continue;
			    }

			    run.SetExtent(myExtent);
		    }
	    }

	    if (Runs?.Any() == true)
	    {
		    // A run shows only when its name is in visibleRunNames. A null or empty list hides
		    // every route and stop marker.
		    List<int?> runIds = Runs.Where(r => visibleRunNames?.Contains(r.VisibleRunName) == true).Select(r => r.RunId)
			    .ToList();
		    //we want to hide other runs and only show the one in the filter
		    List<int?> allRunIds = Runs.Select(r => r.RunId).ToList();
		    foreach (var id in allRunIds)
		    {
			    if (!id.HasValue)
				    continue;

			    var shouldShow = runIds.Contains(id);

			    // The trailing dash keeps run 1 from matching the keys of run 12.
			    // GetMarkerKeysForRun relies on the same rule.
			    var routeKeys = _routes.Keys.Where(k => k.StartsWith($"run-{id}-"));
			    foreach (var key in routeKeys)
			    {
					if (_routes.TryGetValue(key, out var route))
					{
						if (MapView != null)
						{
							if (shouldShow)
							{
								await MapView.AddLayerAsync(route); //show the route	
							}
							else
							{
								await MapView.RemoveLayerAsync(route); //hide the route
							}
						}
					}
				}

			    var markersToShow = GetMarkerKeysForRun(id.ToString(), studentIds);
			    var markerKeys = GetMarkerKeysForRun(id.ToString());
			    foreach (var key in markerKeys)
			    {
				    if (_markers.TryGetValue(key, out var marker))
				    {
					    if (MapView != null)
					    {
						    // A stop marker shows only when its run is shown and, if studentIds is
						    // given, the stop belongs to one of those students.
						    if (shouldShow && markersToShow.Contains(key))
						    {
							    await MapView.AddMarkerAsync(marker);
						    }
						    else
						    {
							    await MapView.RemoveMarkerAsync(marker);
						    }
						}
				    }
			    }
		    }
	    }

	    // An empty or null vehicle list leaves every bus as it is. Otherwise only the listed
	    // vehicles stay on the map.
	    if (vehicleIds?.Any() == true)
	    {
		    foreach (var kvp in _buses3d)
		    {
			    // Both bus collections are keyed by VehicleId. A null id in the filter is compared
			    // as an empty string.
			    if (vehicleIds.Select(v => v ?? "").Contains(kvp.Key))
			    {
				    if (MapView != null)
				    {
					    await MapView.AddLayerAsync(kvp.Value);
					}
			    }
			    else
			    {
					if (MapView != null)
					{
						await MapView.RemoveLayerAsync(kvp.Value);
					}
				}

		    }

		    foreach (var kvp in _busMarkers)
		    {
			    if (vehicleIds.Select(v => v ?? "").Contains(kvp.Key))
			    {
				    if (MapView != null)
				    {
					    //add the bus marker to our extent to properly show it on the map
						AddToExtent(kvp.Value);

					    await MapView.AddMarkerAsync(kvp.Value);
					}

			    }
			    else
			    {
					if (MapView != null)
					{
						await MapView.RemoveMarkerAsync(kvp.Value);
					}
				}
		    }
	    }

	    // An empty or null student list leaves student markers unchanged.
	    if (studentIds?.Any() == true)
	    {
			var studentMarkerKeys = GetStudentMarkerKeys();
			foreach (var kvp in studentMarkerKeys)
			{
				if (studentIds.Select(s => $"STUDENT-{s}").Contains(kvp))
				{
					if (_markers.TryGetValue(kvp, out var marker))
					{
						if (MapView != null)
						{
							//add the student marker to our extent to properly show it on the map
							AddToExtent(marker);

							await MapView.AddMarkerAsync(marker);
						}
					}
					continue;
				}

				if (_markers.TryGetValue(kvp, out var markerToRemove))
				{
					if (MapView != null)
					{
						await MapView.RemoveMarkerAsync(markerToRemove);
					}
				}
			}
	    }

	    // The view is fitted to the filtered runs, buses and students unless the user has already
	    // moved the map.
	    if (!_userInteracted) 
	    {
	        await SetMapExtent(myExtent, true);
	    }
	}
	#endregion

	#region Busses
	
	
	/// <summary>
	/// Removes a single bus from the map based on its VehicleId.
	/// </summary>
	/// <param name="bus">Bus to remove from the map.</param>
	public async ValueTask RemoveBusAsync(BusLocationState bus)
    {
        //2.6 we can either use the 3D bus layers or the 2d markers
        if(FollowingBus && FollowIn3D)
        {
	        // The current mode decides which collection is cleared. In 3D follow mode only the
	        // layer is removed, and otherwise only the marker.
	        if (_buses3d.TryGetValue(bus.VehicleId, out var layer))
	        {
		        if (MapView != null)
			        await MapView.RemoveLayerAsync(layer);
		        await layer.DisposeAsync();

		        _buses3d.TryRemove(bus.VehicleId, out _);
	        }
        }
        else
        {
	        if (_busMarkers.TryGetValue(bus.VehicleId, out var marker))
	        {
		        if (MapView != null )
			        await MapView.RemoveMarkerAsync(marker);

				await marker.DisposeAsync();

		        _busMarkers.TryRemove(bus.VehicleId, out _);
	        }
        }
    }

    /// <summary>
    /// Removes all bus markers and layers from the map.
    /// </summary>
    /// <returns></returns>
    public async ValueTask RemoveAllBusesAsync()
    {
        foreach (var busKey in _buses3d.Keys)
        {
	        if (_buses3d.TryGetValue(busKey, out var layer))
	        {
		        if (MapView != null)
			        await MapView.RemoveLayerAsync(layer);
		        await layer.DisposeAsync();
	        }
			layer = null;
        }

        _buses3d.Clear();

        foreach (var kvp in _busMarkers.Keys)
        {
	        if (_busMarkers.TryGetValue(kvp, out var marker))
	        {
		        if (MapView != null)
			        await MapView.RemoveMarkerAsync(marker);
				if(marker.Popup != null)
				{
					// Unsubscribe from the event for if we click the button within the bus popup	
					marker.Popup.OnCustomEvent -= OnBusPopupCustomEvent;
				}

				await marker.DisposeAsync();
	        }

			marker = null;
		}

        _busMarkers.Clear();
    }

	/// <summary>
	/// Adds a new bus to the map with popup information, or updates an existing bus's position.
	/// </summary>
	/// <param name="bus">Bus information including vehicle ID, location, and heading.</param>
	public async ValueTask AddOrUpdateBusAsync(BusLocationState bus)
	{
		await _waitForMap.Task; //wait for the map to be loaded
		//this creates the route, displays the bus marker on the map and provides a pop-up for information about the bus
		if (SmoothBusAnimation)
		{
			// The last known location is stored only in smooth mode, where the animation loop
			// reads it.
			_busLastKnownLocation[bus.VehicleId] = bus;
		}

		// Only the followed bus in 3D mode uses a 3D layer. Every other bus takes the 2D marker
		// path.
		if (FollowingBus && FollowIn3D && BusBeingFollowed == bus.VehicleId)
		{
			if (_buses3d.TryGetValue(bus.VehicleId, out var existingBus))
			{
				//do not refresh the bus position if the smooth bus animation is true
				//we are probably calling back too often, and if we move too fast here, it will conflict with the animation
				//and cause flickering on the bus when tracking it with THREE JS
				if (SmoothBusAnimation)
				{
                        Logger.LogDebug("Smooth Animation Enabled, moving to queue");
                        return;
				}

				//if the bus already exists, update its position
				var options = new MapBoxCoordinate()
				{
					X = 90.0,
					Y = CommonExtensions.TurnAround(bus.Heading),
					Z = 0.0
				};
				await existingBus.SetRotationAsync(options);
				await existingBus.SetLatLngAsync([bus.Location.Longitude, bus.Location.Latitude]);

				await Move3DCameraAsync(bus);
			}
			else
			{
				//the bus is not on the map yet, add it as a 3d layer
				var busLayer = new MapBoxLayer3d
				{
					Id = "bus-" + bus.VehicleId,
					Tooltip = true,
					ObjectUrl = "/images/schoolbus/scene.gltf",
					ObjectType = "gltf",
					Slot = "top",
					Scale = new MapBoxCoordinate
					{
						X= 0.01,
						Y= 0.01,
						Z= 0.01
					},
					Rotation = new MapBoxCoordinate
					{
						X = 90.0,
						Y = CommonExtensions.TurnAround(bus.Heading),
						Z = 0.0
					},
					LatLng = [bus.Location.Longitude, bus.Location.Latitude]
				};

				if (MapView != null)
				{
					await MapView.AddLayerAsync(busLayer);
					_buses3d.AddOrUpdate(bus.VehicleId, (_) => busLayer, (_, _) => busLayer);
				}
			}
		}
		else
		{
			//existing non-following marker → just update position
			if (_busMarkers.TryGetValue(bus.VehicleId, out var existingMarker))
			{
				
				//update the popup with the latest bus information
				if (existingMarker.Popup is not null)
				{
					// The popup text refreshes even in smooth mode. Only the movement is left to
					// the animation loop.
					existingMarker.Popup.HTMLContent = GetBusPopupContent(bus);
					await existingMarker.Popup.RefreshContentAsync();
				}

				//do not refresh the bus position if the smooth bus animation is true
		        //we are probably calling back too often, and if we move too fast here, it will conflict with the animation
		        //and cause flickering on the bus when tracking it with THREE JS
		        if (SmoothBusAnimation)
		        {
					Logger.LogDebug("Smooth Animation Enabled, moving to queue");
					return;
		        }

				//the update camera position to whatever the bus is REFERENCE POINT for position, NOT CENTER.
		        //this allows us to follow the bus rear axle which is a predictable behavior.
		        //regardless of if we're following the bus or not, move the bus
		        await existingMarker.SetRotationAsync(bus.Heading);
				await existingMarker.SetLatLngAsync([bus.Location.Longitude, bus.Location.Latitude]);

				//move the camera if we are following the bus
		        if (FollowingBus && MapView!=null && BusBeingFollowed == bus.VehicleId)
		        {
			        await MapView.EaseToAsync(new MapBoxCameraOptions
			        {
				        Center = [bus.Location.Longitude, bus.Location.Latitude],
				        Zoom = 17,
				        Pitch = 0,
				        Bearing = bus.Heading,
				        Duration = 2500
			        });
		        }
				return;
			}

			// ------------------------------
			// add a new marker and pop-up
			var busPopup = new MapBoxPopup
			{
				Id = $"popup-bus-{bus.VehicleId}",
				CloseButton = true,
				HTMLContent = GetBusPopupContent(bus)
			};

			//Subscribe to event for if we click on a bus
			//what occurs when we click on the bus is defined in  OnBusPopupCustomEvent()
			busPopup.OnCustomEvent += OnBusPopupCustomEvent;

			// GetMarker takes latitude before longitude and stores them as [longitude, latitude].
			var busMarker = GetMarker("bus-" + bus.VehicleId, FollowingBus ? "large-bus-marker" : "bus-marker", bus.Location.Latitude, bus.Location.Longitude, busPopup);
			
			busMarker.Scale = 2;                
			busMarker.Rotation = bus.Heading;
			// With "map" alignment the marker rotates with the map plane, so its heading stays
			// relative to north as the map turns.
			busMarker.RotationAlignment = "map";

			if (MapView != null)
			{
				await MapView.AddMarkerAsync(busMarker);
				// The marker is tracked only once it is on the map, so it is not tracked when
				// MapView is null.
				_busMarkers.AddOrUpdate(bus.VehicleId, (_) => busMarker,(_, _) => busMarker);

				// move camera if we are following the bus
				if (FollowingBus )
				{
					await MapView.EaseToAsync(new MapBoxCameraOptions
					{
						Center = [bus.Location.Longitude, bus.Location.Latitude],
						Zoom = 17,
						Pitch = 0,
						Bearing = bus.Heading,
						Duration = 2500
					});
				}
			}
		}
	}
	public async ValueTask AddPointToMapAsync(double latitude, double longitude, string name, string extraDebugData = "")
	{
		// Debug points are keyed by name. A repeated name moves the existing point and updates its
		// text.
		if (_extraPoints.TryGetValue(name, out var existingMarker))
		{
               if (existingMarker.Popup is not null)
               {
                       existingMarker.Popup.HTMLContent = $"<div class=\"tyl-typography\"><h3>{HtmlText(name)}</h3><p>{HtmlText(extraDebugData)}</p></div>";
                       await existingMarker.Popup.RefreshContentAsync();
               }

               await existingMarker.SetLatLngAsync([longitude, latitude]);
			return;
		}

		// ------------------------------
		// add a new marker and pop-up
		var debugPopup = new MapBoxPopup
		{
			Id = $"popup-point-{name}",
			CloseButton = true,
			HTMLContent = $"<div class=\"tyl-typography\"><h3>{HtmlText(name)}</h3><p>{HtmlText(extraDebugData)}</p></div>"
		};
		var marker = GetMarker(name, "info-marker", latitude, longitude, debugPopup);

		if (MapView != null)
		{
			await MapView.AddMarkerAsync(marker);
			_extraPoints.AddOrUpdate(name, (_) => marker, (_, _) => marker);
		}
	}

	/// <summary>
	/// Eventhandler for MapBox and the custom events. This method handles the click event for the "follow-bus" button in the marker's popup.
	/// Sets the following bus behavior for bus markers on the map
	/// </summary>
	/// <param name="args"></param>
	/// <returns></returns>
	private async void OnBusPopupCustomEvent(object sender, CustomEventArgs args)
	{
		Logger.LogInformation("Custom Popup Event: "+args.Event+"|"+args.Data);

		if (args.Event == "follow-bus")
		{
			var vehicleId = args.Data?.ToString();

			if (!string.IsNullOrEmpty(vehicleId) && _busMarkers.TryGetValue(vehicleId, out var marker) &&
				marker.LatLng is not null && marker.LatLng.Any()) //if we are following the bus
			{
				var heading = CommonExtensions.TurnAround(marker.Rotation);
				// The follow state starts from the marker's on-screen position. Timing, speed and
				// run name are copied from the last AVL update when one exists.
				var busState = new BusLocationState
				{
					VehicleId = vehicleId,
					Location = new CoordinateEntity
					{
						Latitude = marker.LatLng[1],
						Longitude = marker.LatLng[0]
					},
					Heading = marker.Rotation
				};
                
                if (_busLastKnownLocation.TryGetValue(vehicleId, out var busLocationState))
                {
					busState.AvlTimeStamp = busLocationState.AvlTimeStamp;
					busState.Speed = busLocationState.Speed;
					busState.VisibleRunName = busLocationState.VisibleRunName;
                }

				if (MapView != null)
				{
					// Remove the normal bus marker from the map and swap it for a 3d layer
					await RemoveBusAsync(busState);

					FollowingBus = true;
					BusBeingFollowed = vehicleId;

					await AddOrUpdateBusAsync(busState);

					// Lock the camera position and heading based off of the current bus position
					// Force the camera to be outside of the bus, and allow for 85* pitch
					// position = desired camera position
					// lookAt = the position on the map we want the camera to point to
					// bearing = north-replacement variable
					// The pitch can not be higher than 85 degrees
					if (FollowIn3D)
					{
						// 3D follow needs a pitched camera. Outside of follow mode the pitch is
						// held at 0.
						await MapView.SetMaxPitchAsync(85);
						await MapView.SetMinPitchAsync(0);

						await Move3DCameraAsync(busState);
					}

					// Map interaction and controls are turned off while following.
					// StopFollowingBus restores the same handlers and controls.
					foreach (var handle in _mapHandlers)
						await MapView.DisableHandlerAsync(handle);

					await MapView.RemoveNavigationControlAsync();
					await MapView.RemoveScaleControlAsync("metric");
					await MapView.RemoveScaleControlAsync("imperial");
				}
			}
		}
	}

	/// <summary>
	/// Move the camera to the bus position and heading
	/// </summary>
	/// <param name="busLocationState"></param>
	/// <returns></returns>
	private async ValueTask Move3DCameraAsync(BusLocationState busLocationState)
	{
		if (MapView != null)
        {
		    // Heading is the bearing the bus is currently heading at
		    // We need to orient the camera behind the bus - aka turn the heading around 180 degrees
		    var busHeading = busLocationState.Heading.TurnAround();
		    Logger.LogInformation($"Changing view to follow bus - {busLocationState.Heading}|{busHeading}");

		    // Get cam pos which is 20m away from the recorded bus position
		    var cameraPosition = busLocationState.Location.GetOffsetPoint(busHeading, 20);
		    var lookAtPosition = busLocationState.Location;

		    Logger.LogInformation($"LookAt: {lookAtPosition.Latitude}|{lookAtPosition.Longitude}");
		    Logger.LogInformation($"CameraPosition: {cameraPosition.Latitude}|{cameraPosition.Longitude}");

		    await MapView.SetFreeCameraPosition(new MapBoxFreeCameraOptions
		    {
			    Altitude = 30,
			    Bearing = busLocationState.Heading,
			    LookAt = [lookAtPosition.Longitude, lookAtPosition.Latitude],
			    Position = [cameraPosition.Longitude, cameraPosition.Latitude],
			    Pitch = 58
		    });
		}
    }

	/// <summary>
	/// When we click Stop Following Bus
	/// </summary>
	/// <returns></returns>
	private async Task StopFollowingBus()
	{
		if (!FollowingBus)
			return;

		if (MapView != null)
		{
			if (!string.IsNullOrEmpty(BusBeingFollowed))
			{
				// Reset the pitch now that we stop following the bus
				await MapView.SetMinPitchAsync(0);
				await MapView.SetMaxPitchAsync(0);

				// The view returns to all runs plus student homes. It is not cached, so the user's
				// saved extent is kept.
				if (Runs?.Any() == true)
				{
					var ex = RunInfoExtensions.GetExtentFromRunList(this.Runs);

					if (Students?.Any() == true)
					{
						foreach (var student in Students)
						{
							if (student.HomeAddress?.Latitude != null && student.HomeAddress?.Longitude != null)
							{
								ex.ReadLatLon(student.HomeAddress.Value.Latitude.Value, student.HomeAddress.Value.Longitude.Value);
							}
						}
					}
					// Set the map using the extent
					await SetMapExtent(ex, false);
				}
				else
				{
					var lastExtent = await GetLastExtent();
					if (lastExtent != null)
						await SetMapExtent(lastExtent, false);
				}

				// Clean up bus marker or bus layer, then re-add it for the "Stopped Following" state
				// Make sure to re-attach the popup 
				if (FollowIn3D && _buses3d.TryGetValue(BusBeingFollowed, out var busLayer))
				{
					// In 3D mode the followed bus exists only as a layer. The current position and
					// rotation of that layer are read before it is removed, so the new marker
					// starts where the 3D bus was.
					await RemoveBusAsync(new BusLocationState() { VehicleId = BusBeingFollowed });

					// The flag is cleared before the bus is re-added. This makes
					// AddOrUpdateBusAsync take the 2D path, use the normal marker size and include
					// the follow button in the popup again.
					FollowingBus = false;

					await AddOrUpdateBusAsync(new BusLocationState()
					{
						VehicleId = BusBeingFollowed,
						Location = new CoordinateEntity()
							{ Latitude = busLayer.LatLng[1], Longitude = busLayer.LatLng[0] },
						Heading = busLayer.Rotation.Y.TurnAround()
					});
				}
				else if (_busMarkers.TryGetValue(BusBeingFollowed, out var busMarker))
				{
					await RemoveBusAsync(new BusLocationState() { VehicleId = BusBeingFollowed });

					FollowingBus = false;

					await AddOrUpdateBusAsync(new BusLocationState()
					{
						VehicleId = BusBeingFollowed,
						Location = new CoordinateEntity()
							{ Latitude = busMarker.LatLng[1], Longitude = busMarker.LatLng[0] },
						Heading = busMarker.Rotation
					});
				}

				foreach (var handle in _mapHandlers)
					await MapView.EnableHandlerAsync(handle);

				await MapView.AddNavigationControlAsync(new NavigationControl());
				await MapView.AddScaleControlAsync(new ScaleControl { MaxWidth = 80, Unit = "metric" });
				await MapView.AddScaleControlAsync(new ScaleControl { MaxWidth = 80, Unit = "imperial" });
			}
		}
	}
	
	/// <summary>
    /// Create a marker for the map - uses standardized marker names and popup content
	/// </summary>
	/// <param name="markerId"></param>
	/// <param name="type"></param>
	/// <param name="latitude"></param>
	/// <param name="longitude"></param>
	/// <param name="popup"></param>
	/// <returns></returns>
	private MapBoxMarker GetMarker(string markerId, string type, double latitude, double longitude, MapBoxPopup? popup)
	{
		var ret = new MapBoxMarker
		{
			Id = markerId,
			LatLng = [longitude, latitude],
			ElementClassName = type
		};

		if (popup != null)
			ret.Popup = popup;

		return ret;
	}

	/// <summary>
	/// Builds the HTML content of a bus popup, with a button to follow the bus when no bus is being followed
	/// </summary>
	/// <param name="bus"></param>
	/// <returns></returns>
	private string GetBusPopupContent(BusLocationState bus)
	{
		var popupId = $"bus-{bus.VehicleId}";

		var template = new StringBuilder();
		template.Append("<div class=\"tyl-typography\">");
		template.Append($"<h3>{Loc["routedetailVehicle"]} {HtmlText(bus.VehicleId)}</h3>");
		template.Append($"<p>{Loc["buslocRunName"]}: {HtmlText(bus.VisibleRunName)}</p>");
		template.Append($"<p>{Loc["buslocLastDistrictUpdate"]}: {bus.AvlTimeStamp.ToLocalTime().ToShortTimeString()}</p>");
		template.Append($"<p>{Loc["buslocLastUpdate"]}: {bus.LastUpdate.ToLocalTime().ToShortTimeString()}</p>");

		if (!FollowingBus)
		{
			template.Append($"<renrira-button type=\"dense\"><button onclick=\"window.mapboxJsInterop.customPopupEvent('{JsStringInAttribute(popupId)}', 'follow-bus', '{JsStringInAttribute(bus.VehicleId)}')\" type=\"button\">{Loc["buslocFollowTheBus"]}</button></renrira-button>");
		}
		template.Append("</div>");

		return template.ToString();
	}

	private static string HtmlText(object? value)
	{
		// All popup text is placed into HTML, so every value goes through here. A null value
		// becomes an empty string.
		return WebUtility.HtmlEncode(value?.ToString() ?? string.Empty);
	}

	private static string JsStringInAttribute(string? value)
	{
		// The value sits inside a JS string literal inside an HTML attribute. It is JS-encoded
		// first and then HTML-encoded, because the browser HTML-decodes the attribute before the
		// script runs.
		return WebUtility.HtmlEncode(JavaScriptEncoder.Default.Encode(value ?? string.Empty));
	}
	#endregion

	#region Utilities

	/// <summary>
	/// Requests the next animation frame from the map
	/// </summary>
	private async Task RequestNextAnimationFrameAsync()
    {
	    if (MapView != null)
		    await MapView.RequestAnimationFrameAsync();
    }

	private async ValueTask MoveMarkerAsync(MapBoxMarker marker, double heading, double longitude, double latitude, bool useAnimation = false)
    {
		// Marker rotation is truncated to whole degrees.
		await marker.SetRotationAsync((int)heading);
	    await marker.SetLatLngAsync([longitude, latitude]);

	    //we don't move the 3D bus via this method, so we only need to worry about the markers
	    if (FollowingBus && !FollowIn3D && MapView != null && marker.Id == "bus-" + BusBeingFollowed)
	    {
		    var cameraPosition = new MapBoxCameraOptions
		    {
			    Center = [longitude, latitude],
			    Zoom = 17,
			    Pitch = 0,
			    Bearing = GetMarkerHeading(heading)
		    };

		    // Per-frame moves jump so they keep up with the next frame. Single updates ease over
		    // 2.5 s.
		    if (useAnimation)
		    {
			    cameraPosition.Duration = 2500;
			    await MapView.EaseToAsync(cameraPosition);
		    }
		    else
		    {
				await MapView.JumpToAsync(cameraPosition);
		    }
	    }
    }

    /// <summary>
    /// Converts a speed in miles per hour (at least 35) to meters per millisecond
    /// </summary>
    /// <param name="speed"></param>
    /// <returns></returns>
    private static double ConvertSpeedToDistance(short? speed)
    {
	    //5280 feet in one mile, so we can use that to convert miles per hour to feet per hour
	    //3.6e+6 milliseconds per hour, so we can use that to convert hours to milliseconds
	    //finally we can convert feet by the total meters per foot (0.3048) to get the distance in meters
	    return (double)Math.Max(speed ?? 0, (short)35) * 5280 / 3.6e+6 * 0.3048;
    }

    /// <summary>
    /// For smooth 2D bus animation, we only want to use the four major headings
    /// For some reason the markers animate strangely to other headings even if the numbers are the same
    /// and that can make the animation look weird, so be smart about it
    /// </summary>
    /// <param name="heading"></param>
    /// <returns></returns>
    private static int GetMarkerHeading(double heading)
    {
	    // Snaps a heading to the nearest of 0, 90, 180 or 270. For example, 100 gives 90. A tie
	    // such as 225 gives 180, because OrderBy keeps array order. Distance is plain subtraction
	    // without wrapping at 360, so 350 gives 270.
	    return (new[] { 0, 90, 180, 270 }).OrderBy(h => Math.Abs(h - heading)).First();
    }

    private List<string> GetMarkerKeysForRun(string run, List<int>? studentIds = null) //run = run.RunId - instead of retrieving all with those keys, we sort out the run.StudentId too
	{
		if (studentIds == null)
		{
			// Without studentIds, every stop of the run is returned for every student.
			return _markers.Keys.Where(k => k.StartsWith("stop-"+run+"-")).ToList();
		}


		var studentMarkers = new List<string>();

		//allows stop markers from multiple students on the same run to still be displayed
		foreach (var studentId in studentIds)
		{
			// With studentIds, only the stops of those students are returned, which keeps stops of
			// several students on one run visible.
			studentMarkers.AddRange(_markers.Keys.Where(k => k.StartsWith($"stop-{run}-{studentId}-")).ToList());
		}

		return studentMarkers;
	}

	private List<string> GetStudentMarkerKeys()
	{
		return _markers.Keys.Where(k => k.StartsWith("STUDENT-")).ToList();
	}

    public async ValueTask DisposeAsync()
    {
        // Buses are removed from the map and detached from their popup events before the markers
        // and routes are disposed.
        await RemoveAllBusesAsync();
        
        foreach (var markerKey in _markers.Values)
            await markerKey.DisposeAsync();
        _markers.Clear();
        
        
        foreach (var route in _routes.Values)
	        await route.DisposeAsync();
        _routes.Clear();
    }
    #endregion
}
