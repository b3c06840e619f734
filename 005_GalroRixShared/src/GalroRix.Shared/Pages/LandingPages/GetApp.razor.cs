/*
 * Sends a visitor to the right mobile app store listing, or lets them choose one when that cannot
 * be decided. OnInitializedAsync reads the user agent from IDeviceSettings and navigates straight
 * to a store listing if it finds "android" or "apple". Otherwise it sets UnableToDetect, and
 * BuildRenderTree shows both store badges and a button that loads the web login.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using GalroRix.Shared.Components.LandingComponents;
using GalroRix.Shared.Interfaces;
using AlreMex.Components;
using ButtonType = AlreMex.ButtonType;

namespace GalroRix.Shared.Pages.LandingPages;

/// <summary>
/// GetApp
/// </summary>
[Authorize]
[AllowAnonymous]
[Route("/GetApp")]
public class GetApp : ComponentBase
{
    [Inject] private NavigationManager NavigationManger { get; set; } = null!;
    [Inject] private IDeviceSettings DeviceSettings { get; set; } = null!;

    /// <summary>
    /// Set to true only when neither substring matches. It stays false while the user agent is
    /// being awaited, so the render made during that wait shows the redirecting message.
    /// </summary>
    private bool UnableToDetect { get; set; } = false;

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!UnableToDetect)
        {
            builder.AddMarkupContent(0, "<div style=\"text-align: center; margin: 35px;\"><img width=\"250\" src=\"https://cdn.forge.renvanor.com/v1/images/spot-hero/launch-spot-hero.svg\" alt=\"Bringing you to the app\">\n        <h1>Redirecting you to the app store...</h1></div>");
            return;
        }

        // Fallback view: an image, a heading and text, then a row of the two store badges, then
        // the web button.
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "style", "text-align: center; margin: 35px;");
        builder.AddMarkupContent(3, "<img width=\"250\" src=\"https://cdn.forge.renvanor.com/v1/images/spot-hero/general-empty-state-spot-hero.svg\" alt=\"Unable to find where to go\">\n        ");
        builder.AddMarkupContent(4, "<h1>We were unable to detect what platform you are on, but that's okay!</h1>\n        ");
        builder.AddMarkupContent(5, "<p>We were unable to detect where to bring you, but you can still select where to go!</p>\n        ");

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "style", "display: inline-flex; align-items:  center; align-content:  center; gap:  16px;");
        builder.OpenComponent<AndroidAppStoreBadge>(8);
        builder.CloseComponent();
        builder.OpenComponent<AppleAppStoreBadge>(9);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "style", "margin-top: 10px;");
        builder.OpenComponent<RenriraButton>(12);
        builder.AddComponentParameter(13, "ButtonType", ButtonType.Raised);
        // The click runs ContinueOnWeb, which leaves this page for the web login.
        builder.AddComponentParameter(14, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, ContinueOnWeb));
        builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(content => content.AddContent(16, "Continue on Web")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        var userAgent = await DeviceSettings.GetUserAgent();
        // Android is tested first, so a user agent containing both substrings goes to the Android
        // listing.
        if (userAgent.Contains("android"))
        {
            NavigationManger.NavigateTo("https://play.google.com/store/apps/details?id=com.renvanor.galrorix");
        }
        else if (userAgent.Contains("apple"))
        {
            NavigationManger.NavigateTo("https://apps.apple.com/us/app/my-ride-k-12/id6443848115");
        }
        else
        {
            UnableToDetect = true;
        }
    }

    private void ContinueOnWeb(MouseEventArgs args)
    {
        // Passing true for forceLoad makes the browser fully load /login instead of routing to it
        // on the client.
        NavigationManger.NavigateTo("/login", true);
    }
}
