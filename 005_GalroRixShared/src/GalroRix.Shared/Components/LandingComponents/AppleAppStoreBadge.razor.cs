/*
 * Renders a link badge that opens the app's App Store listing in a new tab, with the badge image
 * 54 pixels high.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class AppleAppStoreBadge : ComponentBase
{
    private const string AppStoreUrl = "https://apps.apple.com/us/app/my-ride-k-12/id6443848115";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "class", "app-store-badge");
        builder.AddAttribute(2, "href", AppStoreUrl);
        builder.AddAttribute(3, "target", "_blank");
        builder.AddAttribute(4, "title", "Download on the App Store");
        // The image is inserted as raw markup, so its alt text is not localized; it repeats the
        // link title.
        builder.AddMarkupContent(5, "<img src=\"images/landing/apple_app_store_badge.svg\" alt=\"Download on the App Store\" height=\"54\">");
        builder.CloseElement();
    }
}
