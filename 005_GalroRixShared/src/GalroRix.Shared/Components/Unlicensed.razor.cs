/*
 * Shows an authorized notice for users without a license: a fixed illustration, a localized title
 * and message, and a primary button that returns to the students list.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class Unlicensed : ComponentBase
{
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }

    /// <summary>
    /// The event arguments are ignored. With forceLoad false, the move to the in-app route happens
    /// without a full page reload.
    /// </summary>
    private void GoBack(EventArgs args)
    {
        NavigationManager.NavigateTo("/mystudents", forceLoad: false);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "style", "text-align: center;");
        // The illustration is static markup loaded from a remote image host with an empty alt, so
        // it is treated as decorative. The slot attributes mark the graphic, title and message
        // regions.
        __builder.AddMarkupContent(2, "<img src=\"https://cdn.forge.renvanor.com/v1/images/spot-hero/unlicensed-app-spot-hero.svg\" slot=\"graphic\" alt style=\"width: auto; height: 150px;\">\n    ");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "slot", "title");
        __builder.AddContent(5, Loc["UnlicensedTitle"]);
        __builder.CloseElement();
        __builder.AddMarkupContent(6, "\n    ");
        __builder.OpenElement(7, "p");
        __builder.AddAttribute(8, "slot", "message");
        __builder.AddContent(9, Loc["UnlicensedMessage"]);
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\n    ");
        __builder.OpenComponent<RenriraButton>(11);
        // Primary styling is passed as a nullable button type, matching the parameter's declared
        // type.
        __builder.AddComponentParameter(12, "ButtonType", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AlreMex.ButtonType?>((AlreMex.ButtonType?)ButtonType.Primary));
        __builder.AddComponentParameter(13, "OnClickCallback", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, GoBack)));
        // The button label is supplied as child content and looked up through the localizer on
        // each render.
        __builder.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.AddContent(15, Loc["UnlicensedButton"]);
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
