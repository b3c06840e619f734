/*
 * Renders a person's first and last name beside either a photo or, when there is none, an initials
 * avatar. Inline styles follow that size both at 60 pixels and lay the names out in a wrapping
 * row. Parameters are validated each time they are set, and that step also decides whether the
 * avatar is allowed.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using AlreMex;

namespace GalroRix.Shared.Components;

[Authorize]
public class UserNameAndAvatar : ComponentBase
{
    [Parameter, EditorRequired]
    public string FirstName { get; set; }
    [Parameter, EditorRequired]
    public string LastName { get; set; }
    [Parameter]
    public bool ShowAvatar { get; set; } = true;
    [Parameter]
    public string Photo { get; set; } = "";

    /// <summary>
    /// This starts true and is only ever set true again after the first render, so it never blocks
    /// the avatar.
    /// </summary>
    private bool _pageLoaded = true;

    protected override void OnAfterRender(bool firstRender)
    {
        if (firstRender)
        {
            _pageLoaded = true;
        }
    }

    protected override void OnParametersSet()
    {
        // A null for either name throws on every parameter update. Empty strings pass here and are
        // handled at render.
        if (FirstName is null || LastName is null)
        {
            throw new ArgumentNullException(nameof(FirstName), "First name and last name are required.");
        }

        // Without a photo the avatar is always enabled, overriding a false ShowAvatar from the
        // parent. With a photo, ShowAvatar has no effect because the photo branch wins.
        if (string.IsNullOrEmpty(Photo))
        {
            ShowAvatar = true;
        }
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", "una--container");
        __builder.OpenElement(2, "div");
        if (!string.IsNullOrEmpty(Photo))
        {
            __builder.OpenElement(3, "img");
            __builder.AddAttribute(4, "class", "una-photo-img");
            __builder.AddAttribute(5, "src", Photo);
            __builder.AddAttribute(6, "alt", this.FirstName);
            __builder.CloseElement();
        }
        else if (_pageLoaded && ShowAvatar && !string.IsNullOrEmpty(FirstName) && !string.IsNullOrEmpty(LastName))
        {
            __builder.OpenElement(7, "renrira-avatar");
            __builder.AddAttribute(8, "class", "una-card-avatar");
            __builder.AddAttribute(9, "text", FirstName + " " + LastName);
            // The avatar element gets the full name and is told to show two letters and pick its
            // own color.
            __builder.AddAttribute(10, "letter-count", "2");
            __builder.AddAttribute(11, "auto-color");
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(12, "\n    ");
        __builder.OpenElement(13, "div");
        __builder.AddAttribute(14, "id", "una--name-container");
        __builder.OpenElement(15, "div");
        __builder.AddAttribute(16, "class", "card-firstname-lbl tyl-typography--headline4");
        __builder.AddContent(17, this.FirstName);
        __builder.CloseElement();
        __builder.AddMarkupContent(18, "\n        ");
        __builder.OpenElement(19, "div");
        __builder.AddAttribute(20, "class", "card-lastname-lbl tyl-typography--headline4");
        __builder.AddContent(21, this.LastName);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(22, "\n\n\n");
        // These styles are global rather than scoped and are emitted with every instance. The part
        // selector reaches inside the avatar's shadow root to fill its 60-pixel box.
        __builder.AddMarkupContent(23, "<style>\n    #una--container{\n        display: flex;\n        padding: 8px 0;\n        justify-content: flex-start;\n        align-items: center;\n    }\n    \n    .una-photo-img{\n        height: 60px;\n        width: 60px;\n        border-radius: 3px;\n        object-fit: cover;\n        object-position: center;\n    }\n    \n    #una--name-container\n    {\n        display: flex;\n        justify-content: flex-start;\n        row-gap: 4px;\n        flex-wrap: wrap;\n        align-items: center;\n        margin-left: 16px;\n    }\n\n    .card-firstname-lbl{\n        padding-right: 5px;\n    }\n\n    .una-card-avatar{\n        height:60px;\n        width: 60px;\n    }\n\n    /* part allows changes to shadow dom \"parts\" */\n    renrira-avatar::part(root){\n        width: 100%;\n        height: 100%;\n        font-size: 1.25em;\n    }\n</style>");
    }
}
