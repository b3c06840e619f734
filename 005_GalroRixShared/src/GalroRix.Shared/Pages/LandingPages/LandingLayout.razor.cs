/*
 * Layout for the landing pages, built from a page scaffold with a header navigation bar, the
 * routed page body, a modal left drawer and a footer. The scaffold sits inside a
 * CustomErrorBoundary, so an exception in its content is replaced by a localized error message.
 * Two flags drive re-renders. _open shows or hides the drawer and is changed by the navigation's
 * callback and by the drawer closing itself. _isLoggedIn is worked out once after the first render
 * from the OIDC user record in session storage, and it switches the drawer's account items. A
 * language dialog is rendered alongside and opened by its string identifier.
 */
using System.Text.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using GalroRix.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Components.LandingComponents;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using Microsoft.IdentityModel.JsonWebTokens;
using AlreMex;
using AlreMex.Components;
using ButtonType = AlreMex.ButtonType;

namespace GalroRix.Shared.Pages.LandingPages;

[Authorize]
public class LandingLayout : LayoutComponentBase
{
    /// <summary>
    /// Filled by the reference capture on the boundary; RenderError reads the caught exception from
    /// it.
    /// </summary>
    private CustomErrorBoundary? errorBoundary;
    [Inject] private IDeviceSettings DeviceSettings { get; set; } = null!;
    [Inject] private IJSRuntime JsRuntime { get; set; } = null!;
    [Inject] private IConfiguration Configuration { get; set; } = null!;
    [Inject] private RenriraDialog RenriraDialog { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    /// <summary>
    /// Starts false, so the first render always shows the logged-out Log in and Sign up items until
    /// OnAfterRenderAsync finds an unexpired access token.
    /// </summary>
    private bool _isLoggedIn { get; set; } = false;
    /// <summary>
    /// Passed to the drawer as Open. The drawer's closed callback resets it so that the next toggle
    /// opens the drawer instead of needing two clicks.
    /// </summary>
    private bool _open { get; set; } = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The apple-itunes-app meta tag lets iOS Safari offer a banner for the store app. Its app
        // id has to stay in step with the store link used in GetApp.
        builder.AddMarkupContent(0, "<meta name=\"apple-itunes-app\" content=\"app-id=6443848115, app-argument=https://apps.apple.com/us/app/my-ride-k-12/id6443848115\">\n\n\n\n\n");
        builder.OpenComponent<SkipToMainContent>(1);
        builder.CloseComponent();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "id", "landing--main-content--container");
        builder.AddAttribute(4, "class", "tyl-typography");
        builder.OpenElement(5, "div");
        builder.OpenComponent<CustomErrorBoundary>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderScaffold);
        // The exception argument is ignored. RenderError gets the message through the captured
        // errorBoundary instead.
        builder.AddAttribute(8, "ErrorContent", (RenderFragment<Exception>)(_ => RenderError));
        builder.AddComponentReferenceCapture(9, component => errorBoundary = (CustomErrorBoundary)component);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenComponent<RenriraDialogTemplate>(10);
        // This identifier must match the string passed to OpenDialogAsync in
        // HandleOpenLanguageChangeDialog, or the dialog will not open.
        builder.AddComponentParameter(11, "Identifier", "language-dialog");
        builder.AddComponentParameter(12, "Title", Loc["SettingsLanguageSelect"].Value);
        builder.AddAttribute(13, "BodyContent", (RenderFragment)(body =>
        {
            body.OpenElement(14, "div");
            body.AddAttribute(15, "class", "language-dialog--body");
            body.OpenComponent<LandingLanguageSelect>(16);
            body.CloseComponent();
            body.CloseElement();
        }));
        builder.CloseComponent();

        // Styles the shadow parts of the dialog, select, popup and list items with a dark
        // background and white text, so the language dialog's controls can be read.
        builder.AddMarkupContent(17, "<style>\n    renrira-dialog::part(surface){\n        background-color: #212121;\n        color: white;\n        text-align: center;\n    }\n    \n    renrira-select::part(icon),\n    renrira-select::part(text),\n    renrira-select::part(label),\n    renrira-select::part(outline){\n        color: white;;\n        border-color: white;;\n    }\n    \n    renrira-popup::part(root){\n        \n        background-color: #212121;\n    }\n    \n    renrira-list-item::part(root){\n        background-color: #212121;\n        color: white;\n        \n    }\n</style>");
    }

    /// <summary>
    /// The scaffold spans the full viewport width; RenderScaffoldSlots supplies its regions.
    /// </summary>
    private void RenderScaffold(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RenriraScaffold>(0);
        builder.AddComponentParameter(1, "Style", "width:100vw");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderScaffoldSlots);
        builder.CloseComponent();
    }

    /// <summary>
    /// The slot attribute on each child element places it in the scaffold's header, body, body-left
    /// or footer region.
    /// </summary>
    private void RenderScaffoldSlots(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "slot", "header");
        builder.OpenComponent<LandingNavigation>(2);
        // Each navigation open change flips _open. IsLoggedIn is passed again on every render, so
        // the bar follows the login check.
        builder.AddComponentParameter(3, "OpenChangedCallback", EventCallback.Factory.Create(this, ToggleDrawer));
        builder.AddComponentParameter(4, "IsLoggedIn", _isLoggedIn);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(5, "main");
        builder.AddAttribute(6, "slot", "body");
        builder.AddAttribute(7, "style", "overflow-x: hidden;");
        // Body is the content of the routed page, for example GetStarted.
        builder.AddContent(8, Body);
        builder.CloseElement();

        builder.OpenElement(9, "nav");
        builder.AddAttribute(10, "slot", "body-left");
        builder.OpenComponent<RenriraDrawer>(11);
        builder.AddComponentParameter(12, "Identifier", "landing-layout--navigation-drawer");
        // Lets a drawer that closes on its own keep _open in step.
        builder.AddComponentParameter(13, "DrawerClosedCallback", EventCallback.Factory.Create(this, () => { _open = false; }));
        builder.AddComponentParameter(14, "DrawerType", DrawerType.Modal);
        builder.AddComponentParameter(15, "Direction", DrawerDirection.Left);
        builder.AddComponentParameter(16, "Open", _open);
        builder.AddAttribute(17, "ChildContent", (RenderFragment)RenderDrawerContent);
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(18, "footer");
        builder.AddAttribute(19, "slot", "footer");
        builder.OpenComponent<LandingFooter>(20);
        builder.CloseComponent();
        builder.CloseElement();
    }

    private void RenderDrawerContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "slot", "header");
        builder.OpenComponent<RenriraList>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(links =>
        {
            // Each link scrolls to an element id, and its offset is handed unchanged to
            // DeviceSettings.ScrollToAsync.
            RenderSectionLink(links, "get-started--features", -25, "LandingNavigationFeatures");
            RenderSectionLink(links, "get-started--testimonials", -10, "LandingNavigationTestimonials");
            RenderSectionLink(links, "get-started--districts", -25, "LandingNavigationDistricts");
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenComponent<RenriraDivider>(4);
        builder.CloseComponent();

        builder.OpenElement(5, "div");
        builder.OpenComponent<RenriraList>(6);
        builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderAccountItems);
        builder.CloseComponent();
        builder.CloseElement();
    }

    /// <summary>
    /// Builds one drawer list item with an anchor whose click scrolls to the given id using the
    /// given offset. The label is the localized text for textKey.
    /// </summary>
    private void RenderSectionLink(RenderTreeBuilder builder, string identifier, int offset, string textKey)
    {
        builder.OpenComponent<RenriraListItem>(0);
        builder.AddComponentParameter(1, "Ripple", false);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenElement(3, "a");
            item.AddAttribute(4, "href", "#");
            item.AddAttribute(5, "class", "landing-layout--link");
            item.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await ScrollTo(identifier, offset)));
            // Stops the browser from following href "#", so only the scripted scroll happens.
            item.AddEventPreventDefaultAttribute(8, "onclick", true);
            item.AddContent(7, Loc[textKey].Value);
            item.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// When logged in, shows one raised button that loads mystudents with a full page load.
    /// Otherwise it shows an outlined Log in button and a raised Sign up button, both routed on the
    /// client. The language item follows in every case.
    /// </summary>
    private void RenderAccountItems(RenderTreeBuilder builder)
    {
        if (_isLoggedIn)
        {
            builder.OpenComponent<RenriraListItem>(0);
            builder.AddComponentParameter(1, "Ripple", false);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<RenriraButton>(3);
                item.AddComponentParameter(4, "Class", "button-full-width");
                item.AddComponentParameter(5, "ButtonType", ButtonType.Raised);
                item.AddComponentParameter(6, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo("mystudents", true)));
                item.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, Loc["navMyStudents"].Value)));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<RenriraListItem>(9);
            builder.AddComponentParameter(10, "Ripple", false);
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenElement(12, "button");
                item.AddAttribute(13, "class", "tyl-button outlined-button button-full-width");
                item.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo("authentication/login")));
                item.AddContent(15, Loc["LandingNavigationLogIn"].Value);
                item.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenComponent<RenriraListItem>(16);
            builder.AddComponentParameter(17, "Ripple", false);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<RenriraButton>(19);
                item.AddComponentParameter(20, "Class", "button-full-width");
                item.AddComponentParameter(21, "ButtonType", ButtonType.Raised);
                item.AddComponentParameter(22, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigateTo("authentication/register")));
                item.AddAttribute(23, "ChildContent", (RenderFragment)(text => text.AddContent(24, Loc["LandingNavigationSignUp"].Value)));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        builder.OpenComponent<RenriraListItem>(25);
        builder.AddComponentParameter(26, "LeadingIcon", "language");
        builder.AddComponentParameter(27, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, HandleOpenLanguageChangeDialog));
        builder.AddAttribute(28, "ChildContent", (RenderFragment)(text => text.AddContent(29, Loc["SettingsLanguage"].Value)));
        builder.CloseComponent();
    }

    /// <summary>
    /// Puts the error into the scaffold's body slot as a danger-themed inline message.
    /// </summary>
    private void RenderError(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "slot", "body");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "tyl-content");
        builder.OpenComponent<RenriraInlineMessage>(4);
        builder.AddComponentParameter(5, "Theme", InlineMessageTheme.Danger);
        // If errorBoundary or its exception is null, a null message reaches GetErrorMessage.
        builder.AddComponentParameter(6, "Message", GetErrorMessage(errorBoundary?.ThrownException?.Message!));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private string GetErrorMessage(string message)
    {
        // Uses the localized mainError text as a composite format string with the message as
        // argument {0}. A null message formats as an empty string.
        return string.Format(Loc["mainError"], message);
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // JS interop is called only after the first render, because it is not available before the
        // component has rendered in the browser. The check runs once.
        if (firstRender)
        {
            // Returns null when the Authentication section is missing, and _isLoggedIn then stays
            // false.
            var authSettings = Configuration.GetSection("Authentication").Get<AuthenticationSettings>();

            if (authSettings != null)
            {
                // Matches the session storage key layout used by the OIDC client library. BaseUrl
                // B and ClientId C give "oidc.user:B:C".
                var oidcStoragePotentialKey = $"oidc.user:{authSettings.BaseUrl}:{authSettings.ClientId}";

                var oidcUserSessionStorageItem =
                    await JsRuntime.InvokeAsync<string>("window.sessionStorage.getItem", oidcStoragePotentialKey);
                // A missing or empty item leaves the user shown as logged out.
                if (!string.IsNullOrEmpty(oidcUserSessionStorageItem))
                {
                    var jsonDoc = JsonDocument.Parse(oidcUserSessionStorageItem);
                    if (jsonDoc.RootElement.TryGetProperty("access_token", out var accessTokenProperty))
                    {
                        // Only the token's expiry is checked. A token whose ValidTo is at or after
                        // the current UTC time counts as logged in.
                        var token = new JsonWebToken(accessTokenProperty.ToString());
                        _isLoggedIn = token.ValidTo >= DateTime.UtcNow;

                        // State changed inside OnAfterRenderAsync does not trigger a render on its
                        // own, so one is requested explicitly to swap the account items.
                        await InvokeAsync(StateHasChanged);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by LandingNavigation's OpenChangedCallback. It flips the flag and queues a re-render
    /// so the drawer's Open parameter updates.
    /// </summary>
    private void ToggleDrawer()
    {
        _open = !_open;
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// With force set to true, the browser loads the page from the server instead of using
    /// client-side routing.
    /// </summary>
    private void NavigateTo(string page, bool force = false)
    {
        NavigationManager.NavigateTo(page, force);
    }

    private async Task HandleOpenLanguageChangeDialog()
    {
        await RenriraDialog.OpenDialogAsync("language-dialog");
    }

    /// <summary>
    /// Null or empty ids are ignored. The default offset applies only when none is given, and the
    /// drawer links always pass one.
    /// </summary>
    private async ValueTask ScrollTo(string identifier, int offset = -10)
    {
        if (!string.IsNullOrEmpty(identifier))
        {
            await DeviceSettings.ScrollToAsync(identifier, offset);
        }
    }
}
