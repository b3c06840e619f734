/*
 * Public landing page served at both "/" and "/get-started" inside LandingLayout. It wraps five
 * landing section components in three nested divs; the middle div carries the
 * get-started--container class. The order they are opened in here is the order they appear down
 * the page.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GalroRix.Shared.Components.LandingComponents;
using GalroRix.Shared.Extensions;
using AlreMex.Components;
using ButtonType = AlreMex.ButtonType;

namespace GalroRix.Shared.Pages.LandingPages;

/// <summary>
/// GetStarted
/// </summary>
[Authorize]
[AllowAnonymous]
[Route("/")]
[Route("/get-started")]
[Layout(typeof(LandingLayout))]
public class GetStarted : ComponentBase
{
    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "get-started--container");
        builder.OpenElement(3, "div");

        builder.OpenComponent<LandingHero>(4);
        builder.CloseComponent();
        builder.OpenComponent<LandingFeatures>(5);
        builder.CloseComponent();
        builder.OpenComponent<LandingFeatureArticles>(6);
        builder.CloseComponent();
        builder.OpenComponent<LandingTestimonials>(7);
        builder.CloseComponent();
        builder.OpenComponent<LandingDistricts>(8);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
