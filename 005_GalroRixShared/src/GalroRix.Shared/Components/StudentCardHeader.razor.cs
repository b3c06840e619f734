using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GalroRix.Models;

namespace GalroRix.Shared.Components;

/// <summary>
/// A component that displays shared information about a student (photo, name/id, badges). This is meant to be reused in other cards or pages to save on redundant code. Additional information should be gotten from a more specific component.
/// </summary>
[Authorize]
public class StudentCardHeader : ComponentBase
{
    #region Parameters
    
    /// <summary> The student whose information is being displayed. This component is meant for a student-specific view and no other types. </summary>
    [Parameter, EditorRequired]
    public MyRideStudent Student { get; set; }

    /// <summary> Optional flag for the OptOut badge on the card. Default value is `false`.</summary>
    [Parameter]
    public bool ShowBadge { get; set; }

    /// <summary> Optional flag to determine whether or not to show the avatar version of the student image. Default is true. </summary>
    [Parameter]
    public bool ShowAvatar { get; set; } = true;

    #endregion
    #region Properties

    /// <summary> Holds whether or not we have loaded the page during first render, to determine if the avatar image is to be shown. </summary>
    bool _pageLoaded = true;

    #endregion
    #region Events

    protected override void OnAfterRender(bool firstRender)
    {
        // Updating the _pageLoaded boolean to be true after the first render
        if (firstRender)
        {
            _pageLoaded = true;
        }
    }

    /// <summary>
    /// Runs on every parameter update, so a null Student throws on each update, not only the first.
    /// </summary>
    protected override void OnParametersSet()
    {
        if (Student is null)
        {
            throw new ArgumentNullException("Student is required for this component.");
        }

        // With no photo, the avatar is always allowed, even if the parent passed ShowAvatar as
        // false.
        if (string.IsNullOrEmpty(Student?.Photo))
        {
            ShowAvatar = true;
        }
    }

    #endregion
    #region Rendering

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "student-card-header--container");

        builder.OpenElement(2, "div");
        // A photo takes precedence. The avatar appears only when there is no photo and both names
        // are non-empty. Otherwise the first div stays empty, which keeps the name block in the
        // same position.
        if (!string.IsNullOrEmpty(Student?.Photo))
        {
            builder.OpenElement(3, "img");
            builder.AddAttribute(4, "class", "student-card-header-photo-img");
            builder.AddAttribute(5, "src", Student?.Photo);
            builder.AddAttribute(6, "alt", Student?.FirstName);
            builder.CloseElement();
        }
        else if (_pageLoaded && ShowAvatar
                 && !string.IsNullOrEmpty(Student?.FirstName)
                 && !string.IsNullOrEmpty(Student?.LastName))
        {
            builder.OpenElement(7, "renrira-avatar");
            builder.AddAttribute(8, "class", "student-card-header-card-avatar");
            // Avatar text is the full name, shortened to two letters by letter-count.
            builder.AddAttribute(9, "text", Student?.FullName ?? "");
            builder.AddAttribute(10, "letter-count", "2");
            // Added with no value, so it renders as a present boolean-style attribute.
            builder.AddAttribute(11, "auto-color");
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "display-flex--space-between");

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "student-card-header--name-container");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "card-firstname-lbl tyl-typography tyl-typography--headline4");
        builder.AddContent(19, Student?.FirstName);
        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "card-lastname-lbl tyl-typography tyl-typography--headline4");
        builder.AddContent(23, Student?.LastName);
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "student-card-header--badge-container");
        // The badge decides for itself whether to render, so nothing appears here unless the
        // student is opted out.
        builder.OpenComponent<StudentOptOutBadge>(27);
        builder.AddComponentParameter(28, "Student", Student);
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        // The ::part rule reaches into the avatar's shadow root so its inner element fills the
        // 60px box set by the class above.
        builder.AddMarkupContent(30, "<style>\n    .student-card-header--container{\n        display: flex;\n        padding: 8px 0;\n        justify-content: flex-start;\n        align-items: center;\n    }\n    \n    .student-card-header-photo-img{\n        height: 60px;\n        width: 60px;\n        border-radius: 3px;\n        object-fit: cover;\n        object-position: center;\n    }\n    \n    .student-card-header--name-container\n    {\n        display: flex;\n        justify-content: flex-start;\n        row-gap: 4px;\n        flex-wrap: wrap;\n        align-items: center;\n        margin-left: 16px;\n    }\n\n    .card-firstname-lbl{\n        padding-right: 5px;\n    }\n\n    .student-card-header-card-avatar{\n        height:60px;\n        width: 60px;\n    }\n\n    /* part allows changes to shadow dom \"parts\" */\n    renrira-avatar::part(root){\n        width: 100%;\n        height: 100%;\n        font-size: 1.25em;\n    }\n    \n    .display-flex--space-between{\n        display: flex;\n        justify-content: space-between;\n        width: 100%;\n    }\n    \n</style>");
    }

    #endregion
}
