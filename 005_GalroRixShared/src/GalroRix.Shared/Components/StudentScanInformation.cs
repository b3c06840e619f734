/*
 * Shows one inline message about the student's most recent scan, but only while the district
 * configuration has ridership enabled. A recorded scan produces a success message with its time
 * and date; no scan, or no student, produces a warning with the localized no-scan text. The
 * component subscribes to the service's change event in OnInitialized and unsubscribes in Dispose.
 * Each event triggers a re-render so the ridership setting is re-read.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

/// <summary>
/// Informational blocks about the last scan of a <see cref="MyRideStudent"/>
/// </summary>
[Authorize]
public class StudentScanInformation: ComponentBase, IDisposable
{
    #region properties (public)
    // *******************************************************************************************
    /// <summary>
    /// <see cref="MyRideStudent"/> who is being scanned
    /// </summary>
    [Parameter, EditorRequired]
    public MyRideStudent? Student { get; set; }
    #endregion properties (public)

    #region properties (private)
    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;
    #endregion properties (private)

    #region Override Methods
    protected override void OnInitialized()
    {
        // This is paired with the unsubscribe in Dispose. Without that pairing, the service would
        // keep a reference to this component and keep calling it after removal.
        DistrictInformationService.DistrictInformationChanged += DistrictInformationChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A missing configuration counts as ridership disabled. Nothing renders until the service
        // supplies a configuration and raises its change event.
        if (!(DistrictInformationService.DistrictConfiguration?.RidershipEnabled ?? false))
        {
            return;
        }

        // A null Student also falls into the warning branch.
        if (Student?.LastScan != null)
        {
            builder.OpenComponent<RenriraInlineMessage>(0);
            builder.AddComponentParameter(1, "Class", "studentdetails-lastscan-lbl mb-15");
            builder.AddComponentParameter(2, "Theme", InlineMessageTheme.Success);
            builder.AddComponentParameter(3, "Icon", "info_outline");
            builder.AddComponentParameter(4, "Message", GetLastScanDateTimeString());
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<RenriraInlineMessage>(5);
            builder.AddComponentParameter(6, "Class", "studentdetails-lastscan-lbl mb-15");
            builder.AddComponentParameter(7, "Theme", InlineMessageTheme.Warning);
            builder.AddComponentParameter(8, "Icon", "info_outline");
            builder.AddComponentParameter(9, "Message", Loc["stuscaninfoNoScan"].Value);
            builder.CloseComponent();
        }
    }
    #endregion Override Methods

    #region Event Subscribers
    private void DistrictInformationChanged(object? sender, EventArgs args)
    {
        // InvokeAsync runs StateHasChanged on the component's dispatcher, because the event may be
        // raised outside it. The returned task is discarded, so the handler returns immediately.
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        DistrictInformationService.DistrictInformationChanged -= DistrictInformationChanged;
    }
    #endregion Event Subscribers

    #region helper methods
    /// <summary>
    /// Builds a day/time string for the most recent scan of the student
    /// </summary>
    private string GetLastScanDateTimeString()
    {
        // This is called only when LastScan is set. Under the current culture, "tt" and the short
        // date follow local conventions; with en-US, a scan at 14:05 gives "2:05 PM". The time
        // fills index 0 of the localized template and the date fills index 1.
        var ScanTime = Student?.LastScan?.ScanDateTime.ToString("h:mm tt");
        var ScanDate = Student?.LastScan?.ScanDateTime.Date.ToShortDateString();

        return string.Format(Loc["stuscaninfoLastScanAt"].Value, ScanTime, ScanDate);
    }
    #endregion helper methods
}
