/*
 * Code-behind for a Blazor component that shows one student's run details. Setting Student also
 * stores its runs sorted by the time of day of their first stop. Tab activation either loads scans
 * from the network on demand and saves the newest as the student's last scan, or re-applies the
 * day filter. A "show today" toggle, saved in settings for 12 hours, decides how many days of
 * routing info to show. The component re-renders when district information changes, subscribing on
 * init and unsubscribing in Dispose.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public partial class StudentDetails : IDisposable
{
	#region Public Properties

	[Parameter, EditorRequired]
	public MyRideStudent? Student
	{
		get => _student;
		set
		{
			_student = value;

			// A null RunInfo becomes an empty list. Runs with no first-stop time have a null key,
			// which sorts before any time.
			_sortedRunInfo = _student?.RunInfo ?? [];
			_sortedRunInfo = [.. _sortedRunInfo.OrderBy(r => r.FirstStop?.StopTime?.TimeOfDay)];
		}
	}

	[Parameter]
	public EventCallback OnLeavingDetailsCallback
	{
		get;
		set;
	}

	[Parameter]
	public IList<Scan>? Scans
	{
		get;
		set;
	}

	#endregion

	#region Private Properties

	[Inject]
	private IStudentService StudentService
	{
		get;
		set;
	} = null!;

	[Inject]
	private ISimpleSettings SimpleSettings
	{
		get;
		set;
	} = null!;

	[Inject]
	private IDistrictInformationService DistrictInformationService
	{
		get;
		set;
	} = null!;

	[Inject]
	private INetworkService NetworkService
	{
		get;
		set;
	} = null!;

	[Inject]
	private NavigationManager NavigationManager
	{
		get;
		set;
	} = null!;

	[Inject]
	private IStringLocalizer<AppStrings> Loc
	{
		get;
		set;
	} = null!;

	private bool _showTodayToggleOn
	{
		get;
		set;
	} = true;

	private int _daysToDisplay
	{
		get;
		set;
	} = 1;

	private int _activeTab
	{
		get;
		set;
	}

	#endregion

	#region Private Members

	private MyRideStudent? _student;

	private IList<RunInfo>? _sortedRunInfo;

	private const int CACHE_EXP_HRS = 12;

	private const int STUDENT_INFO_TAB_INDEX = 1;

	private const int SCANS_TAB_INDEX = 2;

	#endregion

	#region Overriden Lifecycle Methods

	protected override async Task OnInitializedAsync()
	{
		DistrictInformationService.DistrictInformationChanged += DistrictInformationChanged;

		// Replaces the default of true with the saved value, which reads as false when missing or
		// expired.
		_showTodayToggleOn = await GetToggleValue();
		await InvokeAsync(StateHasChanged);
		FilterStudentInfo();
	}

	private void DistrictInformationChanged(object? sender, EventArgs args)
	{
		InvokeAsync(StateHasChanged);
	}

	public void Dispose()
	{
		// Removes the handler so the district service stops calling back into a disposed
		// component.
		DistrictInformationService.DistrictInformationChanged -= DistrictInformationChanged;
	}

	#endregion

	#region Private Methods

	private string GetLocalizedTimeOnDateString(DateTime dt)
	{
		return $"{dt:t} {Loc["studetailsON"]} {dt:d}";
	}

	private async void TabBarActivateCallback(int index)
	{
		_activeTab = index;

		// Retrieve scans if needed
		if (index == SCANS_TAB_INDEX && (Scans is null or { Count: 0 }) && Student is not null)
		{
			var resp = await NetworkService.GetScansForStudentAsync(Student.StudentId, DistrictInformationService.ProxyLocation, CacheFlags.Long);
			if (resp.IsSuccessStatusCode)
			{
				Scans = resp.Content;

				// MaxBy gives null for an empty list, so no last scan is saved then.
				if (Scans.MaxBy(s => s.ScanDateTime) is Scan lastScan)
				{
					Student.LastScan = lastScan;

					// If this is the newest scan we have, save it
					await StudentService.UpdateLastScanAsync(Student.StudentId, lastScan);
				}
			}
			else
			{
				Scans = [];
			}
		}
		// Filter the student info if needed to prevent unnecessary filtering
		// For example, if the user switches between a student's scans then back to the student info quickly, we don't need to re-filter that student's info again
		else if (index == STUDENT_INFO_TAB_INDEX)
		{
			FilterStudentInfo();
		}

		await InvokeAsync(StateHasChanged);
	}

	private async void ViewOnMap(int? runId)
	{
		await OnLeavingDetailsCallback.InvokeAsync();
		NavigationManager.NavigateTo($"/buslocation/route/{runId}");
	}

	private void ShowTodayToggleClick()
	{
		_showTodayToggleOn = !_showTodayToggleOn;

		SimpleSettings.SaveItem("TODAY_TOGGLE_VALUE", _showTodayToggleOn, TimeSpan.FromHours(CACHE_EXP_HRS));

		FilterStudentInfo();
	}

	// Hide or show info when the "show today" toggle changes
	private void FilterStudentInfo()
	{
		var lookAhead = DistrictInformationService.DistrictConfiguration?.LookAheadDaysRoutingInfo ?? 0;
		// With the toggle on, 0 days are shown (today only). With it off, the district look-ahead
		// is used, or 0 when there is no configuration.
		_daysToDisplay = _showTodayToggleOn ? 0 : lookAhead;

		InvokeAsync(StateHasChanged);
	}

	private async Task<bool> GetToggleValue()
	{
		if (!await SimpleSettings.ContainsKey("TODAY_TOGGLE_VALUE"))
		{
			return false;
		}

		var modelGet = await SimpleSettings.GetItem<bool>("TODAY_TOGGLE_VALUE");
		// Expires is compared in UTC ticks, so a stale saved value counts as off.
		return modelGet.Expires > DateTime.UtcNow.Ticks && modelGet.Setting;
	}

	private bool ShouldAllowMapButton(int daysAhead, TimeSpan? lastStopTime)
	{
		if (DistrictInformationService.IsMapFeaturesEnabled())
		{
			// Compares times of day only. For example, at 14:00 with a last stop at 15:30 the
			// button is allowed. A null stop time makes the comparison false, so no button.
			var travTime = DateTime.Now.TimeOfDay.Ticks;
			var lastStopTravTime = lastStopTime?.Ticks;
			return travTime < lastStopTravTime && lastStopTravTime is not null;
		}

		return false;
	}

	#endregion
}
