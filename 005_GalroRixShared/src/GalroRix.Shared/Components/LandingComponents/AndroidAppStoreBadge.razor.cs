/*
 * Renders a link badge that opens the app's Google Play listing in a new tab, built in code rather
 * than in markup.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GalroRix.Shared.Components.LandingComponents;


[Authorize]
public class AndroidAppStoreBadge : ComponentBase
{
    private const string PlayStoreUrl = "https://play.google.com/store/apps/details?id=com.renvanor.galrorix";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so the renderer can match frames between renders;
        // keep each one unique and unchanged.
        builder.OpenElement(0, "a");
        builder.AddAttribute(1, "class", "app-store-badge");
        builder.AddAttribute(2, "href", PlayStoreUrl);
        builder.AddAttribute(3, "target", "_blank");
        builder.AddAttribute(4, "title", "Get it on Google Play");
        builder.AddMarkupContent(5, "<img src=\"images/landing/google_play_badge.svg\" alt=\"Get it on Google Play\" height=\"54\">");
        builder.CloseElement();
    }
}
