using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class StudentOptOutInlineMessage : ComponentBase
{
    #region Properties
    
    /// <summary>The student for which to display the message</summary>
    [Parameter, EditorRequired]
    public MyRideStudent Student { get; set; }

    /// <summary> Localization resource for OptOut words</summary>
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }

    /// <summary> OptOut inline message text </summary>
    private string _optOutMessage = string.Empty;

    /// <summary> A boolean to determine whether or not we are loading our OptOut messages </summary>
    private bool _isLoading = true;

    #endregion
    #region Events

    /// <summary> Determines what message to show based off of `StudentOptOutStatusCode`. This cannot be in `OnParametersSet` as the parameters are set before the `IStringLocalizer` is available for use. </summary>
    protected override void OnInitialized()
    {
        // While true and the student is opted out, a skeleton is rendered instead of the message.
        _isLoading = true;

        // This return leaves _isLoading true and the message unchanged; nothing renders anyway,
        // because rendering requires OptedOut.
        if (Student != null && Student.StudentOptOutStatusCode == StudentOptOutStatusCode.OptedIn) return; // Don't show message for Opted In students, they had opted in for the same day
        
        // An end date equal to the SqlSafeDateTimeMaxValue sentinel marks an open-ended opt-out,
        // so the plain "OptedOut" text is used with no date.
        if (Student != null && Student.StudentOptOutEndDate != null && Student.StudentOptOutEndDate.Value.Date == StudentOptOut.SqlSafeDateTimeMaxValue.Date && Student.StudentOptOutStatusCode == StudentOptOutStatusCode.OptedOut)
        {
            _optOutMessage = Loc["OptedOut"];
            _isLoading = false;
            return;
        }
        
        // Any other end date fills {0} of the "opted out until" text with the end date as
        // month/day/year. This branch does not check the status; rendering does.
        if (Student?.StudentOptOutEndDate is not null && Student.StudentOptOutEndDate.Value.Date != StudentOptOut.SqlSafeDateTimeMaxValue.Date)
        {
            var optOutDateMessage = Loc["StudentOptOutMessageStudentOptedOutUntil"];
            
            var optOutEndDateString = Student?.StudentOptOutEndDate?.ToString("MM/dd/yyy");
            if (optOutEndDateString is null) optOutEndDateString = Loc["OptedOut"];
            
            _optOutMessage = string.Format(optOutDateMessage, optOutEndDateString);
        }
        
        _isLoading = false;
    }

    /// <summary>
    /// Recomputes after each render and calls StateHasChanged only when the message or the loading
    /// flag changed. The pass after that re-render finds no change, which ends the render loop.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        var previousMessage = _optOutMessage;
        var previousIsLoading = _isLoading;
        OnInitialized();
        if (previousMessage != _optOutMessage || previousIsLoading != _isLoading) StateHasChanged();
    }

    #endregion
    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Student?.StudentOptOutStatusCode == StudentOptOutStatusCode.OptedOut)
        {
            if (_isLoading)
            {
                builder.AddMarkupContent(0, "<renrira-skeleton text></renrira-skeleton>");
                return;
            }

            builder.OpenComponent<RenriraInlineMessage>(1);
            builder.AddComponentParameter(2, "Class", "student-optout--messages mx-5");
            builder.AddComponentParameter(3, "Theme", default(InlineMessageTheme));
            builder.AddComponentParameter(4, "Icon", "error");
            builder.AddComponentParameter(5, "Message", _optOutMessage);
            builder.CloseComponent();
        }
    }

    #endregion
}
