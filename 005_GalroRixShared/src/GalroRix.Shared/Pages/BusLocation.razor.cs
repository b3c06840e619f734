/*
 * Shows the signed-in user's students and today's bus runs, optionally narrowed to one student,
 * one route, or one student on one route, with live bus positions and stop ETAs. RefreshData loads
 * students from StudentService and builds the shared run lists, name dictionary and active-run
 * flag. It then seeds ETA statuses and pushes the data to the map. A SignalR hub connection is
 * started after the map first renders, or at initialization when the map is disabled. Its message
 * handlers update the map and recompute ETA statuses, while a one-minute timer loop reconnects the
 * hub and reacts when runs become active or inactive. One semaphore serializes refreshes and
 * another serializes hub setup and teardown; DisposeAsync unhooks the event, stops the timer and
 * tears down the hub.
 */
using System.Net;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Utilities;
using Sentry;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages;

/// <summary>
/// The four routes select the filter mode. Neither StudentId nor RouteId bound is the unfiltered
/// view; the int constraints mean a non-numeric segment matches no route here.
/// </summary>
[Authorize]
[Route("/buslocation")]
[Route("/buslocation/student/{StudentId:int}")]
[Route("/buslocation/route/{RouteId:int}")]
[Route("/buslocation/single/{StudentId:int}/{RouteId:int}")]
public class BusLocation : RefreshablePageBase, IAsyncDisposable
{
    /// <summary>
    /// Per-student display data keyed by StudentId, rebuilt on every RefreshData. Rendering uses it
    /// for names, no-runs cards and filter messages. TryAdd means the first entry wins if a student
    /// id appears twice.
    /// </summary>
    internal readonly IDictionary<int, (string FullName, bool HasRunToday, bool HasRunsAssigned)> _studentNames = new Dictionary<int, (string FullName, bool HasRunToday, bool HasRunsAssigned)>();

    /// <summary>
    /// Settings key under which ShowCompletedToggleClick saves the show-completed toggle value.
    /// </summary>
    private const string TOGGLE_CACHE_KEY = "COMPLETED_TOGGLE_VALUE";
    /// <summary>
    /// Lifetime in hours of the saved toggle value. ProcessNewEtaAsync also uses it as an hour of
    /// the day (12:00) for the review prompt.
    /// </summary>
    private const int CACHE_EXP_HRS = 12;

    /// <summary>
    /// Set by the student and single routes and null on the other routes. RefreshData and rendering
    /// branch on whether it is null.
    /// </summary>
    [Parameter]
    public int? StudentId { get; set; }
    /// <summary>
    /// Set by the route and single routes and null otherwise. Together with StudentId it picks one
    /// of four cases in RefreshData and BuildRenderTree.
    /// </summary>
    [Parameter]
    public int? RouteId { get; set; }

    [Inject]
    private IDeviceSettings DeviceSettings { get; set; }
    [Inject]
    private TimeProvider TimeProvider { get; set; }
    [Inject]
    private RenriraDialog RenriraDialog { get; set; }
    [Inject]
    private ISimpleSettings SimpleSettings { get; set; }
    [Inject]
    private ILogger<BusLocation> Logger { get; set; }
    [Inject]
    private IConfiguration Configuration { get; set; }
    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; }
    [Inject]
    private IStudentService StudentService { get; set; }
    [Inject]
    private IAccessTokenProvider TokenProvider { get; set; }
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }

    /// <summary>
    /// Assigned only when a StudentId filter matched one of the user's students; otherwise it keeps
    /// whatever value it had before.
    /// </summary>
    public MyRideStudent Student { get; set; }

    #region Data loaded from APIs

    /// <summary>
    /// Runs currently shown: today's runs narrowed by the route parameters, minus completed runs
    /// when the toggle is off in the unfiltered view, ordered by shifted start time. RefreshData
    /// sets it to null while it reloads.
    /// </summary>
    internal IList<RunInfo> _runs;
    /// <summary>
    /// Snapshot of the runs before completed runs are hidden, so the page can tell "no runs today"
    /// apart from "all runs done" when deciding what to show.
    /// </summary>
    internal IList<RunInfo> _unfilteredRuns;
    /// <summary>
    /// Captured from the rendered map component; it stays null when the map is not rendered, and
    /// every map call checks for that.
    /// </summary>
    private IStudentMap _studentMap;

    /// <summary>
    /// Starts true so no warning shows until the cookie-check component reports otherwise.
    /// </summary>
    internal bool _thirdPartyCookiesEnabled = true;
    /// <summary>
    /// Whether completed runs are included in the unfiltered view; flipped by the switch.
    /// </summary>
    private bool _showCompletedToggleOn;
    /// <summary>
    /// Ensures InitializeDataAsync is sent to the map once per page instance; later refreshes only
    /// re-filter.
    /// </summary>
    private bool _mapInitialized = false;
    /// <summary>
    /// Stops a repeated ViewRenderedCallback from setting up the hub and refreshing again.
    /// </summary>
    private bool _viewRendered = false;
    /// <summary>
    /// True when any shown run is active under the configured match buffer; the timer loop compares
    /// against it to detect changes.
    /// </summary>
    private bool _hasActiveRoutes = false;

    /// <summary>
    /// Serializes creation and disposal of _hubConnection, so the timer, the district-change
    /// handler and the map callback cannot build two connections or dispose one mid-setup.
    /// </summary>
    private readonly SemaphoreSlim _hubConnectionLock = new(1, 1);
    /// <summary>
    /// Serializes RefreshData, which is called from parameter changes, the toggle and the map
    /// callback, so the shared lists are not rebuilt by two callers at once.
    /// </summary>
    private readonly SemaphoreSlim _refreshDataLock = new(1, 1);
    private HubConnection _hubConnection;
    /// <summary>
    /// Message passed to the banner; filled from the hub's Error message or with the localized
    /// disconnected text when a start fails.
    /// </summary>
    private string _hubConnectionError;

    /// <summary>
    /// Drives RunActiveRunTimer once a minute; disposing it in DisposeAsync ends that loop.
    /// </summary>
    private readonly PeriodicTimer _activeRunCheck = new(TimeSpan.FromMinutes(1));
    /// <summary>
    /// Latest BusStatus per vehicle asset id. It is concurrent because hub callbacks and the timer
    /// loop touch it outside the render dispatcher, and it is used to skip duplicate positions and
    /// replay positions when runs become active.
    /// </summary>
    private readonly System.Collections.Concurrent.ConcurrentDictionary<string, BusStatus> _lastRecordedBusStatus = new();
    /// <summary>
    /// UTC time of the most recent NewLocation or NewETA message, shown by the banner.
    /// </summary>
    private DateTime? _lastHubUpdate = null;
    /// <summary>
    /// True while OnParametersSetAsync refreshes, which makes the student container render loading
    /// placeholder cards.
    /// </summary>
    private bool _loading { get; set; }
    #endregion Data loaded from APIs

    /// <summary>
    /// Title suffix: "Location" when the map is enabled, otherwise "Schedule".
    /// </summary>
    private string _endingPageTitle
    {
        get
        {
            return DistrictInformationService?.IsMapEnabled() is true ? Loc["Location"] : Loc["Schedule"];
        }
    }

    /// <summary>
    /// Reports Disconnected when there is no connection object, so the banner always gets a state.
    /// </summary>
    private HubConnectionState HubConnectionState => _hubConnection?.State ?? HubConnectionState.Disconnected;

    /// <summary>
    /// Hand-built render tree. Sequence numbers must stay fixed per call site for Blazor's diffing,
    /// so new elements need fresh numbers rather than renumbering existing ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "buslocation--body");
        builder.AddAttribute(2, "slot", "body");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "tyl-content");

        // The localized title is a format string whose placeholder receives the Location/Schedule
        // suffix.
        builder.OpenComponent<PageTitle>(5);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(title => title.AddContent(7, string.Format(Loc["buslocTitle"], _endingPageTitle))));
        builder.CloseComponent();

        // The banner gets hub state, errors and the last update time. These come from fields that
        // change outside the normal event flow, so the handlers call StateHasChanged to refresh
        // it.
        builder.OpenComponent<BusLocationLiveHubBanner>(8);
        builder.AddComponentParameter(9, "ShouldWeGetLiveAvlUpdates", DistrictInformationService.ShouldWeGetLiveAvlUpdates());
        builder.AddComponentParameter(10, "MapEnabled", DistrictInformationService?.IsMapEnabled() ?? false);
        builder.AddComponentParameter(11, "BusLocationEnabled", DistrictInformationService?.ShouldBusBeVisible() ?? false);
        builder.AddComponentParameter(12, "HasActiveRoutes", _hasActiveRoutes);
        builder.AddComponentParameter(13, "HubConnectionError", _hubConnectionError);
        builder.AddComponentParameter(14, "HubConnectionState", HubConnectionState);
        builder.AddComponentParameter(15, "ThirdPartyCookiesEnabled", _thirdPartyCookiesEnabled);
        builder.AddComponentParameter(16, "LastUpdated", _lastHubUpdate);
        builder.AddComponentParameter(17, "ETADescriptionCallback", EventCallback.Factory.Create(this, new Action(ETADescriptionCallback)));
        builder.CloseComponent();

        // Without map features the whole content area is replaced by the Unlicensed component.
        if (DistrictInformationService?.IsMapFeaturesEnabled() is true)
        {
            builder.OpenElement(18, "div");
            // With the map enabled the map component is rendered, and its first
            // ViewRenderedCallback starts the hub and loads data. Otherwise a banner explains
            // which features are off.
            if (DistrictInformationService.IsMapEnabled())
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "id", "buslocation--map-container");
                builder.OpenComponent<StudentMapV2>(21);
                builder.AddComponentParameter(22, "Support3D", DistrictInformationService.DistrictConfiguration?.Allow3DMap ?? false);
                builder.AddComponentParameter(23, "SmoothBusAnimation", DistrictInformationService.DistrictConfiguration?.AnimateBusPath ?? false);
                builder.AddComponentParameter(24, "ViewRenderedCallback", EventCallback.Factory.Create(this, new Action(StudentMap_ViewRenderedCallback)));
                builder.AddComponentParameter(25, "TryToReuseSession", DistrictInformationService.DistrictConfiguration?.AllowMapReuse ?? false);
                // Stores the rendered map so RefreshData, the hub handlers and the timer can drive
                // it directly.
                builder.AddComponentReferenceCapture(26, value => _studentMap = (StudentMapV2)value);
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenComponent<BusLocationMapFeatureBanner>(27);
                builder.AddComponentParameter(28, "MapEnabled", DistrictInformationService?.IsMapEnabled() ?? false);
                builder.AddComponentParameter(29, "BusLocationVisible", DistrictInformationService?.ShouldBusBeVisible() ?? false);
                builder.AddComponentParameter(30, "StopEtaVisible", DistrictInformationService?.DistrictConfiguration?.StopEtaVisible ?? false);
                builder.AddComponentParameter(31, "IxroliaHideMap", DistrictInformationService?.DistrictConfiguration?.IxroliaHideMap ?? false);
                builder.AddComponentParameter(32, "ETADescriptionCallback", EventCallback.Factory.Create(this, new Action(ETADescriptionCallback)));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "tyl-content-container__v1");

            // The filter message shows only when a filter is active and runs were found; the
            // message builders read the first run's name and rely on the list being non-empty.
            if (_runs is not null && _runs.Any() && (StudentId is not null || RouteId is not null))
            {
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "id", "buslocation-message-container");
                // The combined case is tested first; otherwise a single-route link would be
                // described only as a route or a student filter.
                if (StudentId is not null && RouteId is not null)
                {
                    builder.OpenComponent<RenriraInlineMessage>(37);
                    builder.AddComponentParameter(38, "Identifier", "buslocation-warn-runstudent-lbl");
                    builder.AddComponentParameter(39, "Theme", InlineMessageTheme.Warning);
                    builder.AddComponentParameter(40, "Message", GetFilteredByRunStudent());
                    builder.CloseComponent();
                }
                else if (RouteId is not null)
                {
                    builder.OpenComponent<RenriraInlineMessage>(41);
                    builder.AddComponentParameter(42, "Identifier", "buslocation-warn-run-lbl");
                    builder.AddComponentParameter(43, "Theme", InlineMessageTheme.Warning);
                    builder.AddComponentParameter(44, "Message", GetFilteredByRun());
                    builder.CloseComponent();
                }
                else if (StudentId is not null)
                {
                    builder.OpenComponent<RenriraInlineMessage>(45);
                    builder.AddComponentParameter(46, "Identifier", "buslocation-warn-student-lbl");
                    builder.AddComponentParameter(47, "Theme", InlineMessageTheme.Warning);
                    builder.AddComponentParameter(48, "Message", GetFilteredByStudent());
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }

            // The show-completed switch exists only in the unfiltered view, matching RefreshData,
            // which hides completed runs only there.
            if (StudentId is null && RouteId is null)
            {
                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "id", "buslocation--completed-toggle-wrapper");
                // The switch appears when more than one run is visible, or when today has any runs
                // at all and there is a student. Example: one visible run plus two completed ones
                // gives _unfilteredRuns a count of 3, so the switch shows even though _runs has 1.
                if (_runs?.Count > 1 || (_unfilteredRuns?.Any() is true && _studentNames.Count >= 1))
                {
                    builder.AddMarkupContent(51, "<div></div>");
                    builder.OpenComponent<RenriraSwitch>(52);
                    builder.AddComponentParameter(53, "Label", Loc["busLocationShowCompleted"].Value);
                    builder.AddComponentParameter(54, "Value", _showCompletedToggleOn);
                    builder.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<bool>(this, new Func<Task>(ShowCompletedToggleClick)));
                    builder.AddComponentParameter(56, "Attributes", new Dictionary<string, object> { { "aria-checked", _showCompletedToggleOn } });
                    builder.AddComponentParameter(57, "Style", "text-align: right;");
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }

            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "id", "buslocation--student-container");
            // Four placeholder cards stand in for content while the initial refresh for new
            // parameters is running.
            if (_loading)
            {
                for (var i = 0; i < 4; i++)
                {
                    builder.OpenComponent<BusLocationStudentCardLoading>(60);
                    builder.CloseComponent();
                }
            }
            else if (_unfilteredRuns?.Any() == false && !_studentNames.Any(s => s.Value.HasRunsAssigned))
            {
                // Reached only after a completed load with no runs today and no student having
                // runs assigned. With linked students a message explains they have no runs; with
                // none, the find-student warning is shown.
                if (_studentNames.Any())
                {
                    builder.OpenElement(61, "p");
                    builder.OpenElement(62, "b");
                    builder.AddContent(63, Loc["buslocLinkedNoRuns"].Value);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.OpenComponent<FindStudentWarning>(64);
                    // Forces a full reload of the current URI after a student is added, so every
                    // service and the page start over with the new student.
                    builder.AddComponentParameter(65, "OnStudentAddedCallback", EventCallback.Factory.Create<bool>(this, () => NavigationManager.NavigateTo(NavigationManager.Uri, true)));
                    builder.CloseComponent();
                }
            }
            else
            {
                // One outlined card per visible run; header and body are built by RenderRunHeader
                // and RenderRunBody with the run captured in each closure.
                foreach (var run in _runs ?? new List<RunInfo>())
                {
                    builder.OpenComponent<RenriraCard>(66);
                    builder.AddComponentParameter(67, "Class", "buslocation-run-card");
                    builder.AddComponentParameter(68, "Outlined", true);
                    builder.AddAttribute(69, "HeaderContent", (RenderFragment)(header => RenderRunHeader(header, run)));
                    builder.AddAttribute(70, "BodyContent", (RenderFragment)(body => RenderRunBody(body, run)));
                    builder.CloseComponent();
                }

                // In the unfiltered view every student without a visible run gets a no-runs card.
                // This includes students whose runs were all hidden as completed.
                if (RouteId is null && StudentId is null)
                {
                    foreach (var studentName in _studentNames)
                    {
                        // A null _runs counts as "no run" for this student, so the card is still
                        // shown.
                        if (!(_runs?.Any(r => r.StudentId == studentName.Key) ?? false))
                        {
                            builder.OpenComponent<BusLocationNoRunsCard>(71);
                            builder.AddComponentParameter(72, "ViewStudentScheduleCallback", EventCallback.Factory.Create<int>(this, new Action<int>(ViewStudentSchedule)));
                            builder.AddComponentParameter(73, "StudentId", studentName.Key);
                            builder.AddComponentParameter(74, "StudentName", studentName.Value.FullName);
                            builder.AddComponentParameter(75, "HasRunsAssigned", studentName.Value.HasRunsAssigned);
                            builder.AddComponentParameter(76, "HasRunsToday", studentName.Value.HasRunToday);
                            builder.CloseComponent();
                        }
                    }
                }
            }
            builder.CloseElement();

            // Filtered views get a no-runs card for the filtered student when nothing matched,
            // plus a button that clears the filter.
            if (RouteId is not null || StudentId is not null)
            {
                // Only the student filter can produce this card, and only when that student is one
                // of the user's students; no schedule callback is passed here.
                if (_runs?.Any() != true && StudentId is not null && _studentNames.TryGetValue(StudentId.Value, out var filteredStudent))
                {
                    builder.OpenComponent<BusLocationNoRunsCard>(77);
                    builder.AddComponentParameter(78, "StudentId", StudentId.Value);
                    builder.AddComponentParameter(79, "StudentName", filteredStudent.FullName);
                    builder.AddComponentParameter(80, "HasRunsAssigned", filteredStudent.HasRunsAssigned);
                    builder.AddComponentParameter(81, "HasRunsToday", filteredStudent.HasRunToday);
                    builder.CloseComponent();
                }

                // The reset button navigates back to the plain route, which causes the parameters
                // to be set again and the data refreshed.
                builder.OpenElement(82, "div");
                builder.AddAttribute(83, "id", "buslocation-reset-filter-container");
                builder.OpenComponent<RenriraButton>(84);
                builder.AddComponentParameter(85, "Identifier", "buslocation-resetfilter-btn");
                builder.AddComponentParameter(86, "ButtonType", ButtonType.Outlined);
                builder.AddComponentParameter(87, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(ResetFilter)));
                builder.AddAttribute(88, "ChildContent", (RenderFragment)(content => content.AddContent(0, Loc["buslocResetFilter"].Value)));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<Unlicensed>(89);
            builder.CloseComponent();
        }
        builder.CloseElement();

        // The third-party cookie check only runs inside a browser; other hosts keep the default of
        // true.
        if (OperatingSystem.IsBrowser())
        {
            builder.OpenComponent<ThirdPartyCookieCheck>(90);
            builder.AddComponentParameter(91, "OnThirdPartyCookieStatusUpdated", EventCallback.Factory.Create<bool>(this, new Action<bool>(ThirdPartyCookieStatusUpdated)));
            builder.CloseComponent();
        }
        builder.CloseElement();

        // The ETA explanation dialog sits outside the page body and is opened by its identifier
        // from ETADescriptionCallback.
        builder.OpenComponent<RenriraDialogTemplate>(92);
        builder.AddComponentParameter(93, "Identifier", "buslocation-etadescription-dialog");
        builder.AddAttribute(94, "BodyContent", (RenderFragment)RenderEtaDescriptionBody);
        builder.AddAttribute(95, "FooterContent", (RenderFragment)RenderEtaDescriptionFooter);
        builder.CloseComponent();
    }

    /// <summary>
    /// Card header: the student name when the run's student is known, the run name, and, when stop
    /// ETAs are visible, an icon and text for the run's VehicleStatus.
    /// </summary>
    private void RenderRunHeader(RenderTreeBuilder builder, RunInfo run)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "buslocation-run-header-container");
        builder.OpenElement(2, "div");
        // A null run or StudentId looks up key 0, which normally misses, so the name row is simply
        // omitted.
        if (_studentNames.TryGetValue((run?.StudentId).GetValueOrDefault(), out var studentName))
        {
            builder.OpenComponent<RenriraLabelValue>(3);
            builder.AddComponentParameter(4, "Class", "buslocation-studentname-lbl");
            builder.AddComponentParameter(5, "Label", Loc["buslocStudentName"].Value);
            builder.AddComponentParameter(6, "Value", studentName.FullName);
            builder.CloseComponent();
        }
        builder.OpenComponent<RenriraLabelValue>(7);
        builder.AddComponentParameter(8, "Class", "buslocation-runname-lbl");
        builder.AddComponentParameter(9, "Label", Loc["buslocRunName"].Value);
        builder.AddComponentParameter(10, "Value", run?.VisibleRunName);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "bus-location--run-eta-status");
        // Each known EtaStatus maps to an icon and a localization key. Any other value maps to
        // null, and then nothing is drawn in the status area.
        if (DistrictInformationService?.DistrictConfiguration?.StopEtaVisible ?? false)
        {
            (string Icon, string TextKey)? etaDisplay = run.VehicleStatus switch
            {
                EtaStatus.Completed => ("https://cdn.forge.renvanor.com/v1/images/spot/checkmark-spot.svg", "BusLocationCompleted"),
                EtaStatus.OnTime => ("https://cdn.forge.renvanor.com/v1/images/spot/info-1-spot.svg", "BusLocationOnTime"),
                EtaStatus.Late => ("https://cdn.forge.renvanor.com/v1/images/spot/info-1-spot.svg", "BusLocationLate"),
                EtaStatus.Early => ("https://cdn.forge.renvanor.com/v1/images/spot/info-1-spot.svg", "BusLocationEarly"),
                EtaStatus.NotActive => ("https://cdn.forge.renvanor.com/v1/images/spot/clock-spot.svg", "BusLocationNotActive"),
                EtaStatus.NoVehicleLocation => ("https://cdn.forge.renvanor.com/v1/images/spot-hero/no-search-results-spot-hero.svg", "BusLocationNoVehicle"),
                EtaStatus.NoStopLocation => ("https://cdn.forge.renvanor.com/v1/images/spot-hero/mapping-spot-hero.svg", "BusLocationNoStop"),
                EtaStatus.VehicleOffRun => ("https://cdn.forge.renvanor.com/v1/images/spot/residential-road-spot.svg", "BusLocationOffPath"),
                EtaStatus.VehiclePastStop => ("/images/stop-sign-spot-alt.svg", "BusLocationVehiclePast"),
                EtaStatus.NoStatus => ("https://cdn.forge.renvanor.com/v1/images/spot/not-viewable-spot.svg", "BusLocationNoStatus"),
                _ => null
            };

            if (etaDisplay is { } display)
            {
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "text-center");
                builder.OpenElement(15, "img");
                builder.AddAttribute(16, "class", "buslocation-eta-icon");
                builder.AddAttribute(17, "src", display.Icon);
                // The empty alt marks the icon as decorative, since the status text right after it
                // carries the meaning.
                builder.AddAttribute(18, "alt", string.Empty);
                builder.CloseElement();
                builder.OpenElement(19, "p");
                builder.AddAttribute(20, "class", "buslocation-eta-text");
                builder.AddContent(21, Loc[display.TextKey].Value);
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// A route filter or a disabled map shows the full stop-by-stop detail. Otherwise a compact
    /// time display and a details button that drills into the single view are shown.
    /// </summary>
    private void RenderRunBody(RenderTreeBuilder builder, RunInfo run)
    {
        if (RouteId is not null || DistrictInformationService?.IsMapEnabled() == false)
        {
            builder.OpenComponent<StudentRouteDetail>(0);
            builder.AddComponentParameter(1, "Run", run);
            builder.AddComponentParameter(2, "DaysAhead", 0);
            builder.AddComponentParameter(3, "ShowActual", true);
            builder.CloseComponent();
            return;
        }

        builder.OpenComponent<RouteTimeDisplay>(4);
        builder.AddComponentParameter(5, "Run", run);
        builder.AddComponentParameter(6, "DaysAhead", 0);
        builder.AddComponentParameter(7, "ShowActual", true);
        builder.CloseComponent();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "text-center");
        builder.OpenComponent<RenriraButton>(10);
        builder.AddComponentParameter(11, "ButtonType", ButtonType.Outlined);
        // The callback captures this run's StudentId and RunId, so each card's button opens its
        // own single-run view.
        builder.AddComponentParameter(12, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowDetails(run.StudentId, run.RunId)));
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(content => content.AddContent(0, Loc["buslocShowDetails"].Value)));
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Dialog body: a title toolbar, a live-updates section listing the connection states and error
    /// causes, an optional cookie warning, and, when stop ETAs are visible, the ETA explanation.
    /// </summary>
    private void RenderEtaDescriptionBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RenriraToolbar>(0);
        builder.AddComponentParameter(1, "Slot", "body-header");
        builder.AddAttribute(2, "StartContent", (RenderFragment)(start =>
        {
            start.OpenElement(0, "h1");
            start.AddAttribute(1, "class", "tyl-typography--headline5 tyl-typography");
            start.AddContent(2, Loc["BusLocationInformationTitle"].Value);
            start.CloseElement();
        }));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "buslocation--etadescription-dialog");
        builder.AddAttribute(5, "class", "tyl-content-container__v1 tyl-typography");

        builder.OpenElement(6, "h3");
        builder.AddContent(7, Loc["LiveUpdatesHeader"].Value);
        builder.CloseElement();

        builder.OpenElement(8, "p");
        builder.AddContent(9, Loc["LiveUpdatesP1"].Value);
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddContent(11, Loc["LiveUpdatesP2"].Value);
        builder.OpenElement(12, "ul");
        // Localization keys for the connection states the banner can show, rendered as list items
        // in this order.
        foreach (var key in new[] { "BusLocationConnected", "BusLocationEtaOnlyConnected", "BusLocationConnecting", "BusLocationReconnecting", "BusLocationDisconnected", "BusLocationEtaNoMap" })
        {
            builder.OpenElement(13, "li");
            builder.AddContent(14, Loc[key].Value);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.AddContent(15, Loc["LiveUpdatesP3"].Value);
        builder.OpenElement(16, "ul");
        foreach (var key in new[] { "LiveUpdatesError1", "LiveUpdatesError2" })
        {
            builder.OpenElement(17, "li");
            builder.AddContent(18, Loc[key].Value);
            builder.CloseElement();
        }
        builder.CloseElement();

        // The warning is added only after the cookie check has reported that third-party cookies
        // are unsupported.
        if (!_thirdPartyCookiesEnabled)
        {
            builder.OpenComponent<RenriraInlineMessage>(19);
            builder.AddComponentParameter(20, "Class", "studentmap-avlupdate");
            builder.AddComponentParameter(21, "Theme", InlineMessageTheme.Danger);
            builder.AddComponentParameter(22, "Message", Loc["LiveUpdatesErrorThirdPartyCookiesRequired"].Value);
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<i slot=\"icon\" class=\"ixrolia-icons\">warning</i>")));
            builder.CloseComponent();
        }
        builder.CloseElement();

        // The ETA explanation is shown only when the district has stop ETAs turned on, matching
        // the status icons in run headers.
        if (DistrictInformationService?.DistrictConfiguration?.StopEtaVisible ?? false)
        {
            builder.AddMarkupContent(24, "<hr>");
            builder.OpenElement(25, "h3");
            builder.AddContent(26, Loc["ETAsWorkHeader"].Value);
            builder.CloseElement();

            builder.OpenElement(27, "p");
            builder.AddContent(28, Loc["ETAsWorkP1"].Value);
            builder.CloseElement();

            builder.OpenElement(29, "div");
            builder.AddContent(30, Loc["ETAsWorkP2"].Value);
            builder.OpenElement(31, "ul");
            foreach (var key in new[] { "ETAsWorkItem1", "ETAsWorkItem2", "ETAsWorkItem3", "ETAsWorkItem4" })
            {
                builder.OpenElement(32, "li");
                builder.AddContent(33, Loc[key].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// The footer's single button closes the open dialog.
    /// </summary>
    private void RenderEtaDescriptionFooter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RenriraButton>(0);
        builder.AddComponentParameter(1, "Identifier", "buslocation-etadescription-ok-btn");
        builder.AddComponentParameter(2, "Style", "float: right; padding: 10px;");
        builder.AddComponentParameter(3, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(args => RenriraDialog.CloseDialogAsync())));
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(0, Loc["Close"].Value)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Subscribes to district changes so the hub can be started or stopped when settings change,
    /// then starts the timer loop.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        DistrictInformationService.DistrictInformationChanged += DistrictInformationService_DistrictInformationChanged;
        // When the map is disabled no map will ever call ViewRenderedCallback, so the hub must be
        // started here instead.
        if (DistrictInformationService?.IsMapEnabled() is false)
        {
            await SetupLiveVehicleHubAsync();
        }

        // RunActiveRunTimer is async void, so this call returns immediately and the loop keeps
        // running until the timer is disposed.
        RunActiveRunTimer();
    }

    /// <summary>
    /// Runs every minute until the timer is disposed, at which point WaitForNextTickAsync returns
    /// false. Each tick re-establishes a missing or disconnected hub, then reacts to changes in
    /// whether any run is active.
    /// </summary>
    private async void RunActiveRunTimer()
    {
        while (await _activeRunCheck.WaitForNextTickAsync())
        {
            Logger.LogInformation("Checking Hub Status");
            // Retries the hub when live updates are wanted and the connection is missing or has
            // fully disconnected, including after a failed start left it null.
            if (DistrictInformationService.ShouldWeGetLiveAvlUpdates())
            {
                if (_hubConnection is null || _hubConnection.State == HubConnectionState.Disconnected)
                {
                    await SetupLiveVehicleHubAsync();
                }
            }

            Logger.LogInformation("Checking for active run changes");
            // The same IsActive test with the district's match buffer is used everywhere, so this
            // flag agrees with the hub handlers and RefreshData.
            var currentlyHasActiveRoutes = _runs?.Any(r => r.IsActive(TimeProvider, DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0)) ?? false;
            // Work is done only when the active state flips, so the banner is re-rendered and the
            // map updated once per transition.
            if (_hasActiveRoutes != currentlyHasActiveRoutes)
            {
                _hasActiveRoutes = currentlyHasActiveRoutes;
                await InvokeAsync(StateHasChanged);
                // Refresh vehicles on the map
                if (_studentMap is not null && DistrictInformationService.ShouldBusBeVisible())
                {
                    // Runs that just became active may have vehicles whose positions arrived
                    // earlier and were removed or never shown; the last recorded status is
                    // replayed onto the map without waiting for the next message.
                    var indexOf = _runs?.Where(r => r.IsActive(TimeProvider, DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0)).Select(r => r.ActiveVehicle).ToList();
                    if (indexOf is not null && indexOf.Any())
                    {
                        foreach (var vehicle in indexOf)
                        {
                            if (!string.IsNullOrEmpty(vehicle) && _lastRecordedBusStatus.TryGetValue(vehicle, out var busStatus))
                            {
                                // Missing coordinates, heading or log time become zero or default
                                // values, and a missing run name becomes "N/A"; LastUpdate is
                                // stamped with the current UTC time.
                                var busLocation = new BusLocationState
                                {
                                    Location = new CoordinateEntity
                                    {
                                        Longitude = (double)busStatus.Longitude.GetValueOrDefault(),
                                        Latitude = (double)busStatus.Latitude.GetValueOrDefault(),
                                    },
                                    Heading = busStatus.Heading.GetValueOrDefault(),
                                    VisibleRunName = busStatus.VisibleRunName ?? "N/A",
                                    VehicleId = vehicle,
                                    AvlTimeStamp = busStatus.LogTime.GetValueOrDefault(),
                                    LastUpdate = TimeProvider.GetUtcNow().DateTime
                                };
                                await _studentMap.AddOrUpdateBusAsync(busLocation);
                            }
                        }
                    }
                }
                // After an active-state change the server is asked to recheck subscriptions, so
                // the vehicles it sends match the now-active runs.
                if (_hubConnection is not null)
                {
                    Logger.LogInformation("Rechecking vehicle subscriptions");
                    try
                    {
                        if (_hubConnection.State == HubConnectionState.Connected)
                        {
                            // Only sent while connected. Disposal or a lost connection between the
                            // check and the send surfaces as the two exceptions caught below.
                            await _hubConnection.SendAsync("RecheckSubscriptions");
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        // We don't care if the hub connection is disposed (implies the hub connection was disposed while we are trying to re-subscribe)
                    }
                    catch (InvalidOperationException)
                    {
                        // We don't care if the hub connection is not connected (implies the hub connection was not connected while we are trying to re-subscribe)
                    }
                }
            }
            else if (_hasActiveRoutes && _hubConnection != null)
            {
                // While runs stay active, an active vehicle with no recorded status suggests the
                // subscription is missing, so a recheck is requested.
                var indexOf = _runs?.Where(r => r.IsActive(TimeProvider, DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0)).Select(r => r.ActiveVehicle).ToList();
                if (indexOf is not null && indexOf.Any())
                {
                    // Check for any active vehicles that have not sent an update yet
                    foreach (var vehicle in indexOf)
                    {
                        if (!string.IsNullOrEmpty(vehicle) && !_lastRecordedBusStatus.ContainsKey(vehicle))
                        {
                            Logger.LogInformation("Rechecking vehicle subscriptions");
                            try
                            {
                                if (_hubConnection.State == HubConnectionState.Connected)
                                {
                                    await _hubConnection.SendAsync("RecheckSubscriptions");
                                }
                                // Breaks after the first such vehicle, so at most one recheck
                                // request is sent per tick.
                                break;
                            }
                            catch (ObjectDisposedException)
                            {
                                // We don't care if the hub connection is disposed (implies the hub connection was disposed while we are trying to re-subscribe)
                                break;
                            }
                            catch (InvalidOperationException)
                            {
                                // We don't care if the hub connection is not connected (implies the hub connection was not connected while we are trying to re-subscribe)
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by the map once its view has rendered. The hub is started first, then data is loaded
    /// so it can be pushed into the now-ready map.
    /// </summary>
    private async void StudentMap_ViewRenderedCallback()
    {
        if (_viewRendered)
        {
            return;
        }

        await SetupLiveVehicleHubAsync();
        // Map features may have been turned off since rendering, in which case no data is loaded.
        if (DistrictInformationService?.IsMapFeaturesEnabled() is true)
        {
            await RefreshData(); 
        }
        _viewRendered = true;
    }

    /// <summary>
    /// Stops the hub when live updates were turned off and starts it when they were turned on
    /// without a connection, then re-renders for the new district settings.
    /// </summary>
    private async void DistrictInformationService_DistrictInformationChanged(object sender, EventArgs args)
    {
        if (_hubConnection is not null && !DistrictInformationService.ShouldWeGetLiveAvlUpdates())
        {
            await StopHubConnectionAsync();
        }
        else if (DistrictInformationService.ShouldWeGetLiveAvlUpdates() && _hubConnection is null)
        {
            await SetupLiveVehicleHubAsync();
        }
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Opens the ETA explanation dialog through the render dispatcher, since the callback may not
    /// be on it.
    /// </summary>
    private async void ETADescriptionCallback()
    {
        await InvokeAsync(async () =>
        {
            await RenriraDialog.OpenDialogAsync("buslocation-etadescription-dialog");
        });
    }

    /// <inheritdoc />
    protected override async Task OnParametersSetAsync()
    {
        // The loading flag stays set for the whole refresh, so placeholders show until RefreshData
        // finishes.
        _loading = true;
        if (DistrictInformationService.IsMapFeaturesEnabled())
        {
            await RefreshData();
        }
        _loading = false;
    }

    /// <summary>
    /// Flips the toggle, saves it with a 12-hour lifetime, and reloads so completed runs are hidden
    /// or shown.
    /// </summary>
    private async Task ShowCompletedToggleClick()
    {
        _showCompletedToggleOn = !_showCompletedToggleOn;
        await SimpleSettings.SaveItem(TOGGLE_CACHE_KEY, _showCompletedToggleOn, TimeSpan.FromHours(CACHE_EXP_HRS));
        await RefreshData();
    }

    /// <summary>
    /// Rebuilds every derived list from StudentService's students for the current route parameters
    /// and the local date, seeds ETA statuses, re-renders, then initializes or re-filters the map.
    /// </summary>
    internal async ValueTask RefreshData()
    {
        // Waits for any refresh already in progress; the lock is released in the finally block
        // even when a service call throws.
        await _refreshDataLock.WaitAsync();
        try
        {
            // Clears previous results first so runs from earlier parameters are not mixed in with
            // the new ones.
            _runs = null;
            _unfilteredRuns = null;
            _studentNames.Clear();
            MyRideStudent student = null;
            IList<MyRideStudent> students = await StudentService.GetMyStudentsAsync();

            // Four cases. Student and route gives that student's run with that RunId; student
            // gives all that student's runs; route gives every student's runs with that RunId;
            // neither gives every run. Each is limited to runs whose running days include today.
            if (StudentId is not null && RouteId is not null)
            {
                student = students.FirstOrDefault(s => s.StudentId == StudentId.Value);
                // An unknown StudentId leaves student and _runs null; _runs becomes an empty list
                // further down.
                _runs = student?.RunInfo?.Where(r => r.RunId == RouteId.Value && r.DateTimeExistsInRunningDays(TimeProvider.GetLocalNow().Date)).ToList();
            }
            else if (StudentId is not null)
            {
                student = students.FirstOrDefault(s => s.StudentId == StudentId.Value);
                _runs = student?.RunInfo?.Where(r => r.DateTimeExistsInRunningDays(TimeProvider.GetLocalNow().Date)).ToList();
            }
            else if (RouteId is not null)
            {
                // A route shared by several students yields one RunInfo per student, each rendered
                // as its own card.
                _runs = students.SelectMany(s => s.RunInfo.Where(r => r.RunId == RouteId.Value && r.DateTimeExistsInRunningDays(TimeProvider.GetLocalNow().Date))).ToList();
            }
            else
            {
                _runs = students.SelectMany(s => s.RunInfo.Where(r => r.DateTimeExistsInRunningDays(TimeProvider.GetLocalNow().Date))).ToList();
            }

            // Marks students with any run today. Only true is written here, so a flag already true
            // is left as it is.
            foreach (var s in students)
            {
                if (s.RunInfo.Any(r => r.DateTimeExistsInRunningDays(TimeProvider.GetLocalNow().DateTime.Date)))
                {
                    s.HasRunToday = true;
                }
            }

            if (student is not null)
            {
                Student = student;
            }
            // Full names are "FirstName LastName" with a single space.
            var studentNames = students.Select(s => new { s.StudentId, FullName = $"{s.FirstName} {s.LastName}", s.HasRunsAssigned, s.HasRunToday }).ToList();

            foreach (var s in studentNames)
            {
                _studentNames.TryAdd(s.StudentId, (s.FullName, s.HasRunToday, s.HasRunsAssigned));
            }

            // Every filter path may leave _runs null, so it is normalized to an empty list before
            // further use.
            _runs ??= [];
            // The snapshot is taken before completed runs are removed; the toggle and no-runs
            // logic rely on it.
            _unfilteredRuns = _runs.ToList();
            // (RouteId ?? StudentId) is null only when neither filter is set, so completed runs
            // are hidden only in the unfiltered view with the toggle off.
            if (!_showCompletedToggleOn && (RouteId ?? StudentId) is null)
            {
                _runs = _runs.Where(r => !r.IsCompleted(TimeProvider, DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0)).ToList();
            }

            // Cards appear in order of shifted start time, and the map filter lists below follow
            // the same order.
            _runs = _runs.OrderBy(r => r.RunStartTimeShifted).ToList();
            // Sets the active flag from fresh data so the next timer tick does not see a spurious
            // change.
            _hasActiveRoutes = _runs.Any(r => r.IsActive(TimeProvider, DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0));

            // Gives runs without a live status a baseline of NoStatus, Completed or NotActive
            // before any hub data arrives.
            await SetupInitialEtaAsync(_runs);

            // Renders the new lists before the slower map calls, so the cards appear without
            // waiting for the map.
            await InvokeAsync(StateHasChanged);
            if (_studentMap is not null)
            {
                // The map receives every student once; later refreshes only narrow what it
                // displays.
                if (!_mapInitialized)
                {
                    var studentsToLoad = students.ToList();
                    await _studentMap.InitializeDataAsync(studentsToLoad, null, true);
                    _mapInitialized = true;
                }

                // Limits the map to the visible runs' names and assigned vehicles, each listed
                // once.
                var studentRuns = _runs.Select(r => r.VisibleRunName).Distinct().ToList();
                var vehiclesAssigned = _runs.Select(r => r.ActiveVehicle).Distinct().ToList();
                var studentIds = students.Select(s => s.StudentId).ToList();

                // The student filter keeps only that id. The route filter keeps students with any
                // run on that route, regardless of date.
                if (StudentId is not null)
                {
                    studentIds = studentIds.Where(s => s == StudentId.Value).ToList();
                }
                else if (RouteId is not null)
                {
                    studentIds = students.Where(s => s.RunInfo.Any(r => r.RunId == RouteId.Value)).Select(s => s.StudentId).ToList();
                }
                await _studentMap.FilterDataAsync(studentRuns, vehiclesAssigned, studentIds);
            }
            // Renders again after the map calls, since these awaits may have let state change.
            await InvokeAsync(StateHasChanged);
        }
        finally
        {
            _refreshDataLock.Release();
        }
    }

    /// <summary>
    /// Goes back to the unfiltered route without a forced reload; the parameter change triggers a
    /// new refresh.
    /// </summary>
    private void ResetFilter(EventArgs args)
    {
        NavigationManager.NavigateTo($"/buslocation", false, false);
    }

    /// <summary>
    /// Opens the single student-and-run view for the card that was clicked.
    /// </summary>
    private void ShowDetails(int? studentId, int? runId)
    {
        NavigationManager.NavigateTo($"/buslocation/single/{studentId}/{runId}", false, false);
    }

    /// <summary>
    /// Marks the link with FromBusLocation=true for the student info page.
    /// </summary>
    private void ViewStudentSchedule(int studentId)
    {
        NavigationManager.NavigateTo($"/studentinfo/{studentId}?FromBusLocation=true", false, false);
    }

    /// <summary>
    /// Used only when both filters are set and _runs is non-empty. It fills the localized format
    /// with the first run's name and the student's full name, or returns an empty string if the
    /// student is unknown.
    /// </summary>
    private string GetFilteredByRunStudent()
    {
        if (!_studentNames.TryGetValue(StudentId.GetValueOrDefault(), out var studentName))
        {
            return string.Empty;
        }
        return string.Format(Loc["buslocFilteredRunStudent"], _runs?.First().RunName, studentName.FullName);
    }

    /// <summary>
    /// Used only when _runs is non-empty; every run under a route filter shares that RunId, so the
    /// first one's name stands for all.
    /// </summary>
    private string GetFilteredByRun()
    {
        return string.Format(Loc["buslocFilteredRun"], _runs?.First().RunName);
    }

    /// <summary>
    /// Returns an empty string when the filtered student is not one of the user's students.
    /// </summary>
    private string GetFilteredByStudent()
    {
        if (!_studentNames.TryGetValue(StudentId.GetValueOrDefault(), out var studentName))
        {
            return string.Empty;
        }
        return string.Format(Loc["buslocFilteredStudent"], studentName.FullName);
    }

    /// <summary>
    /// Stores the result from the cookie-check component; it affects the dialog warning and the
    /// banner on the next render.
    /// </summary>
    internal void ThirdPartyCookieStatusUpdated(bool areThirdPartyCookiesSupported)
    {
        _thirdPartyCookiesEnabled = areThirdPartyCookiesSupported;
    }

    /// <summary>
    /// Builds and starts the hub connection if live updates are wanted and there is no usable
    /// connection. It returns early with a warning when no token or tenant is available, and leaves
    /// _hubConnection null on a failed start so the timer retries.
    /// </summary>
    private async ValueTask SetupLiveVehicleHubAsync()
    {
        // Quick check before taking the lock, so ticks and callbacks that find a live or
        // reconnecting connection return without waiting.
        if (!DistrictInformationService.ShouldWeGetLiveAvlUpdates() || (_hubConnection is not null && _hubConnection.State != HubConnectionState.Disconnected))
        {
            return;
        }

        await _hubConnectionLock.WaitAsync();
        try
        {
            // Rechecked inside the lock: another caller may have connected while this one waited.
            // Only a connection that has a ConnectionId counts here.
            if (_hubConnection is not null && !string.IsNullOrEmpty(_hubConnection.ConnectionId))
            {
                return;
            }

            var endpoint = Configuration.GetValue<string>("Endpoint");
            // A missing or empty Endpoint setting throws instead of building a connection to an
            // invalid URL.
            ArgumentException.ThrowIfNullOrEmpty(endpoint, nameof(endpoint));

            if (!(await TokenProvider.RequestAccessToken()).TryGetToken(out var token))
            {
                Logger.LogWarning("Unable to get access token while setting up live vehicle hub");
                return;
            }

            // The tenant is read from the access token; without it the hub cannot be addressed, so
            // setup stops.
            var currentTenant = await token.GetCurrentGroup();
            if (string.IsNullOrEmpty(currentTenant))
            {
                Logger.LogWarning("Unable to get the current tenant while setting up live vehicle hub");
                return;
            }

            // A configured proxy location replaces the endpoint, with a trailing slash trimmed so
            // the hub path joins cleanly.
            if (!string.IsNullOrEmpty(DistrictInformationService.ProxyLocation))
            {
                endpoint = DistrictInformationService.ProxyLocation.TrimEnd('/');
            }

            // The tenant is sent both in the query string and as a header. The token callback
            // requests a fresh token for each connect and reconnect and falls back to an empty
            // string. Automatic reconnect uses SignalR's default retry schedule before the
            // connection closes.
            _hubConnection = new HubConnectionBuilder()
            .WithUrl($"{endpoint}/livevehiclehub?x-tenant-id={currentTenant}", options =>
            {
                options.HttpMessageHandlerFactory = (handler) => new SignalRHandler(handler);
                options.Headers = new Dictionary<string, string> { { "x-tenant-id", currentTenant } };
                options.AccessTokenProvider = async () => (await TokenProvider.RequestAccessToken()).TryGetToken(out var token2) ? token2.Value : string.Empty;
            })
            .WithAutomaticReconnect()
            .Build();

            // Position handler: records the latest status per vehicle, shows or removes the bus on
            // the map depending on whether a run using that vehicle is active, and may compute
            // ETAs locally.
            _hubConnection.On<BusStatus>("NewLocation", async busStatus =>
            {
                Logger.LogTrace($"Bus Location Received for {busStatus.AssetUniqueId} - {busStatus.Latitude}, {busStatus.Longitude}"); // Excessive logging
                _lastHubUpdate = DateTime.UtcNow;
                // A status that Equals reports as identical to the stored one is dropped entirely,
                // with no map update and no ETA calculation; a changed status replaces the stored
                // one.
                if (!string.IsNullOrEmpty(busStatus.AssetUniqueId) && _lastRecordedBusStatus.TryGetValue(busStatus.AssetUniqueId, out var existingBusStatus))
                {
                    // Don't process a status if it is the same as the existing one
                    if (busStatus.Equals(existingBusStatus))
                        return;

                    _lastRecordedBusStatus[busStatus.AssetUniqueId] = busStatus;
                }
                else if (!string.IsNullOrEmpty(busStatus.AssetUniqueId))
                {
                    // Statuses with an empty asset id are never stored but still go through the
                    // map and ETA steps below.
                    _lastRecordedBusStatus.TryAdd(busStatus.AssetUniqueId, busStatus);
                }

                // Matches on ActiveVehicle and requires the run to be active now, so buses for
                // finished or future runs are removed from the map.
                var activeBusRun = _runs?.FirstOrDefault(r =>
                        r.ActiveVehicle == busStatus.AssetUniqueId
                        && r.IsActive(TimeProvider, DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0));

                if (_studentMap is not null
                    && DistrictInformationService.ShouldBusBeVisible())
                {
                    // If there's an active run (based on time) show the bus on the map, otherwise remove it
                    if (activeBusRun is not null)
                    {
                        // Copies the run's visible name onto the status before it is turned into
                        // the map's bus state.
                        busStatus.VisibleRunName = activeBusRun.VisibleRunName;
                        await _studentMap.AddOrUpdateBusAsync(new BusLocationState(busStatus));
                    }
                    else
                    {
                        await _studentMap.RemoveBusAsync(new BusLocationState(busStatus));
                    }
                }

                // ETAs are calculated locally only when stop ETAs are shown and ETA notifications
                // are not enabled for the district.
                if ((DistrictInformationService.DistrictConfiguration?.StopEtaVisible ?? false)
                    && !DistrictInformationService.AreEtaNotificationsEnabled())
                {
                    await CalculateEtaForBusAsync(busStatus);
                }
            });

            // Server-supplied ETAs are handed straight to ProcessNewEtaAsync, with the arrival
            // time noted for the banner.
            _hubConnection.On<StopEta>("NewETA", async eta =>
            {
                Logger.LogTrace($"ETA Received for {eta.VehicleUniqueId} - {eta.StopName} at {eta.Eta}"); // Excessive logging
                _lastHubUpdate = DateTime.UtcNow;
                await ProcessNewEtaAsync(eta);
            });

            // The server's error text is stored for the banner, and the page is re-rendered to
            // show it.
            _hubConnection.On<string>("Error", exception =>
            {
                Logger.LogWarning("Error from LiveVehicleHub - " + exception);
                _hubConnectionError = exception;
                InvokeAsync(StateHasChanged);
            });

            // Lifecycle handlers are attached only after a successful start, so a failed attempt
            // leaves nothing subscribed on the discarded connection.
            try
            {
                await _hubConnection.StartAsync();
                _hubConnection.Closed += HubConnection_Closed;
                _hubConnection.Reconnected += HubConnection_Reconnected;
                _hubConnection.Reconnecting += HubConnection_Reconnecting;
                Logger.LogInformation("Connection to LiveVehicleHub established");
            }
            catch (AggregateException ex) when (ex.Message == "Unable to connect to the server with any of the available transports.")
            {
                // Mark this as a warning because we might not have connectivity to the live feed
                Logger.LogWarning("Unable to connect to the server with any of the available transports... Will retry later");
                // Clearing the connection makes the next timer tick try again from scratch.
                _hubConnection = null;
                _hubConnectionError = Loc["BusLocationDisconnected"];
            }
            catch (WebException ex)
            {
                // Network-level failures are logged as warnings, and the user sees the localized
                // disconnected text.
                Logger.LogWarning(ex, "Unable to connect");
                _hubConnection = null;
                _hubConnectionError = Loc["BusLocationDisconnected"];
            }
            catch (HttpRequestException ex)
            {
                Logger.LogWarning(ex, "Unable to connect");
                _hubConnection = null;
                _hubConnectionError = Loc["BusLocationDisconnected"];
            }
            catch (Exception ex)
            {
                // Any other startup failure is reported to Sentry at warning level and handled
                // like the connection failures above.
                SentrySdk.CaptureException(ex, scope => scope.Level = SentryLevel.Warning);
                _hubConnection = null;
                _hubConnectionError = Loc["BusLocationDisconnected"];
            }
        }
        finally
        {
            // Released in finally so an exception while building the connection cannot leave the
            // lock held.
            _hubConnectionLock.Release();
        }
    }

    /// <summary>
    /// Fired when the connection ends, including after automatic reconnect gives up. Re-rendering
    /// updates the banner, and the state is now Disconnected, so the next timer tick rebuilds the
    /// connection.
    /// </summary>
    private async Task HubConnection_Closed(Exception ex)
    {
        Logger.LogWarning(ex, "Connection to LiveVehicleHub closed");
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Re-renders so the banner leaves the reconnecting state.
    /// </summary>
    private Task HubConnection_Reconnected(string val)
    {
        return InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Re-renders so the banner shows the reconnecting state.
    /// </summary>
    private Task HubConnection_Reconnecting(Exception ex)
    {
        return InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Resets runs that lack a live ETA. Active runs become NoStatus, completed ones Completed, and
    /// all others NotActive. Runs already holding a live status such as Late or OnTime are left
    /// unchanged.
    /// </summary>
    private async ValueTask SetupInitialEtaAsync(IList<RunInfo> runs)
    {
        var runMatchBuffer = DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0;
        foreach (var run in runs)
        {
            if (run.VehicleStatus is EtaStatus.NoStatus or EtaStatus.NotActive or EtaStatus.Completed)
            {
                if (run.IsActive(TimeProvider, runMatchBuffer))
                {
                    await StudentService.UpdateEtaAsync(run, EtaStatus.NoStatus);
                }
                else if (run.IsCompleted(TimeProvider, runMatchBuffer))
                {
                    await StudentService.UpdateEtaAsync(run, EtaStatus.Completed);
                }
                else
                {
                    await StudentService.UpdateEtaAsync(run, EtaStatus.NotActive);
                }
            }
        }
    }

    /// <summary>
    /// Turns a server ETA into a status from the minute difference between the ETA and the planned
    /// time of day. Examples: 7:32 against 7:30 gives +2, Late; 7:31 gives +1, OnTime; 7:28 gives
    /// -2, Early; ±1.5 itself counts as OnTime.
    /// </summary>
    internal async ValueTask ProcessNewEtaAsync(StopEta eta)
    {
        var etaMinutes = (eta.Eta.TimeOfDay - eta.PlannedTime.TimeOfDay).TotalMinutes;
        var etaStatus = etaMinutes switch
        {
            < -1.5 => EtaStatus.Early,
            > 1.5 => EtaStatus.Late,
            _ => EtaStatus.OnTime
        };

        Logger.LogTrace($"ETA is {etaMinutes} minutes {etaStatus}"); // Excessive logging

        var isALocation = false;
        // Every shown run with this RunId is updated, which means one per student on a shared
        // route.
        var runs = _runs?.Where(r => r.RunId == eta.RunId)?.ToList();
        if (runs is not null && runs.Any())
        {
            foreach (var run in runs)
            {
                // Completed or inactive runs get those statuses instead of the incoming ETA.
                if (run.IsCompleted(TimeProvider, DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0))
                {
                    await StudentService.UpdateEtaAsync(run, EtaStatus.Completed);
                }
                else if (!run.IsActive(TimeProvider, DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0))
                {
                    await StudentService.UpdateEtaAsync(run, EtaStatus.NotActive);
                }
                else
                {
                    // Flags whether the ETA is for the run's first or last stop and whether that
                    // stop has a LocationId; a location stop later blocks the review prompt.
                    var isStartStopALocation = run.FirstStop?.StopId == eta.StopId;
                    if (isStartStopALocation && run.FirstStop.LocationId is not null)
                    {
                        isALocation = true;
                    }
                    var isEndStopALocation = run.LastStop?.StopId == eta.StopId;
                    if (isEndStopALocation && run.LastStop.LocationId is not null)
                    {
                        isALocation = true;
                    }
                    
                    // An ETA for the last stop while the bus is not at it is treated as
                    // VehiclePastStop. The minutes are truncated toward zero by the int cast, so
                    // 2.7 is passed as 2.
                    await StudentService.UpdateEtaAsync(
                        run,
                        eta.ArrivalStatus != ArrivalStatus.AtStop && eta.StopId == (run.LastStop?.StopId).GetValueOrDefault()
                            ? EtaStatus.VehiclePastStop
                            : etaStatus,
                        isStartStopALocation,
                        isEndStopALocation,
                        (int)etaMinutes);
                }
            }

            // If the bus is on time, close to its ETA and not at a location, maybe ask for an app review
            // Only perform when not running in the browser
            if (!OperatingSystem.IsBrowser() && etaStatus == EtaStatus.OnTime)
            {
                // Only when the ETA is within five minutes of now, on either side.
                if (Math.Abs((TimeProvider.GetUtcNow() - eta.Eta).TotalMinutes) < 5)
                {
                    // CACHE_EXP_HRS is used here as an hour of the day, so the prompt can only
                    // appear after 12:00 local time, away from location stops, and when the server
                    // allows it.
                    if (TimeProvider.GetLocalNow().TimeOfDay > new TimeSpan(CACHE_EXP_HRS, 0, 0)
                        && !isALocation
                        && eta.CanPromptForReview)
                    {
                        // The rating call runs through the render dispatcher.
                        await InvokeAsync(async () =>
                        {
                            await DeviceSettings.PerformAppRatingAsync().ConfigureAwait(false);
                        });
                    }
                }
            }

            // Re-renders only when some shown run matched the ETA's RunId.
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Local ETA for every shown run whose RolloutBusNumber equals the bus's asset id. Each run is
    /// classified in order: completed, inactive, no bus position, no stop coordinates, near a stop
    /// (status kept), off route, missing direction time or distance, no next stop, or no remaining
    /// share. Otherwise an ETA is computed against the next stop's planned time.
    /// </summary>
    internal async ValueTask CalculateEtaForBusAsync(BusStatus busStatus)
    {
        using (Logger.BeginScope("CalculatingEta"))
        {
            Logger.LogInformation("Calculating ETA for bus {AssetUniqueId}", busStatus.AssetUniqueId);

            // Runs are matched on RolloutBusNumber here, whereas the map handler matches on
            // ActiveVehicle.
            var runsWithBus = _runs?.Where(b => b.RolloutBusNumber == busStatus.AssetUniqueId).ToList();
            if (runsWithBus is null || !runsWithBus.Any())
            {
                Logger.LogWarning("No runs found for bus {AssetUniqueId}", busStatus.AssetUniqueId);
                return;
            }

            var runMatchBuffer = DistrictInformationService.DistrictConfiguration?.StopRouteMatchBuffer ?? 0;

            // The "eta_debug" setting only enables drawing snap points on the map; it does not
            // change the calculation.
            var showDebugItems = await SimpleSettings.ContainsKey("eta_debug");
            foreach (var run in runsWithBus)
            {
                using (Logger.BeginScope("CalculatingEtaForRun." + run.RunName))
                {
                    Logger.LogInformation("Calculating ETA for run {RunName}", run.RunName);

                    if (run.IsCompleted(TimeProvider, runMatchBuffer))
                    {
                        Logger.LogInformation("Run {RunName} is completed, setting status to Completed", run.RunName);
                        await StudentService.UpdateEtaAsync(run, EtaStatus.Completed);
                        continue;
                    }
                    else if (!run.IsActive(TimeProvider, runMatchBuffer))
                    {
                        Logger.LogInformation("Run {RunName} is not active, setting status to NotActive", run.RunName);
                        await StudentService.UpdateEtaAsync(run, EtaStatus.NotActive);
                        continue;
                    }

                    // Without coordinates the status depends on the district's VehicleNotRunning
                    // setting: NoVehicleLocation when it is on, otherwise NoStatus.
                    if (!busStatus.Latitude.HasValue || !busStatus.Longitude.HasValue)
                    {
                        if (DistrictInformationService.DistrictConfiguration?.VehicleNotRunning ?? false)
                        {
                            Logger.LogInformation("Bus {AssetUniqueId} has no location, setting status to NoVehicleLocation", busStatus.AssetUniqueId);
                            await StudentService.UpdateEtaAsync(run, EtaStatus.NoVehicleLocation);
                            continue;
                        }
                        else
                        {
                            Logger.LogInformation("Bus {AssetUniqueId} has no location, setting status to NoStatus", busStatus.AssetUniqueId);
                            await StudentService.UpdateEtaAsync(run, EtaStatus.NoStatus);
                            continue;
                        }
                    }

                    // Only checks that some stop has coordinates; the stop found here is otherwise
                    // used just in a log message.
                    var stopWithLatLong = run.StopsInfo.FirstOrDefault(s => s is not null && s.StopLat.HasValue && s.StopLong.HasValue);
                    if (stopWithLatLong is null)
                    {
                        Logger.LogInformation("Run {RunName} has no stops with lat/long, setting status to NoStopLocation", run.RunName);
                        await StudentService.UpdateEtaAsync(run, EtaStatus.NoStopLocation);
                        continue;
                    }

                    // Near a stop the run's current status is left as it is and no new ETA is
                    // written.
                    if (run.IsNearAStop((double)busStatus.Longitude.Value, (double)busStatus.Latitude.Value))
                    {
                        Logger.LogInformation("Run {RunName} is near a stop, no need to calculate ETA", run.RunName);
                        continue;
                    }

                    // If the run has multiple directions, we need figure out the bus location and direction to determine which direction is closest
                    var snappedPoint = run.GetClosestDirection(busStatus);
                    // No matching direction means the bus is off the run's path. The
                    // VehicleOnAlternateRoute setting chooses between VehicleOffRun and NoStatus.
                    if (snappedPoint.Detail is null)
                    {
                        if (DistrictInformationService.DistrictConfiguration?.VehicleOnAlternateRoute ?? false)
                        {
                            Logger.LogInformation("Run {RunName} is not on the route, setting status to VehicleOffRun", run.RunName);
                            await StudentService.UpdateEtaAsync(run, EtaStatus.VehicleOffRun);
                            continue;
                        }
                        else
                        {
                            Logger.LogInformation("Run {RunName} is not on the route, setting status to NoStatus", run.RunName);
                            await StudentService.UpdateEtaAsync(run, EtaStatus.NoStatus);
                            continue;
                        }
                    }

                    Logger.LogInformation("Run {RunName} is on the route, closest direction is {DirectionId}", run.RunName, snappedPoint.Detail.DirectionId);

                    // If the direction has no total time, we can't calculate an ETA
                    if (!snappedPoint.Detail.Time.HasValue)
                    {
                        Logger.LogInformation("Run {RunName} has no time, setting status to NoStatus", run.RunName);
                        await StudentService.UpdateEtaAsync(run, EtaStatus.NoStatus);
                        continue;
                    }
                    // If the direction has no distance, we can't calculate an ETA
                    if (!snappedPoint.Detail.Distance.HasValue)
                    {
                        Logger.LogInformation("Run {RunName} has no distance, setting status to NoStatus", run.RunName);
                        await StudentService.UpdateEtaAsync(run, EtaStatus.NoStatus);
                        continue;
                    }

                    // No next stop for the student after this direction means the bus has passed
                    // it.
                    var nextStop = run.GetNextStopForStudentAfterDirection(snappedPoint.Detail);
                    if (nextStop is null)
                    {
                        Logger.LogInformation("Run {RunName} has no next stop, setting status to VehiclePastStop", run.RunName);
                        await StudentService.UpdateEtaAsync(run, EtaStatus.VehiclePastStop);
                        continue;
                    }

                    // Share of the snapped direction still to travel; without it no time can be
                    // derived.
                    var percentageLeft = snappedPoint.Detail.GetPercentageOfDirectionLeft(busStatus, snappedPoint.DirectionIndex);
                    if (!percentageLeft.HasValue)
                    {
                        Logger.LogWarning("Run {RunName} has no percentage left, setting status to NoStatus", run.RunName);
                        await StudentService.UpdateEtaAsync(run, EtaStatus.NoStatus);
                        continue;
                    }

                    // Remaining time in the direction is its total time scaled by the share left;
                    // for example a Time of 10 with 0.4 left gives 4, which GetMinutesToNextStop
                    // then turns into minutes to the next stop.
                    var timeLeftInDirection = (double)snappedPoint.Detail.Time.Value * percentageLeft.Value;
                    var minutesToNextStop = run.GetMinutesToNextStop(snappedPoint.Detail, timeLeftInDirection);

                    if (!nextStop.PlannedStopTime.HasValue)
                    {
                        Logger.LogWarning("Run {RunName} has no stop time for {StopId}, so we are unable to calculate", run.RunName, nextStop?.StopId);
                        await StudentService.UpdateEtaAsync(run, EtaStatus.NoStatus);
                        continue;
                    }

                    Logger.LogInformation("Calculating ETA for run {RunName} and stop {StopName}", run.RunName, stopWithLatLong.VisibleStopName);

                    // Predicted arrival as a local time of day, now plus the minutes to the next
                    // stop.
                    var calculatedArrival = TimeProvider.GetLocalNow().AddMinutes(minutesToNextStop).TimeOfDay;
                    // Planned minus predicted, then negated, so positive means late. Example:
                    // planned 7:30 and predicted 7:33 gives -3, flipped to 3, which is Late.
                    var calculatedEta = (nextStop.PlannedStopTime.Value.TimeOfDay - calculatedArrival).TotalMinutes;
                    calculatedEta *= -1; // This means we are early if positive and late if negative, so we need to flip it

                    Logger.LogInformation("Run {RunName} has a stop time of {NextStopTime} ({NextStopName}) and a calculated arrival of {CalculatedStopArrival}",
                        run.RunName, nextStop.PlannedStopTime.Value.TimeOfDay, nextStop.VisibleStopName, calculatedArrival);

                    // This is a debug method to draw where the bus is 'snapping' to the path. Normally we see this as a straight line (which is where we go on the path of the route)
                    if (showDebugItems && !snappedPoint.Point.IsEmpty && _studentMap is not null)
                    {
                        // Debug marker at the snapped point; the point's Y is passed first and X
                        // second, tagged with the asset id and "-SNAP".
                        await _studentMap.AddPointToMapAsync(snappedPoint.Point.Y, snappedPoint.Point.X, busStatus.AssetUniqueId + "-SNAP", $"DirectionName: {snappedPoint.Detail.Directions}, DirectionId: {snappedPoint.Detail.DirectionId}, NextStop: {nextStop.VisibleStopName}, PercentageLeft: {percentageLeft}");
                    }

                    // Rounded half away from zero, so 1.5 becomes 2 (Late) and -1.4 becomes -1
                    // (OnTime); values from -1 to 1 count as on time.
                    var etaInMinutes = (int)Math.Round(calculatedEta, 0, MidpointRounding.AwayFromZero);
                    // One minute early or late is considered on time to account for rounding errors
                    var etaStatus = EtaStatus.OnTime;
                    if (etaInMinutes > 1)
                    {
                        Logger.LogInformation("Run {RunName} has a late ETA of {EtaInMinutes} minutes", run.RunName, etaInMinutes);
                        etaStatus = EtaStatus.Late;
                    }
                    else if (etaInMinutes < -1)
                    {
                        Logger.LogInformation("Run {RunName} has an early ETA of {EtaInMinutes} minutes", run.RunName, etaInMinutes);
                        etaStatus = EtaStatus.Early;
                    }
                    else
                    {
                        Logger.LogInformation("Run {RunName} is on time", run.RunName, etaInMinutes);
                        etaStatus = EtaStatus.OnTime;
                    }

                    // The start-stop flag is true only when the next stop is the first stop; the
                    // end-stop argument is always passed as true here.
                    var isStartStopALocation = run.FirstStop is not null && run.FirstStop.StopId == nextStop.StopId;
                    await StudentService.UpdateEtaAsync(run, etaStatus, isStartStopALocation, true, etaInMinutes);
                }
            }
        }

        // One re-render after all runs are processed; it is skipped when no run matched the bus,
        // because of the early return.
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Tears down the hub under the lock. Handlers are removed before disposal so Closed does not
    /// fire for a deliberate stop. Buses are cleared from the map and recorded statuses dropped, so
    /// a later connection starts fresh.
    /// </summary>
    public async ValueTask StopHubConnectionAsync()
    {
        await _hubConnectionLock.WaitAsync();
        try
        {
            if (_hubConnection is not null)
            {
                Logger.LogInformation("Stopping Live Vehicle Updates");
                _hubConnection.Closed -= HubConnection_Closed;
                _hubConnection.Reconnected -= HubConnection_Reconnected;
                _hubConnection.Reconnecting -= HubConnection_Reconnecting;
                await _hubConnection.DisposeAsync();
                _hubConnection = null;
                if (_studentMap is not null)
                {
                    await _studentMap.RemoveAllBusesAsync();
                }

                _lastRecordedBusStatus.Clear();

                await InvokeAsync(StateHasChanged);
            }
        }
        finally
        {
            _hubConnectionLock.Release();
        }
    }

    /// <summary>
    /// Unhooks the district event first so no new hub is started, then disposes the timer, which
    /// ends RunActiveRunTimer, and finally stops the hub.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        Logger.LogInformation("Closing BusLocation Page");
        DistrictInformationService.DistrictInformationChanged -= DistrictInformationService_DistrictInformationChanged;
        _activeRunCheck.Dispose();
        await StopHubConnectionAsync();
        Logger.LogInformation("Bus Location Page Closed");
    }
}
