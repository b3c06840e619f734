using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

/// <summary>
/// Shows an opted-out badge only when the student's status is OptedOut; for any other status it
/// renders nothing.
/// </summary>
[Authorize]
public class StudentOptOutBadge : ComponentBase
{
    #region Parameters
    
    

    /// <summary>The student for which to display the message</summary>
    [Parameter, EditorRequired]
    public MyRideStudent Student { get; set; }

    #endregion
    #region Properties

    /// <summary> Localization resource for OptOut words</summary>
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }

    /// <summary> OptOut badge text </summary>
    private string _optOutBadgeText = string.Empty;

    /// <summary> Boolean to determine if it's the first render, for loading messages </summary>
    private bool firstRender;

    #endregion
    #region Events

    /// <summary> Determines what message to show based off of `StudentOptOutStatusCode`. This cannot be in `OnParametersSet` as the parameters are set before the `IStringLocalizer` is available for use. </summary>
    protected override void OnInitialized()
    {
        // Any status other than OptedIn, including a null Student, loads the "OptedOut" text. Only
        // the status check in BuildRenderTree decides whether the badge is shown.
        if (Student?.StudentOptOutStatusCode == StudentOptOutStatusCode.OptedIn) return; // Don't show message for Opted In students, they had opted in for the same day
        _optOutBadgeText = Loc["OptedOut"];
    }
    
    /// <summary>Determines whether or not to show that messages if the opt out **should** contain a date or not to determine whether we are showing a range of an indefinite opt out.</summary>
    private bool OptOutShouldContainDate()
    {
        if (Student != null && Student.StudentOptOutStatusCode == StudentOptOutStatusCode.OptedOut)
        {
            if (Student.StudentOptOutEndDate != null && Student.StudentOptOutEndDate.Value.Date != StudentOptOut.SqlSafeDateTimeMaxValue.Date)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Re-runs text selection after every render. No re-render is requested here, so a changed text
    /// only shows on the next render.
    /// </summary>
    protected override void OnAfterRender(bool firstRender)
    {
        this.firstRender = firstRender;
        OnInitialized();
    }

    #endregion
    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Student?.StudentOptOutStatusCode == StudentOptOutStatusCode.OptedOut)
        {
            builder.OpenComponent<RenriraBadge>(0);
            // Including StudentId keeps badges for different students distinct on the same page.
            builder.AddComponentParameter(1, "Identifier", $"student-optout-badge--{Student?.StudentId}");
            builder.AddComponentParameter(2, "Theme", default(Theme));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, _optOutBadgeText)));
            builder.CloseComponent();
        }
    }

    #endregion
}
