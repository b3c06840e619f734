/*
 * Renders the landing page's features strip: three nested wrapper divs around four feature cards.
 * Each card has a localized title, a localized description and a fixed-width icon loaded from an
 * external image address. BuildRenderTree supplies the keys and addresses, and FeatureItem turns
 * each set into a card fragment. Adding a card means one more FeatureItem call with the next free
 * sequence number.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class LandingFeatures : ComponentBase
{
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    /// <summary>
    /// The outer div carries the same string as both id and class, so an in-page anchor and a
    /// stylesheet selector can both reach it.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "get-started--features");
        builder.AddAttribute(2, "class", "get-started--features");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "get-started--features1");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "get-started--features1--items");

        builder.AddContent(7, FeatureItem("LandingFeaturesRealTimeTracking", "LandingFeaturesRealTimeTrackingDesc",
            "https://cdn.forge.renvanor.com/v1/images/spot/map-2-spot.svg", "map"));
        builder.AddContent(8, FeatureItem("LandingFeaturesNotifications", "LandingFeaturesNotificationsDesc",
            "https://cdn.forge.renvanor.com/v1/images/spot/notifications-spot.svg", "notifications"));
        builder.AddContent(9, FeatureItem("LandingFeaturesSecurity", "LandingFeaturesSecurityDesc",
            "https://cdn.forge.renvanor.com/v1/images/spot/personalized-spot.svg", "personalized"));
        builder.AddContent(10, FeatureItem("LandingFeaturesMessages", "LandingFeaturesMessagesDesc",
            "https://cdn.forge.renvanor.com/v1/images/spot/mail-spot.svg", "mail"));

        // These three closes match the three divs opened above, in reverse order; each close must
        // pair with exactly one open.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The image address and alt text go in as attributes, which Blazor encodes, so unlike the raw
    /// markup used in other landing components any string is acceptable here. The inline width
    /// keeps every icon at 100 pixels whatever the source image size.
    /// </summary>
    private RenderFragment FeatureItem(string titleKey, string descriptionKey, string imageUrl, string imageAlt) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "features1--item");
        builder.OpenElement(2, "h3");
        builder.AddContent(3, Loc[titleKey]);
        builder.CloseElement();
        builder.OpenElement(4, "p");
        builder.AddContent(5, Loc[descriptionKey]);
        builder.CloseElement();
        builder.OpenElement(6, "img");
        builder.AddAttribute(7, "src", imageUrl);
        builder.AddAttribute(8, "alt", imageAlt);
        builder.AddAttribute(9, "style", "width: 100px;");
        builder.CloseElement();
        builder.CloseElement();
    };
}
