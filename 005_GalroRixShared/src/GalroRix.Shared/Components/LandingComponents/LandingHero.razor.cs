/*
 * Renders the landing page hero: a localized headline and subheadline, the Android and Apple store
 * badges, a looping muted banner video given as raw markup, and a style block for its subtitle
 * button. After the first render it asks the injected device settings to start the video. The
 * video tag has no autoplay attribute, and the element must already be in the DOM before any call
 * can act on it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class LandingHero : ComponentBase
{
    /// <summary>
    /// Raw HTML for AddMarkupContent. The image and plain text inside the video tag are fallback
    /// content, shown only by browsers that cannot play the video.
    /// </summary>
    private const string HeroVideo =
        "<video id=\"video-hero-tag\" loop muted playsinline style=\"width:100%;\">" +
        "<source src=\"videos/bus_banner_actual2.mp4\" type=\"video/mp4\">" +
        "<img src=\"images/landing/bus_banner.png\" alt=\"bus banner\" style=\"width:100%;\">" +
        " Your browser does not support the video tag. " +
        "<div id=\"video-controls\" class=\"controls\" data-state=\"hidden\" style=\"z-index:10000;\">" +
        "<button id=\"subtitles\" type=\"button\" data-state=\"subtitles\">CC</button></div>" +
        "</video>";

    /// <summary>
    /// Raw style block emitted after the hero div. font-size is declared twice, so a browser that
    /// ignores rem keeps the 16px value.
    /// </summary>
    private const string SubtitleButtonStyle = """
        <style>
            .controls button[data-state="subtitles"] {
                height: 85%;
                text-indent: 0;
                font-size: 16px;
                font-size: 1rem;
                font-weight: bold;
                color: var(--mdc-theme-text-icon-on-light);
                background: var(--mdc-theme-primary);
                border-radius: 2px;
                z-index: 10000;
            }
        </style>
        """;

    private IJSObjectReference? module;

    [Inject]
    private IDeviceSettings DeviceSettings { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "get-started--hero");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "get-started--hero--tagline");
        builder.OpenElement(4, "h1");
        builder.AddAttribute(5, "class", "tyl-typography--headline1");
        builder.AddContent(6, Loc["LandingHeroTagLine"]);
        builder.CloseElement();
        builder.OpenElement(7, "p");
        builder.AddAttribute(8, "class", "tyl-typography--headline4");
        builder.AddContent(9, Loc["LandingHeroSubTagLine"]);
        builder.CloseElement();
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "get-started--hero--app-store-badges");
        builder.OpenComponent<AndroidAppStoreBadge>(12);
        builder.CloseComponent();
        builder.OpenComponent<AppleAppStoreBadge>(13);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(14, HeroVideo);
        builder.CloseElement();
        // This sits outside the hero div as a sibling, so the component renders two top-level
        // nodes.
        builder.AddMarkupContent(15, SubtitleButtonStyle);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Guarded by firstRender so later re-renders never restart the video; the base call runs
        // afterwards.
        if (firstRender) await DeviceSettings.PlayLandingPageVideoAsync();
        await base.OnAfterRenderAsync(firstRender);
    }
}
