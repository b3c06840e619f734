/*
 * Renders the districts block of the landing page: a localized heading, a localized question and
 * an outlined button that opens the district product page in a new tab. Each text is read from the
 * injected localizer by key, and the block's id is the target for scrolling to it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class LandingDistricts : ComponentBase
{
    private const string DistrictsUrl = "https://www.renvanor.com/products/student-transportation/my-ride-k-12?utm_source=other&utm_medium=collateral&utm_campaign=2025_SCH_GalroRix_Demo";

    /// <summary>
    /// Set by injection before the first render; the null-forgiving default only satisfies
    /// nullability.
    /// </summary>
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "get-started--districts");
        builder.AddAttribute(2, "class", "get-started--districts");
        builder.OpenElement(3, "h5");
        builder.AddAttribute(4, "class", "tyl-typography--headline5-secondary districts-title");
        // A key with no resource renders the key name itself, since IStringLocalizer returns it
        // when nothing is found.
        builder.AddContent(5, Loc["LandingDistrictsTitle"]);
        builder.CloseElement();
        builder.OpenElement(6, "p");
        builder.AddAttribute(7, "class", "tyl-typography--headline4");
        builder.AddContent(8, Loc["LandingAreYouADistrict"]);
        builder.CloseElement();
        builder.OpenElement(9, "a");
        builder.AddAttribute(10, "class", "tyl-button tyl-button--outlined");
        builder.AddAttribute(11, "href", DistrictsUrl);
        builder.AddAttribute(12, "target", "_blank");
        // The cast turns the LocalizedString into text for the attribute, while the content below
        // takes the LocalizedString itself; both read the same key.
        builder.AddAttribute(13, "title", (string)Loc["LandingLearnMore"]);
        builder.AddContent(14, Loc["LandingLearnMore"]);
        builder.CloseElement();
        builder.CloseElement();
    }
}
