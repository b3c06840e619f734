/*
 * Renders a not-found page for a form identified by a GUID route segment, with a localized
 * information state and navigation buttons beneath it. Which buttons appear depends on
 * _userLoggedIn, which starts false, so the first paint always shows the login and home buttons.
 * After that first render, the authentication state is read, and the re-render shows a single
 * back-to-forms button to authenticated users. Each button's callback navigates client-side to a
 * fixed path.
 */
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages.FormPages
{
    /// <summary>
    /// In ASP.NET Core, AllowAnonymous takes precedence over Authorize, so this page can be reached
    /// without signing in. The :guid constraint means only a GUID segment matches this route.
    /// </summary>
    [Authorize()]
    [AllowAnonymous()]
    [Route("/form/notfound/{Id:guid}")]
    public class FormNotFound : ComponentBase
    {
        [Parameter] public Guid Id { get; set; }

        /// <summary>
        /// Selects the button branch in BuildRenderTree, and stays false until OnAfterRenderAsync
        /// reads the authentication state.
        /// </summary>
        private bool _userLoggedIn { get; set; } = false;

        [Inject] private IDeviceSettings DeviceSettings { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; }
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        /// <summary>
        /// Starts at the wide layout value, and OnInitializedAsync may replace it with a full-width
        /// value.
        /// </summary>
        private string _bodyInnerWidth { get; set; } = "width:500px;";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per call site so the renderer's diff can match frames
            // between renders. The two branches below use disjoint numbers, so the diff handles
            // the switch from anonymous to logged-in buttons as a removal plus an insertion.
            builder.OpenElement(0, "div");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "form-not-found--body-inner");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "form-not-found--information-state-container");
            builder.OpenComponent<InformationState>(5);
            builder.AddComponentParameter(6, "Width", 300);
            // Each text is looked up by key on every render, and the resolved string's Value is
            // passed rather than the LocalizedString itself.
            builder.AddComponentParameter(7, "Title", Loc["FormNotFoundTitle"].Value);
            builder.AddComponentParameter(8, "Message", Loc["FormNotFoundMessage"].Value);
            builder.AddComponentParameter(9, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-error-spot-hero.svg");
            builder.CloseComponent();
            builder.CloseElement();

            builder.AddMarkupContent(10, "\n        ");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "form-not-found--buttons-container");
            // Anonymous users, including every user on the first render, get the login and home
            // buttons, while authenticated users get one button back to the forms list.
            if (_userLoggedIn)
            {
                builder.OpenComponent<RenriraButton>(13);
                builder.AddComponentParameter(14, "ButtonType", ButtonType.Flat);
                builder.AddComponentParameter(15, "Class", "button-full-width");
                builder.AddComponentParameter(16, "StartIcon", "");
                builder.AddComponentParameter(17, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, FormsBackButtonClick));
                // The button text is supplied as a RenderFragment lambda, and its sequence numbers
                // apply to that fragment's own frames.
                builder.AddAttribute(18, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(19, Loc["FormNotFoundBackToForms"].Value)));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<RenriraButton>(20);
                builder.AddComponentParameter(21, "ButtonType", ButtonType.Flat);
                builder.AddComponentParameter(22, "Class", "button-full-width");
                builder.AddComponentParameter(23, "StartIcon", "person");
                builder.AddComponentParameter(24, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, OnLoginClickCallback));
                builder.AddAttribute(25, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(26, Loc["LoginPageLogin"].Value)));
                builder.CloseComponent();

                builder.AddMarkupContent(27, "\n                ");

                builder.OpenComponent<RenriraButton>(28);
                builder.AddComponentParameter(29, "ButtonType", ButtonType.Outlined);
                builder.AddComponentParameter(30, "Class", "button-full-width");
                builder.AddComponentParameter(31, "StartIcon", "home");
                builder.AddComponentParameter(32, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, BackToHomePageClick));
                builder.AddAttribute(33, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(34, Loc["FormNotFoundBackToHome"].Value)));
                builder.CloseComponent();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(35, "\n\n");
            // The style markup is emitted inline, and because it targets html, the overflow rule
            // affects the whole document while this page is rendered.
            builder.AddMarkupContent(36,
                "<style>\n" +
                "    /* workaround the issue with overflowing */\n" +
                "    html{\n" +
                "        overflow: hidden !important;\n" +
                "    }\n" +
                "    \n" +
                "    .form-not-found--body-inner{\n" +
                "        display: flex;\n" +
                "        flex-direction: column;\n" +
                "        justify-content: center;\n" +
                "        align-items: center;\n" +
                "    }\n" +
                "    \n" +
                "    .form-not-found--information-state-container{\n" +
                "        display: flex;\n" +
                "        justify-content: center;\n" +
                "    }\n" +
                "\n" +
                "    .form-not-found--buttons-container{\n" +
                "        margin-top: 32px;\n" +
                "        padding: 16px;\n" +
                "        display: flex;\n" +
                "        justify-content: center;\n" +
                "        align-items: center;\n" +
                "        flex-direction: column;\n" +
                "        gap: 16px;\n" +
                "        max-width: 600px;\n" +
                "        width: 90%;\n" +
                "    }\n" +
                "</style>");
        }

        protected override async Task OnInitializedAsync()
        {
            (int width, int height) screenDimensions = await DeviceSettings.GetScreenDimensionsAsync();

            // Below 600 pixels the body becomes full width, so a screen width of 414 yields
            // width:100%; while 600 or 1024 yields width:500px;.
            _bodyInnerWidth = screenDimensions.width < 600 ? "width:100%;" : "width:500px;";
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // This guard makes the authentication check and StateHasChanged run once. Without it,
            // each re-render would call StateHasChanged again and loop.
            if (firstRender)
            {
                var user = await AuthenticationStateProvider.GetAuthenticationStateAsync();
                // A null identity is treated as not logged in.
                _userLoggedIn = user.User.Identity?.IsAuthenticated ?? false;
                StateHasChanged();
            }
        }

        private void FormsBackButtonClick()
        {
            // forceLoad false keeps the navigation client-side, and replace false adds a history
            // entry, so the browser's back button returns to this page.
            NavigationManager.NavigateTo("/forms", false, false);
        }

        private void BackToHomePageClick()
        {
            // Uses the same navigation flags as the forms button, but targets the root path.
            NavigationManager.NavigateTo("/", false, false);
        }


        private void OnLoginClickCallback()
        {
            // Only reachable from the button shown to users who are not authenticated.
            NavigationManager?.NavigateTo("/authentication/login", false, false);
        }
    }
}
