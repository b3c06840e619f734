/*
 * Renders a dialog heading inside a RenriraToolbar that shortens long titles, plus a RenriraCard
 * popup that shows the full title on request. OnInitialized calls FormatTitle once to fill
 * _formattedTitle and _titleIsTruncated. Clicking the heading calls ShowFullTitle, which opens the
 * popup only for a truncated title, and the popup's Close button clears the flag again. The popup
 * card is always in the tree; only its CSS class switches between visible and the display:none
 * "hide" class.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using AlreMex;

namespace GalroRix.Shared.Components;

[Authorize]
public class DialogTitle : ComponentBase
{
    [Parameter][DataType(DataType.Text)] public string? Title { get; set; }
    /// <summary>
    /// Holds the text shown in the heading. It stays empty until OnInitialized runs.
    /// </summary>
    private string _formattedTitle { get; set; } = "";
    /// <summary>
    /// The number of characters kept before "..." is appended.
    /// </summary>
    private int MAX_TITLE_LENGTH = 30;
    private bool _showFullTitlePopup;
    /// <summary>
    /// Only FormatTitle sets this flag, and nothing here resets it to false.
    /// </summary>
    private bool _titleIsTruncated;

    /// <summary>
    /// Formatting runs only once, at initialization. A Title passed later by a re-rendering parent
    /// does not update _formattedTitle, but the tooltip and popup body read Title directly. A null
    /// Title is treated as empty.
    /// </summary>
    protected override void OnInitialized()
    {
        FormatTitle(Title ?? "");
    }

    private void FormatTitle(string title)
    {
        // For example, a 35-character title exceeds 30, so the heading shows its first 30
        // characters plus "..." (33 in all). A title of exactly 30 characters is kept whole.
        if (title.Length > MAX_TITLE_LENGTH)
        {
            _formattedTitle = title[..MAX_TITLE_LENGTH] + "...";
            _titleIsTruncated = true;
            return;
        }

        _formattedTitle = title;
    }

    private void ShowFullTitle()
    {
        if (_titleIsTruncated)
        {
            // This is true unless Title itself equals its first 30 characters followed by "...",
            // for example a 33-character title already ending in "...". The event callback
            // re-renders the component afterwards, which applies the new class.
            _showFullTitlePopup = _formattedTitle != Title;
        }
    }
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::AlreMex.Components.RenriraToolbar>(0);
        __builder.AddAttribute(1, "StartContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenElement(2, "h1");
            __builder2.AddAttribute(3, "class", "tyl-typography--title tyl-typography dialog--title");
            // The title attribute gives the full, untruncated text as a browser tooltip.
            __builder2.AddAttribute(4, "title", Title);
            __builder2.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(5, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ShowFullTitle));
            // Falls back to the raw Title only when the formatted text is null or empty.
            if (_formattedTitle?.Length > 0)
            {
                __builder2.AddContent(6, _formattedTitle);
            }
            else
            {
                __builder2.AddContent(7, Title);
            }
            __builder2.CloseElement();
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(8, "\n\n");
        __builder.OpenComponent<global::AlreMex.Components.RenriraCard>(9);
        __builder.AddAttribute(10, "HasPadding", true);
        // The popup's visibility depends only on this class string; the card itself is never
        // removed from the tree.
        __builder.AddAttribute(11, "Class", _showFullTitlePopup ? "mini-popup tyl-typography": "hide mini-popup tyl-typography");
        __builder.AddAttribute(12, "BodyContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenElement(13, "div");
            __builder2.AddContent(14, Title);
            __builder2.CloseElement();
        }
        ));
        __builder.AddAttribute(15, "FooterContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<global::AlreMex.Components.RenriraButton>(16);
            __builder2.AddAttribute(17, "Identifier", "dialog--title-close-button");
            __builder2.AddAttribute(18, "Class", "button-full-width mx-2");
            __builder2.AddAttribute(19, "ButtonType", ButtonType.Full);
            // A callback created with this component as receiver re-renders the component after
            // the lambda runs, so clearing the flag hides the popup without an explicit
            // StateHasChanged.
            __builder2.AddAttribute(20, "OnClickCallback", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => _showFullTitlePopup = false));
            __builder2.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                __builder3.AddContent(22, "Close");
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(23, "\n\n");
        __builder.AddMarkupContent(24, "<style>\n    .mini-popup{\n        position: absolute;\n        top: 0;\n        right: 0;\n        z-index: 1000;\n        \n    }\n\n    .hide {\n        display: none;\n    }\n</style>");
    }
}
