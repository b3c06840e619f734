/*
 * Shows up to two badges for a student's run on the day DaysAhead days from today. One badge names
 * that day against the run calendar, and the other flags a delayed or early run. Each time
 * parameters arrive, the district look-ahead setting is read, and zero skips all work. Otherwise
 * SetRunDateBadge and SetDelayBadge fill the theme and label fields that BuildRenderTree reads.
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

[Authorize]
public class StudentRouteLookAheadBadge : ComponentBase
{
    #region Parameters
    
    [Parameter, EditorRequired]
    public RunInfo RunInfo { get; set; }
    
    [Parameter, EditorRequired]
    public int DaysAhead { get; set; }
    
    [Parameter]
    public bool IsDelayed { get; set; }
    #endregion
    #region Properties
    
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }
    
    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; } = null!;

    private Theme _theme;
    private string _label;

    private bool _delayedForDay;
    private Theme _delayedTheme;
    private string _delayedLabel;

    private int _lookAheadDays;
    private bool _hideBadge;

    #endregion
    
    #region Events
    protected override void OnParametersSet()
    {
        _hideBadge = false;
        // A missing configuration or setting counts as 0, which also hides the day badge in
        // BuildRenderTree.
        _lookAheadDays = DistrictInformationService.DistrictConfiguration?.LookAheadDaysRoutingInfo ?? 0;
        if (_lookAheadDays == 0) return;

        SetRunDateBadge();
        SetDelayBadge();

        StateHasChanged();
    }

    private void SetRunDateBadge()
    {
        var s = DateTime.Today.Date.AddDays(DaysAhead);

        // A null RunInfo counts as not running on the target date.
        bool isTodayInCalendar = RunInfo?.DateTimeExistsInRunningDays(s) ?? false;

        // A comparison against a null PlannedStopTime is false, so with no last-stop time neither
        // today branch matches. For example, with DaysAhead 0, the run calendared today and the
        // last stop at 15:30, 14:00 gives Info "Today" and 16:00 gives Success "Completed".
        if (isTodayInCalendar
            && (DateTime.Now.TimeOfDay <=
                RunInfo?.LastStop?.PlannedStopTime?.TimeOfDay) && DaysAhead == 0)  // today (but bus hasn't completed)
        {
            _theme = Theme.Info;
            _label = Loc[AppStrings.Today];
            return;
        }

        if (isTodayInCalendar && (DateTime.Now.TimeOfDay >
                                  RunInfo?.LastStop?.PlannedStopTime?.TimeOfDay) && DaysAhead == 0) // today (and bus has completed)
        {
            _theme = Theme.Success;
            _label = Loc[AppStrings.Completed];
            return;
        }

        if (isTodayInCalendar && DaysAhead == 1) // tomorrow (if run is calendared)
        {
            _theme = Theme.Accent;
            _label = Loc[AppStrings.Tomorrow];
            return;
        }

        // Reached for days the run does not operate and for any DaysAhead above 1. For example,
        // DaysAhead 3 shows that date in short date format.
        _theme = Theme.Secondary; // non-runday
        _label = s.ToShortDateString();
    }

    private void SetDelayBadge()
    {
        // A positive DelayAmount gives the delayed label and a negative one gives the early label.
        // Zero or null matches neither, so the previous delay values stay.
        if (IsDelayed && RunInfo?.DelayAmount() > 0)
        {
            _delayedTheme = Theme.Error;
            _delayedLabel = Loc["studetailsRunDelayed"];
        }

        if (IsDelayed && RunInfo?.DelayAmount() < 0)
        {
            _delayedTheme = Theme.Error;
            _delayedLabel = Loc["studetailsRunEarly"];
        }

        var todayPlusDaysAhead = DateTime.Today.Date.AddDays(DaysAhead);
        
        // True only when the district has both a route shift start and end date and the target
        // date lies between them inclusive. For example, with start today and end today+2,
        // DaysAhead 1 gives true and DaysAhead 3 gives false.
        _delayedForDay = (DistrictInformationService.DistrictConfiguration is
            { RouteShiftStartDate: not null } ? DistrictInformationService.DistrictConfiguration.RouteShiftStartDate <= todayPlusDaysAhead : false)
            && (DistrictInformationService.DistrictConfiguration?.RouteShiftEndDate != null ? DistrictInformationService.DistrictConfiguration?.RouteShiftEndDate >= todayPlusDaysAhead : false);
    }

    #endregion
    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_lookAheadDays > 0)
        {
            builder.OpenComponent<RenriraBadge>(0);
            builder.AddComponentParameter(1, "Theme", _theme);
            builder.AddComponentParameter(2, "Style", "display:inline;");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, _label)));
            builder.CloseComponent();
        }

        // This badge checks the run's own IsDelayed() rather than the IsDelayed parameter, and it
        // also needs the target date inside the route shift window.
        if ((RunInfo?.IsDelayed() ?? false) && _delayedForDay)
        {
            builder.OpenComponent<RenriraBadge>(5);
            builder.AddComponentParameter(6, "Theme", _delayedTheme);
            builder.AddComponentParameter(7, "Style", "display:inline;");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(9, _delayedLabel)));
            builder.CloseComponent();
        }
    }

    #endregion
}
