/*
 * Renders a landing page with two choices: search for a school or search for a transportation
 * route. BuildRenderTree builds the markup directly on the builder, using the shared scope
 * attribute and localized strings from Loc. The page has a page title, a toolbar heading, two
 * headed sections with helper text, an image and a button, and a divider between the sections.
 * Each button's click callback calls a handler that asks NavigationManager to move to the matching
 * search page.
 */
using GalroRix.Resources;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages;

/// <summary>
/// Reachable at /searchlanding, and only for a user who passes authorization.
/// </summary>
[Route("/searchlanding")]
[Authorize]
public class SearchLanding : ComponentBase
{
    /// <summary>
    /// Added without a value to every rendered element so that scoped styles match. The same text
    /// is also written literally inside both raw img markup strings, so changing it here leaves
    /// those images unmatched.
    /// </summary>
    private const string ScopeAttribute = "b-i07xaisf66";

    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IStringLocalizer<AppStrings> Loc { get; set; }

    /// <summary>
    /// Sequence numbers are fixed literals in source order because the renderer uses them to match
    /// frames between renders. They must never be computed at runtime, and a newly inserted node
    /// needs its own unused number.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "searchlanding--body");
        builder.AddAttribute(2, "slot", "body");
        builder.AddAttribute(3, ScopeAttribute);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "tyl-content h-85");
        builder.AddAttribute(6, ScopeAttribute);

        builder.OpenComponent<PageTitle>(7);
        // The fragment receives its own builder, but its sequence numbers still continue the outer
        // numbering.
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(title =>
        {
            title.AddContent(9, Loc["searchLandingTitle"]);
        }));
        builder.CloseComponent();
        // Whitespace-only markup keeps the same spacing between elements as the rendered template.
        builder.AddMarkupContent(10, "\n        \n        ");

        builder.OpenComponent<RenriraToolbar>(11);
        builder.AddComponentParameter(12, "Slot", "body-header");
        builder.AddAttribute(13, "StartContent", (RenderFragment)(header =>
        {
            header.OpenElement(14, "h1");
            header.AddAttribute(15, "id", "searchlanding-title-lbl");
            header.AddAttribute(16, "class", "tyl-typography--headline5");
            header.AddAttribute(17, ScopeAttribute);
            header.AddContent(18, Loc["searchLandingTitle"]);
            header.CloseElement();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(19, "\n\n        ");

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "id", "searchlanding--find-school-container");
        builder.AddAttribute(22, "class", "tyl-content-container__v1 h-100");
        builder.AddAttribute(23, ScopeAttribute);

        builder.OpenElement(24, "h3");
        builder.AddAttribute(25, ScopeAttribute);
        builder.AddContent(26, Loc["searchLandingFindYourSchool"]);
        builder.CloseElement();
        builder.AddMarkupContent(27, "\n            ");

        builder.OpenElement(28, "p");
        builder.AddAttribute(29, ScopeAttribute);
        builder.AddContent(30, Loc["searchLandingSchoolHelper"]);
        builder.CloseElement();
        // Raw markup is inserted as written, without encoding, so the image and its scope
        // attribute go straight into the output.
        builder.AddMarkupContent(31, "\n            <img src=\"https://cdn.forge.tylertech.com/v1/images/spot/school-spot.svg\" class=\"search-spot-images\" alt=\"school-spot\" b-i07xaisf66>\n            ");

        builder.OpenComponent<RenriraButton>(32);
        builder.AddComponentParameter(33, "Identifier", "schoollanding-schoolsearch-btn");
        builder.AddComponentParameter(34, "ButtonType", ButtonType.Unelevated);
        // Creating the callback with this as receiver makes the component re-render after the
        // handler runs.
        builder.AddComponentParameter(35, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, OpenSchoolSearch));
        builder.AddAttribute(36, "ChildContent", (RenderFragment)(button =>
        {
            button.AddContent(37, Loc["searchLandingSchoolSearchBtn"]);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(38, "\n            \n            ");

        builder.OpenElement(39, "div");
        builder.AddAttribute(40, "id", "searchlanding--divider-container");
        builder.AddAttribute(41, ScopeAttribute);
        builder.OpenComponent<RenriraDivider>(42);
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(43, "\n            \n            ");

        builder.OpenElement(44, "h3");
        builder.AddAttribute(45, ScopeAttribute);
        builder.AddContent(46, Loc["searchLandingFindYourRoute"]);
        builder.CloseElement();
        builder.AddMarkupContent(47, "\n            ");

        builder.OpenElement(48, "p");
        builder.AddAttribute(49, ScopeAttribute);
        builder.AddContent(50, Loc["searchLandingRouteHelper"]);
        builder.CloseElement();
        builder.AddMarkupContent(51, "\n            <img src=\"https://cdn.forge.tylertech.com/v1/images/spot/map-2-spot.svg\" class=\"search-spot-images\" alt=\"map-spot\" b-i07xaisf66>\n            ");

        builder.OpenComponent<RenriraButton>(52);
        builder.AddComponentParameter(53, "Identifier", "schoollanding-transsearch-btn");
        builder.AddComponentParameter(54, "ButtonType", ButtonType.Unelevated);
        builder.AddComponentParameter(55, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, OpenTransportationSearch));
        builder.AddAttribute(56, "ChildContent", (RenderFragment)(button =>
        {
            button.AddContent(57, Loc["searchLandingRouteSearchBtn"]);
        }));
        builder.CloseComponent();

        // Closes the find-school container, the content div and the body div, innermost first.
        // Every OpenElement needs exactly one matching close, or the tree is unbalanced.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Navigates within the app without forcing a full page reload.
    /// </summary>
    private void OpenSchoolSearch(MouseEventArgs args)
    {
        NavigationManager.NavigateTo("/schoolsearch");
    }

    /// <summary>
    /// Same navigation as the school button, but to the transportation search route.
    /// </summary>
    private void OpenTransportationSearch(MouseEventArgs args)
    {
        NavigationManager.NavigateTo("/transportationsearch");
    }
}
