/*
 * Renders the details of one bus run. It can show a time display, then label/value rows for route
 * package, description, schedule, pickup stop, drop-off stop, driver and vehicle. Each row appears
 * only when its source property is non-null. For the current day (DaysAhead 0), a rollout driver
 * or bus that differs from the scheduled one is shown as a previous → new pair instead of a single
 * row. A null Run renders nothing. Labels come from the injected localizer, which must be
 * available whenever Run is set.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class StudentRouteDetail: ComponentBase
{
    #region Parameters
    /// <summary>
    /// A null Run makes BuildRenderTree return at once, so nothing renders until a run is supplied.
    /// </summary>
    [Parameter, EditorRequired]
    public RunInfo? Run { get; set; }

    /// <summary>
    /// Zero means today's run, and only then are rollout driver and vehicle changes compared. The
    /// value is also forwarded to RouteTimeDisplay.
    /// </summary>
    [Parameter, EditorRequired]
    public int DaysAhead { get; set; } = 0;

    /// <summary>
    /// This component only passes the value through to RouteTimeDisplay and does not read it
    /// otherwise.
    /// </summary>
    [Parameter, EditorRequired]
    public bool ShowActual { get; set; } = false;
    #endregion Parameters

    #region properties (read-write)
    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;
    #endregion properties (read-write)

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Run == null)
        {
            return;
        }

        // Times are shown only when the run allows it and both the first and last stops carry a
        // StopTime. A run with a pickup time but no drop-off time gets no time display at all.
        if (Run.ShowStopTimes && Run.FirstStop != null && Run.FirstStop.StopTime.HasValue
            && Run.LastStop != null && Run.LastStop.StopTime.HasValue)
        {
            // Sequence numbers run 0–62 across every call site, and each is fixed to its place in
            // the code. This lets the renderer match rows between renders as conditions change. A
            // new call needs its own unused number rather than a renumbering of the others.
            builder.OpenComponent<RouteTimeDisplay>(0);
            builder.AddComponentParameter(1, "Run", Run);
            builder.AddComponentParameter(2, "DaysAhead", DaysAhead);
            builder.AddComponentParameter(3, "ShowActual", ShowActual);
            builder.CloseComponent();
        }

        // The null test decides whether the row appears. An empty string still renders the row,
        // with Empty set to true and the literal "n/a" as its value. The same pattern repeats for
        // description, schedule and both stop names.
        if (Run.RoutePackage != null)
        {
            builder.OpenComponent<RenriraLabelValue>(4);
            builder.AddComponentParameter(5, "Class", "routedetail-routepackage-lbl tyl-typography");
            builder.AddComponentParameter(6, "Empty", string.IsNullOrEmpty(Run.RoutePackage));
            builder.AddComponentParameter(7, "Label", Loc["StudentDetailsRoutePackage"].Value);
            builder.AddComponentParameter(8, "Value", string.IsNullOrEmpty(Run.RoutePackage) ? "n/a" : Run.RoutePackage);
            builder.CloseComponent();
        }

        if (Run.RunDescription != null)
        {
            builder.OpenComponent<RenriraLabelValue>(9);
            builder.AddComponentParameter(10, "Class", "routedetail-description-lbl tyl-typography");
            builder.AddComponentParameter(11, "Empty", string.IsNullOrEmpty(Run.RunDescription));
            builder.AddComponentParameter(12, "Label", Loc["routedetailDescription"].Value);
            builder.AddComponentParameter(13, "Value", string.IsNullOrEmpty(Run.RunDescription) ? "n/a" : Run.RunDescription);
            builder.CloseComponent();
        }

        if (Run.Days != null)
        {
            builder.OpenComponent<RenriraLabelValue>(14);
            builder.AddComponentParameter(15, "Class", "routedetail-days-lbl tyl-typography");
            builder.AddComponentParameter(16, "Empty", string.IsNullOrEmpty(Run.Days));
            builder.AddComponentParameter(17, "Label", Loc["routedetailSchedule"].Value);
            builder.AddComponentParameter(18, "Value", string.IsNullOrEmpty(Run.Days) ? "n/a" : Run.Days);
            builder.CloseComponent();
        }

        // Pickup and drop-off rows read the stop's VisibleStopName and fall back to the literal
        // "n/a" like the rows above. The driver and vehicle rows below instead use the localized
        // "na" string and pass no Empty flag.
        if (Run.FirstStop != null)
        {
            builder.OpenComponent<RenriraLabelValue>(19);
            builder.AddComponentParameter(20, "Class", "routedetail-pickup-lbl tyl-typography");
            builder.AddComponentParameter(21, "Empty", string.IsNullOrEmpty(Run.FirstStop.VisibleStopName));
            builder.AddComponentParameter(22, "Label", Loc["routedetailPickup"].Value);
            builder.AddComponentParameter(23, "Value", string.IsNullOrEmpty(Run.FirstStop.VisibleStopName) ? "n/a" : Run.FirstStop.VisibleStopName);
            builder.CloseComponent();
        }

        if (Run.LastStop != null)
        {
            builder.OpenComponent<RenriraLabelValue>(24);
            builder.AddComponentParameter(25, "Class", "routedetail-dropoff-lbl tyl-typography");
            builder.AddComponentParameter(26, "Empty", string.IsNullOrEmpty(Run.LastStop.VisibleStopName));
            builder.AddComponentParameter(27, "Label", Loc["routedetailDropoff"].Value);
            builder.AddComponentParameter(28, "Value", string.IsNullOrEmpty(Run.LastStop.VisibleStopName) ? "n/a" : Run.LastStop.VisibleStopName);
            builder.CloseComponent();
        }

        if (Run.DriverName != null)
        {
            // The before-and-after pair appears only for today's run, when a rollout driver is set
            // and differs from DriverName ignoring case. For example, DaysAhead 0 with DriverName
            // "Lee" and RolloutDriverName "Park" shows "Lee → Park". A RolloutDriverName of "LEE",
            // or DaysAhead 1, gives the single driver row instead.
            if (DaysAhead == 0 && !string.IsNullOrEmpty(Run.RolloutDriverName)
                && !Run.DriverName.Equals(Run.RolloutDriverName, StringComparison.InvariantCultureIgnoreCase))
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "routedetail-rollout-grid");
                builder.AddAttribute(31, "b-jvu82nzmwd");

                builder.OpenComponent<RenriraLabelValue>(32);
                builder.AddComponentParameter(33, "Class", "routedetail-driver-lbl routedetail-rollout-previous tyl-typography");
                builder.AddComponentParameter(34, "Label", Loc["routedetailDriver"].Value);
                builder.AddComponentParameter(35, "Value", string.IsNullOrEmpty(Run.DriverName) ? Loc["na"].Value : Run.DriverName);
                builder.CloseComponent();

                builder.AddMarkupContent(36, "\n                ");
                // The arrow between the old and new values is added as raw markup, so its class
                // names and attribute must be written inside the string itself.
                builder.AddMarkupContent(37, "<i class=\"ixrolia-icons routedetail-rollout-arrow tyl-typography\" b-jvu82nzmwd>arrow_right_alt</i>\n                ");

                builder.OpenComponent<RenriraLabelValue>(38);
                builder.AddComponentParameter(39, "Class", "routedetail-new-driver-lbl routedetail-rollout-new tyl-typography");
                builder.AddComponentParameter(40, "Label", Loc["routeDetailNewDriver"].Value);
                builder.AddComponentParameter(41, "Value", string.IsNullOrEmpty(Run.RolloutDriverName) ? Loc["na"].Value : Run.RolloutDriverName);
                builder.CloseComponent();

                builder.CloseElement();
            }
            else
            {
                // A single driver row, used for future days or when no differing rollout driver
                // exists. An empty DriverName shows the localized n/a text.
                builder.OpenComponent<RenriraLabelValue>(42);
                builder.AddComponentParameter(43, "Class", "routedetail-driver-lbl tyl-typography");
                builder.AddComponentParameter(44, "Label", Loc["routedetailDriver"].Value);
                builder.AddComponentParameter(45, "Value", string.IsNullOrEmpty(Run.DriverName) ? Loc["na"].Value : Run.DriverName);
                builder.CloseComponent();
            }
        }

        if (Run.BusNumber != null)
        {
            // The driver rule applies here to the bus number. For today's run, a rollout bus that
            // differs ignoring case, such as BusNumber "12" against RolloutBusNumber "14", shows
            // "12 → 14".
            if (DaysAhead == 0 && !string.IsNullOrEmpty(Run.RolloutBusNumber)
                && !Run.BusNumber.Equals(Run.RolloutBusNumber, StringComparison.InvariantCultureIgnoreCase))
            {
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "routedetail-rollout-grid");
                builder.AddAttribute(48, "b-jvu82nzmwd");

                builder.OpenComponent<RenriraLabelValue>(49);
                builder.AddComponentParameter(50, "Class", "routedetail-vehicle-lbl routedetail-rollout-previous tyl-typography");
                builder.AddComponentParameter(51, "Label", Loc["routedetailVehicle"].Value);
                builder.AddComponentParameter(52, "Value", string.IsNullOrEmpty(Run.BusNumber) ? Loc["na"].Value : Run.BusNumber);
                builder.CloseComponent();

                builder.AddMarkupContent(53, "\n                ");
                builder.AddMarkupContent(54, "<i class=\"ixrolia-icons routedetail-rollout-arrow\" b-jvu82nzmwd>arrow_right_alt</i>\n                ");

                builder.OpenComponent<RenriraLabelValue>(55);
                builder.AddComponentParameter(56, "Class", "routedetail-new-vehicle-lbl routedetail-rollout-new tyl-typography");
                builder.AddComponentParameter(57, "Label", Loc["routeDetailNewVehicle"].Value);
                builder.AddComponentParameter(58, "Value", string.IsNullOrEmpty(Run.RolloutBusNumber) ? Loc["na"].Value : Run.RolloutBusNumber);
                builder.CloseComponent();

                builder.CloseElement();
            }
            else
            {
                // A single vehicle row, used for future days or when the rollout bus is empty or
                // matches ignoring case.
                builder.OpenComponent<RenriraLabelValue>(59);
                builder.AddComponentParameter(60, "Class", "routedetail-vehicle-lbl tyl-typography");
                builder.AddComponentParameter(61, "Label", Loc["routedetailVehicle"].Value);
                builder.AddComponentParameter(62, "Value", string.IsNullOrEmpty(Run.BusNumber) ? Loc["na"].Value : Run.BusNumber);
                builder.CloseComponent();
            }
        }
    }
}
