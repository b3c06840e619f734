using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class LandingFooter : ComponentBase
{
    [Inject]
    private IDeviceSettings DeviceSettings { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; }  = null!;
    
    [Inject]
    TimeProvider TimeProvider { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "get-started--footer");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "footer-content");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "links-container");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "footer-links");

        builder.OpenElement(8, "h1");
        // Raw markup; the trailing space separates the image from the localized app name added
        // next.
        builder.AddMarkupContent(9, "<img src=\"images/landing/GalroRix AppIcon.svg\" alt=\"My Ride K-12 logo\" class=\"footer-logo\"> ");
        builder.AddContent(10, Loc["LandingGalroRix"]);
        builder.AddContent(11, " ");
        builder.AddContent(12, Loc["App"]);
        builder.CloseElement();

        builder.OpenElement(13, "ul");

        builder.OpenElement(14, "li");
        builder.OpenElement(15, "h3");
        builder.AddContent(16, Loc["Copyright"]);
        builder.AddContent(17, " ");
        // This is the UTC year, so in the hours around New Year it can differ from the visitor's
        // local calendar.
        builder.AddContent(18, TimeProvider.GetUtcNow().Year);
        builder.AddContent(19, " - ");
        builder.AddContent(20, ExternalLink("https://www.renvanor.com", "RenvaNornologies"));
        builder.CloseElement();
        builder.OpenElement(21, "h4");
        // The third argument is raw HTML appended inside the anchor after the localized text, so
        // the icon becomes part of the link.
        builder.AddContent(22, ExternalLink("https://forge.renvanor.com/", "DesignedWithForge",
            " <img class=\"forge-icon\" src=\"https://cdn.forge.renvanor.com/v1/icons/svg/custom/forge_logo.svg\" height=\"20\" width=\"20\" alt=\"Forge Logo\">"));
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(23, "li");
        builder.AddContent(24, ExternalLink("https://www.renvanor.com/products/student-transportation/my-ride-k-12?utm_source=other&utm_medium=collateral&utm_campaign=2025_SCH_GalroRix_Demo", "LandingAreYouADistrict"));
        builder.CloseElement();

        builder.OpenElement(25, "li");
        builder.AddContent(26, ExternalLink("https://www.renvanor.com/privacy", "LandingFooterPrivacyPolicy"));
        builder.CloseElement();

        builder.OpenElement(27, "li");
        builder.AddContent(28, ExternalLink("https://www.renvanor.com/terms", "LandingFooterTerms"));
        builder.CloseElement();

        builder.CloseElement();

        // Inserted verbatim as markup rather than through the builder, so nothing in it is
        // encoded.
        builder.AddMarkupContent(29, "<h1><a href=\"https://renvanor.com\" target=\"_blank\" title=\"Northbeam Systems Website\"><img src=\"images/landing/ixrolia_logo_white.svg\" alt=\"Northbeam Systems logo\" class=\"footer-ixrolia-logo\"></a></h1>");

        // Closes footer-links and then links-container, so the download block below sits beside
        // the links inside footer-content.
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "footer--download");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "get-started--footer--download--qr-code");
        // The QR code and badge components are opened without parameters, so each one is
        // self-contained.
        builder.OpenComponent<LandingFooterQrCode>(34);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "footer--download--badges");
        builder.OpenComponent<AppleAppStoreBadge>(37);
        builder.CloseComponent();
        builder.OpenComponent<AndroidAppStoreBadge>(38);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Returns a fragment rendered later. The title attribute needs a plain string, hence the cast,
    /// while AddContent takes the LocalizedString and renders its text. Markup is appended whenever
    /// trailingMarkup is non-null, so an empty string still adds an empty markup frame.
    /// </summary>
    private RenderFragment ExternalLink(string href, string textKey, string? trailingMarkup = null) => builder =>
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "href", href);
        builder.AddAttribute(2, "target", "_blank");
        builder.AddAttribute(3, "title", (string)Loc[textKey]);
        builder.AddContent(4, Loc[textKey]);
        if (trailingMarkup is not null)
        {
            builder.AddMarkupContent(5, trailingMarkup);
        }
        builder.CloseElement();
    };

    /// <summary>
    /// NavigateTo with an absolute external address leaves the app rather than routing inside it.
    /// </summary>
    private void TermsOfUseCallback()
     => NavigationManager.NavigateTo(@"https://www.renvanor.com/terms");

    private void PrivacyPolicyCallback()
     => NavigationManager.NavigateTo(@"https://www.renvanor.com/privacy");
}
