/*
 * Hosts the remote authentication flow at /authentication/{action}. It passes the route action to
 * RemoteAuthenticatorView and supplies a localized message screen for the login and logout states
 * it renders. Each of those screens is built by BuildMessage from an image, a title key and a
 * message key, and the logged-out screen adds a button that goes back to /login. On
 * initialization, a login or login-callback action for a user who is already authenticated is sent
 * straight to /mystudents with a full reload, and a successful login does the same. The Omnibar
 * above is rendered with the navigation menu and info icon disabled and as unauthenticated.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Extensions;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages
{
    /// <summary>
    /// The AllowAnonymous attribute below overrides Authorize, so signed-out users can reach these
    /// routes, which the login flow requires.
    /// </summary>
    [Route("/authentication/{action}")]
    [Authorize]
    [AllowAnonymous]
    [Layout(typeof(AuthenticationLayout))]
    public class Authentication : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to each HTML element the page builds, including the img
        /// written as raw markup.
        /// </summary>
        private const string ScopeId = "b-kvkk40bkzm";

        [Parameter] public string? Action { get; set; }
        /// <summary>
        /// Awaited in OnInitializedAsync to check whether the user is already signed in.
        /// </summary>
        [CascadingParameter] public Task<AuthenticationState>? AuthState { get; set; }
        [Inject] private ILogger<Authentication> Logger { get; set; } = null!;
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Omnibar>(0);
            builder.AddComponentParameter(1, "AllowNavMenu", false);
            builder.AddComponentParameter(2, "AllowInfoIcon", false);
            builder.AddComponentParameter(3, "UserAuthenticated", false);
            builder.CloseComponent();
            builder.AddMarkupContent(4, "\n");

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "id", "authentication--authentication-view");
            builder.AddAttribute(7, "slot", "body");
            builder.AddAttribute(8, "style", "width:100vw;");
            builder.AddAttribute(9, ScopeId);

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "tyl-content");
            builder.AddAttribute(12, ScopeId);

            builder.OpenComponent<RemoteAuthenticatorView>(13);
            builder.AddComponentParameter(14, "Action", Action);
            builder.AddComponentParameter(15, "OnLogInSucceeded",
                EventCallback.Factory.Create<RemoteAuthenticationState>(this, OnLoginSucceeded));

            builder.AddAttribute(16, "LoggingIn", (RenderFragment)(content =>
                BuildMessage(content, "authentication--login-container", "app--authorizing-img",
                    "images/bus_loading.gif", "loading_bus", "h1", "appWelcomeTitle", "appWelcomeMsg")));

            builder.AddAttribute(17, "CompletingLoggingIn", (RenderFragment)(content =>
            {
                BuildMessage(content, "authentication--login-container", "app--authorizing-img",
                    "images/bus_loading.gif", "loading_bus", "h1", "authLoggingIn", "authLoggingInMsg");
                // After the standard message, CompletingLoggingIn also renders a
                // RedirectToMyStudents component below it.
                content.AddMarkupContent(30, "\n                ");
                content.OpenComponent<RedirectToMyStudents>(31);
                content.CloseComponent();
            }));

            // The failure text passed as context is not rendered; the screen shows only fixed
            // localized text.
            builder.AddAttribute(18, "LogInFailed", (RenderFragment<string>)(context => content =>
                BuildMessage(content, "authentication--login-container", "authentication--login-img",
                    "https://cdn.forge.tylertech.com/v1/images/spot-hero/500-error-2-spot-hero.svg", null, "h1",
                    "authUnableToLoginTitle", "authUnableToLoginMsg")));

            builder.AddAttribute(19, "LogOut", (RenderFragment)(content =>
                BuildMessage(content, "authentication--logout-container", "authentication--logout-img",
                    "https://cdn.forge.tylertech.com/v1/images/spot/waving-spot.svg", null, "h1",
                    "authLogOutTitle", "authLogOutMsg")));

            // Only the logged-out screen uses a div title and extra content, the button built by
            // BuildLogInAgainButton.
            builder.AddAttribute(20, "LogOutSucceeded", (RenderFragment)(content =>
                BuildMessage(content, "authentication--logout-container", "authentication--logout-img",
                    "https://cdn.forge.tylertech.com/v1/images/spot-hero/logged-off-spot-hero.svg", null, "div",
                    "LoggedOutTitle", "LoggedOutMessage", BuildLogInAgainButton)));

            builder.AddAttribute(21, "LogOutFailed", (RenderFragment<string>)(context => content =>
                BuildMessage(content, "authentication--logout-container", "authentication--logout-img",
                    "https://cdn.forge.tylertech.com/v1/images/spot-hero/500-error-spot-hero.svg", null, "div",
                    "authUnableLogOutTitle", "authUnableLogOutMsg")));

            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Lays out one state screen: an outer container with the given id and an inner div holding
        /// an img from raw markup. Inside that div come a title element named by titleElement and a
        /// message paragraph, both filled from Loc by key, then the optional extra content.
        /// Sequence numbers are fixed literals so the renderer can line up frames between renders.
        /// </summary>
        private void BuildMessage(RenderTreeBuilder builder, string containerId, string imageId, string imageSource,
            string? imageAlt, string titleElement, string titleKey, string messageKey, RenderFragment? extraContent = null)
        {
            // A null imageAlt yields a bare alt attribute, meaning empty alternative text;
            // otherwise "loading_bus" gives alt="loading_bus" in the markup below.
            var alt = imageAlt == null ? "alt" : $"alt=\"{imageAlt}\"";

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", containerId);
            builder.AddAttribute(2, "class", "text-center app--message-container");
            builder.AddAttribute(3, ScopeId);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, ScopeId);
            builder.AddMarkupContent(6,
                $"<img id=\"{imageId}\" src=\"{imageSource}\" slot=\"graphic\" {alt} {ScopeId}>\n                        ");

            builder.OpenElement(7, titleElement);
            builder.AddAttribute(8, "class", "title-text");
            builder.AddAttribute(9, "slot", "title");
            builder.AddAttribute(10, ScopeId);
            builder.AddContent(11, Loc[titleKey].Value);
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n                        ");

            builder.OpenElement(13, "p");
            builder.AddAttribute(14, "class", "message-text");
            builder.AddAttribute(15, "slot", "message");
            builder.AddAttribute(16, ScopeId);
            builder.AddContent(17, Loc[messageKey].Value);
            builder.CloseElement();

            // Extra content is rendered inside the inner div, after the message, so it sits with
            // the title and text.
            if (extraContent != null)
            {
                builder.AddMarkupContent(18, "\n                        ");
                extraContent(builder);
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildLogInAgainButton(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RenriraButton>(40);
            builder.AddComponentParameter(41, "ButtonType", default(ButtonType));
            builder.AddComponentParameter(42, "OnClickCallback",
                EventCallback.Factory.Create<MouseEventArgs>(this, LogInAgainClick));
            builder.AddAttribute(43, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(44, Loc["LoggedOutButton"].Value);
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // The action comes from the route, so it is passed through SanitizeForLogs before
            // being written.
            Logger.LogInformation("AUTHSTATE:" + Action.SanitizeForLogs());

            switch (Action)
            {
                case "login-callback":
                case "login":
                    // A null AuthState result, user or identity counts as not authenticated,
                    // because the comparison with true fails.
                    if ((await AuthState!)?.User?.Identity?.IsAuthenticated == true)
                    {
                        // forceLoad true reloads the app from the server rather than navigating
                        // within the client.
                        NavigationManager.NavigateTo("/mystudents", true);
                    }
                    break;
                default:
                    break;
            }
        }

        private void LogInAgainClick()
        {
            // No forceLoad here, so navigation stays within the client-side router.
            NavigationManager.NavigateTo("/login");
        }

        private void OnLoginSucceeded()
        {
            // Same full-reload redirect as in OnInitializedAsync, for logins completed by
            // RemoteAuthenticatorView.
            NavigationManager.NavigateTo("/mystudents", true);
        }
    }
}
