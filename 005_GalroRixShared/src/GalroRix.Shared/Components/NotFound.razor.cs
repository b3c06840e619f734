/*
 * Renders a not-found page with an external error illustration, a localized title and message, and
 * a full-width RenriraButton whose click navigates to /mystudents. All text comes from AppStrings
 * keys, so a missing translation shows the key name. Page-wide style rules lay the content out
 * with flexbox inside a 500px minimum height.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using AlreMex;

namespace GalroRix.Shared.Components;

[Authorize]
public class NotFound : ComponentBase
{
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IStringLocalizer<AppStrings> Loc { get; set; }
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", "not-found--page");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "tyl-typography");
        __builder.AddMarkupContent(4, "<img src=\"https://cdn.forge.tylertech.com/v1/images/spot-hero/404-error-spot-hero.svg\" slot=\"graphic\" alt style=\"width: auto; height: 150px;\">\n        ");
        __builder.OpenElement(5, "div");
        __builder.AddAttribute(6, "slot", "title");
        __builder.AddContent(7, Loc["NotFoundTitle"]);
        __builder.CloseElement();
        __builder.AddMarkupContent(8, "\n        ");
        __builder.OpenElement(9, "p");
        __builder.AddAttribute(10, "slot", "message");
        __builder.AddContent(11, Loc["NotFoundMessage"]);
        __builder.CloseElement();
        __builder.AddMarkupContent(12, "\n        ");
        __builder.OpenComponent<global::AlreMex.Components.RenriraButton>(13);
        __builder.AddAttribute(14, "ButtonType", ButtonType.Full);
        __builder.AddAttribute(15, "StartIcon", "directions");
        // GoBack takes EventArgs, and this method group converts to the MouseEventArgs callback
        // type because MouseEventArgs derives from EventArgs. GoBack does not use the argument.
        __builder.AddAttribute(16, "OnClickCallback", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, GoBack));
        __builder.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(18, Loc["NotFoundBackButton"]);
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(19, "\n\n");
        // The auto vertical margins on the inner div center it vertically inside the flex
        // container, with 48px on each side.
        __builder.AddMarkupContent(20, "<style>\n    #not-found--page{\n        display: flex;\n        text-align: center;\n        min-height: 500px;\n    }\n    \n    #not-found--page > div{\n        margin: auto 48px;\n    }\n</style>");
    }

    private void GoBack(EventArgs args)
    {
        // Navigates to a fixed route wherever the user came from. forceLoad false keeps this a
        // client-side navigation, and replace false adds a new history entry.
        NavigationManager.NavigateTo("/mystudents", false, false);
    }
}
