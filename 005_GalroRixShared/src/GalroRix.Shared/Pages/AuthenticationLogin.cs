/*
 * Builds the login screen by hand as a Blazor render tree: a card with a title, login and register
 * buttons that navigate to the authentication routes, terms and privacy buttons, and labels for
 * the app and network versions. A private flag swaps the whole card body for a
 * ResendConfirmationEmail component and back, and the two toggle callbacks set or clear that flag
 * and then request a render. OnInitializedAsync fills both version strings. It reads the network
 * version from SimpleSettings when a stored value is returned, and otherwise asks NetworkService
 * for it and caches the shortened result for an hour. While that lookup runs, a loading flag makes
 * the render show two skeleton placeholders instead of the labels.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages;

/// <summary>
/// This is the authentication login page.
/// </summary>
[Authorize]
[AllowAnonymous]
[Layout(typeof(AuthenticationLayout))]
[Route("/login")]
public class AuthenticationLogin : ComponentBase
{
    /// <summary>
    /// Scope attribute used by the page's isolated styles.
    /// </summary>
    private const string ScopeAttribute = "b-lfl96tvh09";

    /// <summary>
    /// Simple settings, true if the version string is loading.
    /// </summary>
    bool _versionLoading { get; set; } = false;
    /// <summary>
    /// Flag to indicate whether to show the resend confirmation page. True, false
    /// otherwise.
    /// </summary>
    private bool _showResendConfirmation { get; set; } = false;


    /// <summary>
    /// The Simple Settings service.
    /// </summary>
    [Inject]
    private ISimpleSettings SimpleSettings { get; set; } = default!;
    /// <summary>
    /// The District Information Service.
    /// </summary>
    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; } = default!;
    /// <summary>
    /// The network service for retrieving the network version.
    /// </summary>
    [Inject]
    private INetworkService NetworkService { get; set; } = default!;
    /// <summary>
    /// Device settings.
    /// </summary>
    [Inject]
    private IDeviceSettings DeviceSettings { get; set; } = default!;


    /// <summary>
    /// Localization object.
    /// </summary>
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = default!;
    /// <summary>
    /// The navigation manager.
    /// </summary>
    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;


    /// <summary>
    /// The current app version.
    /// </summary>
    private string _version { get; set; } = string.Empty;
    /// <summary>
    /// Simple settings, the current version string.
    /// </summary>
    private string _networkVersion { get; set; } = string.Empty;



    /// <summary>
    /// Renders the page.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per call site so the renderer's diff can match frames between
        // renders. Each branch below uses its own range, and reusing or reordering numbers would
        // make Blazor treat content as replaced rather than updated.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "authentication-login--body");
        // The scope attribute is added with no value to every styled element; the raw markup
        // strings below repeat the same literal, so changing the constant means changing those
        // strings as well.
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "authentication-login--login");
        builder.AddAttribute(5, ScopeAttribute);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "id", "authentication-login--card");
        builder.AddAttribute(8, ScopeAttribute);
        // Raw markup is inserted as one block rather than built element by element, which is why
        // it carries the scope attribute as literal text instead of through the constant.
        builder.AddMarkupContent(9, "<div id=\"authentication-login--logo\" b-lfl96tvh09><img src=\"https://cdn.vendor.example/images/branding/vendor-logo-color.svg\" alt=\"vendor-logo\" b-lfl96tvh09></div>");

        // When the flag is true, only ResendConfirmationEmail is built inside the card, so the
        // title, buttons and version labels are removed from the tree, not just hidden.
        if (!_showResendConfirmation)
        {
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "text-center");
            builder.AddAttribute(12, ScopeAttribute);
            builder.OpenElement(13, "h1");
            builder.AddAttribute(14, "id", "authentication-login--main-title");
            builder.AddAttribute(15, "class", "tyl-typography--headline3");
            builder.AddAttribute(16, ScopeAttribute);
            // Localized text is looked up again on every render rather than stored in a field.
            builder.AddContent(17, Loc["mainTitle"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, ScopeAttribute);

            // Each button gets its click handler from EventCallback.Factory.Create with this
            // component as receiver, so after the handler runs, the framework also re-renders this
            // page.
            builder.OpenComponent<RenriraButton>(21);
            builder.AddComponentParameter(22, "Identifier", "authentication-login--button");
            builder.AddComponentParameter(23, "ButtonType", ButtonType.Raised);
            builder.AddComponentParameter(24, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, LoginCallback));
            builder.AddComponentParameter(25, "Class", "button-full-width");
            // ChildContent is passed as a RenderFragment whose lambda writes into the child's own
            // builder, so the sequence numbers inside it only need to be unique within that
            // fragment.
            builder.AddAttribute(26, "ChildContent", (RenderFragment)(child =>
                child.AddContent(27, Loc["appNotAuthorizedLoginPromptButton"].Value)));
            builder.CloseComponent();
            builder.AddMarkupContent(28, "\n");

            builder.OpenComponent<RenriraButton>(29);
            builder.AddComponentParameter(30, "Identifier", "authentication-register--button");
            builder.AddComponentParameter(31, "ButtonType", ButtonType.Raised);
            builder.AddComponentParameter(32, "Class", "button-full-width");
            builder.AddComponentParameter(33, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, RegisterCallback));
            builder.AddAttribute(34, "ChildContent", (RenderFragment)(child =>
                child.AddContent(35, Loc["appNotAuthroizedRegisterButton"].Value)));
            builder.CloseComponent();
            builder.CloseElement();

            // This info block stays open through the resend prompt, the terms and privacy buttons
            // and the version labels, and is closed only after the version branch.
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "id", "authentication-login--info");
            builder.AddAttribute(38, ScopeAttribute);

            // This inner div holds just the prompt paragraph and the resend button, and it closes
            // right after that button.
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, ScopeAttribute);
            builder.OpenElement(41, "p");
            builder.AddAttribute(42, "id", "#authentication-login--lost-conf-text");
            builder.AddAttribute(43, ScopeAttribute);
            builder.AddContent(44, Loc["AuthenticationLoginLostYourConfirmEmail"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(45, "\n");

            builder.OpenComponent<RenriraButton>(46);
            builder.AddComponentParameter(47, "Style", "margin-bottom:16px;");
            builder.AddComponentParameter(48, "Identifier", "authentication-resend-conf--button");
            builder.AddComponentParameter(49, "ButtonType", ButtonType.Outlined);
            builder.AddComponentParameter(50, "Class", "button-full-width");
            builder.AddComponentParameter(51, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, ShowResendConfirmationCallback));
            builder.AddAttribute(52, "ChildContent", (RenderFragment)(child =>
                child.AddContent(53, Loc["ResendConfirmationResendConfButton"].Value)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(54, "\n");

            // The terms and privacy buttons receive only a click handler and text, with no
            // identifier, type or class.
            builder.OpenComponent<RenriraButton>(55);
            builder.AddComponentParameter(56, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, TermsOfUseCallback));
            builder.AddAttribute(57, "ChildContent", (RenderFragment)(child =>
                child.AddContent(58, Loc["aboutTerms"].Value)));
            builder.CloseComponent();
            builder.AddMarkupContent(59, "\n");

            builder.OpenComponent<RenriraButton>(60);
            builder.AddComponentParameter(61, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, PrivacyPolicyCallback));
            builder.AddAttribute(62, "ChildContent", (RenderFragment)(child =>
                child.AddContent(63, Loc["aboutPrivacy"].Value)));
            builder.CloseComponent();

            // OnInitializedAsync sets this flag before its first await. Blazor renders once when
            // that method yields and again when its task completes, so the skeletons show during
            // the lookup and the labels replace them afterwards.
            if (_versionLoading)
            {
                builder.AddMarkupContent(64, "<renrira-skeleton text b-lfl96tvh09></renrira-skeleton>\n<renrira-skeleton text b-lfl96tvh09></renrira-skeleton>");
            }
            else
            {
                builder.OpenComponent<RenriraLabelValue>(65);
                builder.AddComponentParameter(66, "Align", LabelValueAlignment.Center);
                builder.AddComponentParameter(67, "Label", Loc["aboutVersion"].Value);
                // _version is set before the first await in OnInitializedAsync, so it is already
                // filled when the labels first render.
                builder.AddComponentParameter(68, "Value", _version);
                builder.CloseComponent();
                builder.AddMarkupContent(69, "\n");

                builder.OpenComponent<RenriraLabelValue>(70);
                builder.AddComponentParameter(71, "Align", LabelValueAlignment.Center);
                builder.AddComponentParameter(72, "Label", Loc["networkVersion"].Value);
                builder.AddComponentParameter(73, "Value", _networkVersion);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
        else
        {
            builder.OpenComponent<ResendConfirmationEmail>(74);
            // BackButtonClickedCallback clears the flag, which brings back the full card on the
            // next render.
            builder.AddComponentParameter(75, "OnBackButtonClicked", EventCallback.Factory.Create<MouseEventArgs>(this, BackButtonClickedCallback));
            builder.CloseComponent();
        }

        // These two calls close the card and login divs. The background markup is then added as a
        // sibling inside the body div, which the final call closes, so opens and closes stay
        // balanced.
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(76, "\n<div id=\"authentication-login--background\" b-lfl96tvh09></div>");
        builder.CloseElement();
    }

    /// <summary>
    /// Initialize the page.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // The localized "na" text is the fallback: it stays on screen when no cached value is
        // returned and the network call does not report success.
        _networkVersion = Loc["na"];
        _version = DeviceSettings.GetVersion(true);

        _versionLoading = true;
        // The key read here must match the key written below. When TryGetSettingIfNotExpires
        // yields a value, no network request is made.
        if ((await SimpleSettings.GetItem<string>("NETWORK_VERSION")).TryGetSettingIfNotExpires(out string networkVersion))
        {
            _networkVersion = networkVersion;
        }
        else
        {
            // This is reached only when the cache gives nothing; the request goes to
            // DistrictInformationService.ProxyLocation.
            var appVersionResponse = await NetworkService.GetApiVersion(DistrictInformationService.ProxyLocation, true);
            if (appVersionResponse.IsSuccessStatusCode)
            {
                // Content is read with the null-forgiving operator only after a success status.
                // The value is shortened before it is saved, so later cache hits display the same
                // text. On failure nothing is saved, so the next initialization tries the network
                // again.
                _networkVersion = appVersionResponse.Content!;
                _networkVersion = DeviceSettings.ShortenVersionIfCommitPresent(_networkVersion);
                // Cache for 1 hour (version shouldn't change between deploys).
                await SimpleSettings.SaveItem("NETWORK_VERSION", _networkVersion, TimeSpan.FromHours(1));
                // We don't care if the network call failed, use default.
            }
        }
        // No explicit StateHasChanged is needed here, because the framework renders again once
        // OnInitializedAsync's task completes.
        _versionLoading = false;
        return;
    }
    /// <summary>
    /// Callback to show terms of use.
    /// </summary>
    private void TermsOfUseCallback() =>
        NavigationManager.NavigateTo("https://www.vendor.example/terms");
    /// <summary>
    /// Callback to show the privacy policy.
    /// </summary>
    private void PrivacyPolicyCallback() =>
        NavigationManager.NavigateTo("https://www.vendor.example/privacy");
    /// <summary>
    /// Callback to login, navigates to login page.
    /// </summary>
    private void LoginCallback() =>
        NavigationManager.NavigateTo("/authentication/login");
    /// <summary>
    /// Callback to register, navigates to register endpoint.
    /// </summary>
    private void RegisterCallback() =>
        NavigationManager.NavigateTo("/authentication/register");
    /// <summary>
    /// Callback returns true if the resend confirmation should show and false
    /// otherwise.
    /// </summary>
    private void ShowResendConfirmationCallback()
    {
        _showResendConfirmation = true;
        // The render request is queued through InvokeAsync so StateHasChanged runs on the
        // renderer's dispatcher; the returned task is not awaited.
        InvokeAsync(StateHasChanged);
    }
    /// <summary>
    /// Callback for the back button when requesting a resend of a confirmation
    /// email.
    /// </summary>
    private void BackButtonClickedCallback()
    {
        // Going back rebuilds the card but does not run OnInitializedAsync again, so the version
        // labels keep the values loaded on the first visit.
        _showResendConfirmation = false;
        InvokeAsync(StateHasChanged);
    }
}
