/*
 * Lets a signed-in user switch each student in a list between opted in and opted out, choose an
 * end date or an indefinite opt-out, and submit only the changed students. LoadControl saves each
 * student's status, indefinite flag and end date in _originalHistory so that CancelClick can put
 * them back. Edits mark students dirty and usually clear the acceptance checkbox. SubmitClick
 * sends one StudentOptOut per dirty student through NetworkService and refreshes the student cache
 * on success, or shows a toast and logs on failure. ResetPage then clears Students and the saved
 * state, and OnSubmitCallback receives the success flag.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using System.Diagnostics.CodeAnalysis;
using AlreMex;

namespace GalroRix.Shared.Components;

[Authorize]
public partial class OptOutStudentControl : ComponentBase
{
    [Inject] private TimeProvider TimeProvider { get; set; } = null!;
    [Inject] private RenriraToast RenriraToast { get; set; } = null!;
    [Inject] private RenriraBusyIndicator RenriraBusyIndicator { get; set; } = null!;
    [Inject] private IDistrictInformationService DistrictInformationService { get; init; } = null!;
    [Inject] private IStudentService StudentService { get; init; } = null!;
    [Inject] private INetworkService NetworkService { get; init; } = null!;

    [Inject] private ILogger<OptOutStudentControl> Logger { get; init; } = null!;
    [Inject] private IStringLocalizer<AppStrings> Loc { get; init; } = null!;

    [Parameter] public IList<MyRideStudent>? Students { get; set; }
    [Parameter] public EventCallback<bool> OnSubmitCallback { get; set; }
    [Parameter] public EventCallback OnCancelCallback { get; set; }

    private bool _loading = true;
    private bool _userAccepted; //if no other information is entered, valid by default
    /// <summary>
    /// Keyed by StudentId: Item1 is true when the status was OptOut, Item2 is the indefinite flag
    /// and Item3 is the end date. LoadControl fills it, ResetPage(true) reads it, and every
    /// ResetPage clears it.
    /// </summary>
    private Dictionary<int, Tuple<bool, bool, DateTime?>> _originalHistory = [];

    /// <summary>
    /// True only when at least one non-null student is dirty with a valid date and the user has
    /// accepted; a null Students list gives false.
    /// </summary>
    private bool _allowSubmit => Students?.Any(student => student is not null && student.IsDirty && !student.OptOutDateInvalid) == true && _userAccepted;

    /// <summary>
    /// LoadControl resets the state of this control every time it is loaded / opened
    /// Originally it was done when the dialog control was closed, but that caused Date controls
    /// to fail.
    /// </summary>
    public void LoadControl()
    {
        foreach (var student in Students ?? [])
        {
            // An opted-out student with no end date, or with the max sentinel date, is flagged
            // indefinite at load time. As a side effect this marks the student dirty and clears
            // acceptance.
            if (IsOptOutIndefinitely(student))
            {
                OptOutIndefinitelyCheckedChanged(student, true);
            }

            // The snapshot is taken after that adjustment, so a cancel restores the adjusted
            // values. A repeated StudentId overwrites the earlier entry.
            _originalHistory[student.StudentId] = new Tuple<bool, bool, DateTime?>(student.StudentOptOutStatusCode == StudentOptOutStatusCode.OptOut, student.OptOutIndefinitely, student.StudentOptOutEndDate);
        }
    }

    /// <summary>
    /// Any change to the indefinite flag drops the end date and its invalid mark and requires the
    /// user to accept again.
    /// </summary>
    private void OptOutIndefinitelyCheckedChanged(MyRideStudent student, bool indefinitely)
    {
        student.OptOutIndefinitely = indefinitely;
        student.StudentOptOutEndDate = null;
        student.OptOutDateInvalid = false;
        student.IsDirty = true;
        _userAccepted = false;
        InvokeAsync(StateHasChanged);
    }
    private async ValueTask SubmitClick()
    {
        _loading = true;
        await RenriraBusyIndicator.ShowAsync(title: Loc[AppStrings.OptOutStudentLoading], message: Loc[AppStrings.OptOutStudentLoadingMessage], autoHide: false);
        var optOuts = new List<StudentOptOut>();

        var students = Students?.ToList() ?? [];
        foreach (var student in students.Where(student => student.IsDirty))
        {
            optOuts.Add(new StudentOptOut
            {
                StudentId = student.StudentId,
                StudentOptOutStatusId = (int?)student.StudentOptOutStatusCode,
                CreatedDate = DateTime.UtcNow.Date,
                StartDate = DateTime.UtcNow.Date,
                EndDate = student.StudentOptOutEndDate?.Date
            });
            // The dirty mark is cleared before the request is sent, so after a failed call these
            // students are no longer counted as changed.
            student.IsDirty = false;
        }

        var result = await NetworkService.OptOutStudentsAsync(optOuts, DistrictInformationService.ProxyLocation);

        if (result.IsSuccessStatusCode)
        {
            await StudentService.UpdateStudentsCacheAsync(Students);
        }
        else
        {
            await RenriraToast.ShowAsync(message: Loc["OptOutError"], title: Loc["OptOutErrorUpdating"]);
            Logger.LogError($"Error updating opt out status for students: {result.StatusCode}");
        }

        _loading = false;
        // No restore happens here, so the list and the snapshot are discarded whatever the result;
        // the busy indicator hides after its delay, and only then is the caller notified.
        ResetPage();

        await RenriraBusyIndicator.HideAsync(delay: 3000);

        await OnSubmitCallback.InvokeAsync(result.IsSuccessStatusCode);
    }

    private void UserAcceptCheckedChanged(bool accepted)
    {
        _userAccepted = accepted;
        InvokeAsync(StateHasChanged);
    }

    private async ValueTask CancelClick(EventArgs args)
    {
        // Restores the saved values and then reports false through OnSubmitCallback.
        ResetPage(true);
        await OnSubmitCallback.InvokeAsync(false);
    }

    private void ResetPage(bool resetUsers = false)
    {
        //remove any dirty marks
        if (resetUsers)
        {
            foreach (var historyRecord in _originalHistory)
            {
                var student = Students?.FirstOrDefault(s => s.StudentId == historyRecord.Key);

                if (student != null)
                {
                    // Any saved status other than OptOut comes back as OptIn.
                    student.StudentOptOutStatusCode = historyRecord.Value.Item1
                        ? StudentOptOutStatusCode.OptOut
                        : StudentOptOutStatusCode.OptIn;
                    student.OptOutIndefinitely = historyRecord.Value.Item2;
                    student.StudentOptOutEndDate = historyRecord.Value.Item3;
                    student.IsDirty = false;
                }
            }
        }

        // With Students set to null, the parent must assign the list again and call LoadControl
        // before the next use.
        Students = null;
        _userAccepted = false;
        _loading = false;
        _originalHistory.Clear();
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Attempts to convert a string to a date. If dates are valid, date is set and value is stored.
    /// Otherwise, dates are marked as invalid for the user
    /// </summary>
    /// <param name="dateString">the string entered into the date control</param>
    /// <param name="student">the student the date is associated with</param>
    private void OnEndDateStringChanged(string? dateString, MyRideStudent student)
    {
        if (string.IsNullOrEmpty(dateString))
        {
            // An empty entry marks the date invalid and leaves the previous end date in place.
            student.OptOutDateInvalid = true;
            return;
        }

        // The start date is set to today before parsing, so it changes even when the text fails to
        // parse.
        student.StudentOptOutStartDate = TimeProvider.GetUtcNow().Date;
        if (!DateTime.TryParse(dateString, out var date))
        {
            student.OptOutDateInvalid = true;
            return;
        }

        student.StudentOptOutEndDate = date;
        // Validation measures from the current UTC time, not midnight. With a minimum of 5 at
        // 10:00 UTC, an end date 5 days ahead gives about 4.58 days and is invalid, while 6 days
        // ahead gives 5.58 and passes.
        student.OptOutDateInvalid = IsInvalidEndDate(dateString, DateTime.UtcNow);
        StateHasChanged();
    }

    /// <summary>
    /// Determines if an End Date is invalid. Date is invalid if it cannot be parsed, or is not more than the district's minimum opt out period away
    /// </summary>
    /// <param name="dateString">the string representation of the date </param>
    /// <param name="startDate">the starting date to evaluate</param>
    /// <returns>true, if the date is invalid; otherwise, false</returns>
    private bool IsInvalidEndDate(string dateString, DateTime startDate)
    {
        // Empty text counts as valid here; OnEndDateStringChanged already rejects it before
        // calling.
        if (string.IsNullOrEmpty(dateString)) return false;
        //check if date is not a valid format/string, or less than minimum ahead of start

        if (!DateTime.TryParse(dateString, out var endDate))
        {
            _ = RenriraToast.ShowAsync("Invalid date format. Please use MM/DD/YYYY.");
            return true;
        }

        double? daysSpan = (endDate - startDate).TotalDays;
        double? minDaysSpan = DistrictInformationService?.DistrictConfiguration?.MinLengthOptOutPeriod;

        // With no configured minimum the check is skipped. Because the test is <=, a span exactly
        // equal to the minimum is rejected.
        if (daysSpan <= minDaysSpan && minDaysSpan != null)
        {
            _ = RenriraToast.ShowAsync($"Opt out end date must be at least {DistrictInformationService?.DistrictConfiguration?.MinLengthOptOutPeriod ?? 5} days from today.");
            return true;
        }

        return false;
    }

    private void OptOutClickCallback(bool optIn, MyRideStudent student)
    {
        student.StudentOptOutStatusCode = optIn ? StudentOptOutStatusCode.OptIn : StudentOptOutStatusCode.OptOut;
        student.StudentOptOutStatusDescription = optIn ? StudentOptOutStatusCode.OptIn.GetDisplayName() : StudentOptOutStatusCode.OptOut.GetDisplayName();
        student.IsOptedOut = !optIn;
        student.IsDirty = true;

        var isOptOutIndefinitely = IsOptOutIndefinitely(student);
        // Opting in, or opting out with no concrete end date, clears the date; opting out with a
        // real date keeps it.
        if (isOptOutIndefinitely || optIn)
        {
            student.StudentOptOutEndDate = null;
            student.OptOutIndefinitely = isOptOutIndefinitely;
            student.OptOutDateInvalid = false;
        }

        InvokeAsync(StateHasChanged);
    }

    private bool IsOptOutIndefinitely(MyRideStudent? student)
    {
        // Indefinite means OptOut with either a null end date or one whose date equals the
        // SqlSafeDateTimeMaxValue date; null students and other statuses give false.
        if (student is not null && student.StudentOptOutStatusCode == StudentOptOutStatusCode.OptOut)
        {
            if (student?.StudentOptOutEndDate == null) return true;
            var endDate = student?.StudentOptOutEndDate?.Date;
            var noEnd = StudentOptOut.SqlSafeDateTimeMaxValue.Date;
            return endDate == noEnd;
        }
        return false;
    }
}
