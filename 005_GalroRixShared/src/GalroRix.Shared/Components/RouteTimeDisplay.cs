/*
 * Renders a run's route timing: an optional delay or early notice, then pickup and dropoff badges
 * on either side of a colored connector line that shows the total time on the bus, then text
 * labels that repeat both times. Nothing but the style block renders unless the run and both its
 * first and last stops carry a StopTime. ShowActual decides whether the badges use
 * RenderActualStop, which shows actual times and the planned time when they differ, or
 * RenderPlannedStop. Both helpers share RenderStopHeading. The injected TimeProvider and district
 * service decide whether the delay notice applies, and the localizer supplies every visible label.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;
/// <summary>
/// Displays the route time information for a run, including total time on bus and planned/actual times for pickup and dropoff stops.
/// </summary>
[Authorize]
public class RouteTimeDisplay : ComponentBase
{
    /// <summary>
    /// Emitted at the end of every render, even when the guard below fails; the line class draws a
    /// zero-height element whose 3px border forms the connector, and its default color is replaced
    /// per run by the inline style set on the same element.
    /// </summary>
    private const string StyleMarkup = "<style>\n    .route-time-display-line{\n            border: 3px solid var(--tyl-omnibar-background-color,#283593);\n            height: 0;\n    }\n\n    renrira-badge.route-time--stop-time::part(root) {\n        padding: 10px;\n        text-align: center;\n        height: auto;\n    }\n</style>";

    /// <inheritdoc />
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // All rendering below dereferences Run.FirstStop and Run.LastStop without further checks,
        // relying on this guard.
        if (Run != null && Run.FirstStop != null && Run.FirstStop.StopTime != null && Run.LastStop != null && Run.LastStop.StopTime != null)
        {
            // The notice needs both the run's own delay flag and a date inside the district shift
            // window, or an advanced run viewed for today, as decided by IsDelayedToday.
            if (Run.IsDelayed() && IsDelayedToday())
            {
                // A positive amount means late and gets a warning icon; zero or negative means
                // early and gets an info icon, though both keep the warning theme. An amount of 0
                // produces an empty message from RunDelayMessage.
                if (Run.DelayAmount() > 0)
                {
                    __builder.OpenComponent<RenriraInlineMessage>(0);
                    __builder.AddComponentParameter(1, "Icon", "warning");
                    __builder.AddComponentParameter(2, "Theme", InlineMessageTheme.Warning);
                    __builder.AddComponentParameter(3, "Message", RunDelayMessage());
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenComponent<RenriraInlineMessage>(4);
                    __builder.AddComponentParameter(5, "Icon", "info_outline");
                    __builder.AddComponentParameter(6, "Theme", InlineMessageTheme.Warning);
                    __builder.AddComponentParameter(7, "Message", RunDelayMessage());
                    __builder.CloseComponent();
                }
                __builder.AddMarkupContent(8, "<br>");
            }
            if (Run.ShowStopTimes)
            {
                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "class", "route-time-display-grid");

                __builder.OpenElement(11, "div");
                if (ShowActual)
                {
                    __builder.OpenComponent<RenriraBadge>(12);
                    __builder.AddComponentParameter(13, "Class", "route-time--stop-time");
                    // Success theme when the first stop's actual time equals its planned time,
                    // Warning otherwise.
                    __builder.AddComponentParameter(14, "Theme", Run.FirstStop.ActualStopTime == Run.FirstStop.PlannedStopTime ? Theme.Success : Theme.Warning);
                    // The fragment runs later inside the badge's own builder frame, so the
                    // helper's sequence numbers restart at 0 without clashing with the numbers
                    // here.
                    __builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(content => RenderActualStop(content, Run.FirstStop, "routedetailPickup", "/images/stop-sign-spot.svg", "Pickup Stop Icon")));
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenComponent<RenriraBadge>(16);
                    __builder.AddComponentParameter(17, "Class", "route-time--stop-time");
                    __builder.AddComponentParameter(18, "Theme", Theme.Success);
                    __builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(content => RenderPlannedStop(content, Run.FirstStop, "routedetailPickup", "/images/stop-sign-spot.svg", "Pickup Stop Icon")));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(20, "\n            ");

                __builder.OpenElement(21, "div");
                __builder.AddAttribute(22, "class", "route-time-display-line");
                // Overrides the stylesheet's default border color with the run's color, resolved
                // against the district configuration.
                __builder.AddAttribute(23, "style", $"border-color: {Run.GetRunColor(DistrictInformationService.DistrictConfiguration)}; text-align: center; padding-left: 5px; padding-right:  5px;");
                __builder.OpenElement(24, "p");
                __builder.AddAttribute(25, "class", "tyl-typography");
                __builder.AddAttribute(26, "style", "margin-top: 5px; font-size: 12px");
                // Either the caller-supplied TotalTimeDisplay text or a computed estimate; see
                // VisibleTotalTimeDisplay.
                __builder.AddContent(27, VisibleTotalTimeDisplay);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(28, "\n            ");

                __builder.OpenElement(29, "div");
                if (ShowActual)
                {
                    __builder.OpenComponent<RenriraBadge>(30);
                    __builder.AddComponentParameter(31, "Class", "route-time--stop-time");
                    __builder.AddComponentParameter(32, "Theme", Run.LastStop.ActualStopTime == Run.LastStop.PlannedStopTime ? Theme.Success : Theme.Warning);
                    __builder.AddComponentParameter(33, "ChildContent", (RenderFragment)(content => RenderActualStop(content, Run.LastStop, "routedetailDropoff", "/images/stop-sign-spot-alt.svg", "Dropoff Stop Icon")));
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenComponent<RenriraBadge>(34);
                    __builder.AddComponentParameter(35, "Class", "route-time--stop-time");
                    __builder.AddComponentParameter(36, "Theme", Theme.Success);
                    __builder.AddComponentParameter(37, "ChildContent", (RenderFragment)(content => RenderPlannedStop(content, Run.LastStop, "routedetailDropoff", "/images/stop-sign-spot-alt.svg", "Dropoff Stop Icon")));
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                // Closes the grid div opened for route-time-display-grid.
                __builder.CloseElement();

                __builder.OpenElement(38, "div");
                __builder.AddAttribute(39, "class", "route-time-display-label tyl-typography");
                // Actual mode uses ActualTimeText, so a changed time carries its planned value in
                // parentheses.
                if (ShowActual)
                {
                    __builder.OpenComponent<RenriraLabelValue>(40);
                    __builder.AddComponentParameter(41, "Label", Loc["routeTimePickupTime"].Value);
                    __builder.AddComponentParameter(42, "Value", ActualTimeText(Run.FirstStop));
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(43, "\n                ");
                    __builder.OpenComponent<RenriraLabelValue>(44);
                    __builder.AddComponentParameter(45, "Label", Loc["routeTimeDropoffTime"].Value);
                    __builder.AddComponentParameter(46, "Value", ActualTimeText(Run.LastStop));
                    __builder.CloseComponent();
                }
                else
                {
                    __builder.OpenComponent<RenriraLabelValue>(47);
                    __builder.AddComponentParameter(48, "Label", Loc["routeTimePickupTime"].Value);
                    // Planned mode always shows PlannedStopTime here, even when DaysAhead is
                    // nonzero and the badge above shows StopTime instead.
                    __builder.AddComponentParameter(49, "Value", Run.FirstStop?.PlannedStopTime?.ToShortTimeString());
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(50, "\n                ");
                    __builder.OpenComponent<RenriraLabelValue>(51);
                    __builder.AddComponentParameter(52, "Label", Loc["routeTimeDropoffTime"].Value);
                    __builder.AddComponentParameter(53, "Value", Run.LastStop?.PlannedStopTime?.ToShortTimeString());
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
            }
        }
        __builder.AddMarkupContent(54, StyleMarkup);
    }

    /// <summary>
    /// Returns the actual time alone when it matches the planned time; otherwise appends the
    /// planned time. For example, actual 7:35 and planned 7:30 give "7:35 AM (Was 7:30 AM)" in an
    /// en-US culture, with "Was" localized.
    /// </summary>
    private string? ActualTimeText(StopInfo? stop)
    {
        return stop?.ActualStopTime != stop?.PlannedStopTime
            ? $"{stop?.ActualStopTime?.ToShortTimeString()} ({Loc["Was"]} {stop?.PlannedStopTime?.ToShortTimeString()})"
            : stop?.ActualStopTime?.ToShortTimeString();
    }

    /// <summary>
    /// Wrapping the heading in a region gives it its own sequence space, so its 0–9 numbers cannot
    /// collide with the caller's; both callers pass 1.
    /// </summary>
    private void RenderStopHeading(RenderTreeBuilder builder, int sequence, StopInfo? stop, string labelKey, string stopIcon, string altText)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "span");
        builder.AddContent(1, Loc[labelKey].Value);
        builder.AddContent(2, " ");
        builder.OpenElement(3, "img");
        builder.AddAttribute(4, "style", "vertical-align: middle;");
        // A stop with a location name shows the school icon; otherwise it shows the icon passed in
        // for pickup or dropoff.
        builder.AddAttribute(5, "src", string.IsNullOrEmpty(stop?.LocationName) ? stopIcon : "/images/school-spot.svg");
        builder.AddAttribute(6, "width", "25");
        builder.AddAttribute(7, "height", "25");
        builder.AddAttribute(8, "alt", altText);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(9, "\n                            <br>\n                            ");
        builder.CloseRegion();
    }

    /// <summary>
    /// Shows the actual time in large text, adding an italic "Was" line with the planned time only
    /// when the two differ.
    /// </summary>
    private void RenderActualStop(RenderTreeBuilder builder, StopInfo? stop, string labelKey, string stopIcon, string altText)
    {
        builder.OpenElement(0, "span");
        RenderStopHeading(builder, 1, stop, labelKey, stopIcon, altText);
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "style", "font-size: 16px;");
        builder.AddContent(4, stop?.ActualStopTime?.ToShortTimeString());
        builder.CloseElement();
        if (stop?.ActualStopTime != stop?.PlannedStopTime)
        {
            builder.AddMarkupContent(5, "<br>");
            builder.OpenElement(6, "i");
            builder.AddAttribute(7, "style", "font-weight: lighter;");
            builder.AddContent(8, Loc["Was"].Value);
            builder.AddContent(9, " ");
            builder.AddContent(10, stop?.PlannedStopTime?.ToShortTimeString());
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderPlannedStop(RenderTreeBuilder builder, StopInfo? stop, string labelKey, string stopIcon, string altText)
    {
        builder.OpenElement(0, "span");
        RenderStopHeading(builder, 1, stop, labelKey, stopIcon, altText);
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "style", "font-size: 16px;");
        // For a future day, DaysAhead is nonzero and the stop's StopTime is shown; for today it
        // shows PlannedStopTime.
        if (DaysAhead != 0)
        {
            builder.AddContent(4, stop?.StopTime?.ToShortTimeString());
        }
        else
        {
            builder.AddContent(5, stop?.PlannedStopTime?.ToShortTimeString());
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Gets the run information to display.
    /// </summary>
    [Parameter, EditorRequired]
    public required RunInfo Run { get; set; }

    /// <summary>
    /// Gets the number of days ahead for which the route time is being displayed.
    /// </summary>
    [Parameter, EditorRequired]
    public int DaysAhead { get; set; }

    /// <summary>
    /// Gets a value indicating whether to show actual times (true) or planned times (false).
    /// </summary>
    [Parameter, EditorRequired]
    public bool ShowActual { get; set; }

    /// <summary>
    /// A non-empty TotalTimeDisplay parameter wins. Otherwise the localized estimate string is
    /// filled with the planned or actual total according to ShowActual. "N0" rounds to a whole
    /// number with group separators, so 42.6 becomes "43".
    /// </summary>
    private string VisibleTotalTimeDisplay
    {
        get
        {
            if (!string.IsNullOrEmpty(TotalTimeDisplay))
            {
                return TotalTimeDisplay;
            }
            if (!ShowActual)
            {
                return string.Format(Loc["routeTimeEstimatedTime"], Run.GetTotalPlannedTimeOnBus().ToString("N0"));
            }
            return string.Format(Loc["routeTimeEstimatedTime"], Run.GetTotalActualTimeOnBus().ToString("N0"));
        }
    }

    /// <summary>
    /// Exactly 1 and -1 pick the singular keys; larger magnitudes pick the plural keys. The "#;#"
    /// format drops the minus sign, so -3 is shown as "3". Fractions between -1 and 1, such as 0.5,
    /// match no case and yield an empty string.
    /// </summary>
    private string RunDelayMessage()
    {
        double delayAmount = Run.DelayAmount();
        return delayAmount switch
        {
            1 => string.Format(Loc["RouteTimeDelaySingle"], delayAmount),
            > 1 => string.Format(Loc["RouteTimeDelayMultiple"], delayAmount),
            -1 => string.Format(Loc["RouteTimeEarlySingle"], delayAmount.ToString("#;#")),
            < -1 => string.Format(Loc["RouteTimeEarlyMultiple"], delayAmount.ToString("#;#")),
            _ => ""
        };
    }

    /// <summary>
    /// The target date is the local date plus DaysAhead. An advanced run viewed for today counts as
    /// delayed without checking the shift window. Otherwise the date must fall between the
    /// district's shift start and end dates, inclusive at both ends. A missing service,
    /// configuration or date makes the lifted comparison false, so the method returns false.
    /// </summary>
    private bool IsDelayedToday()
    {
        var today = this.TimeProvider.GetLocalNow().Date.AddDays(DaysAhead);
        if (Run?.IsAdvanced == true && DaysAhead == 0)
        {
            return true;
        }
        if (DistrictInformationService?.DistrictConfiguration?.RouteShiftStartDate <= today)
        {
            return DistrictInformationService?.DistrictConfiguration?.RouteShiftEndDate >= today;
        }
        return false;
    }
    /// <summary>
    /// Supplies the current local time, which keeps the date check testable.
    /// </summary>
    [Inject] private TimeProvider TimeProvider { get; set; }
    [Inject] private IDistrictInformationService DistrictInformationService { get; set; }

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }

    /// <summary>
    /// Optional override for the text on the connector line; the empty default lets
    /// VisibleTotalTimeDisplay compute an estimate instead.
    /// </summary>
    [Parameter] public string TotalTimeDisplay { get; set; } = string.Empty;
}
