/*
 * Renders a form that takes an email address and asks the network service to send the account
 * confirmation email again, then shows a loading, success or error panel based on the reply.
 * BuildRenderTree wraps everything in a scaffold whose body comes from BuildScaffoldContent, which
 * picks one view from the flags _loading, _confirmationResent and _confirmationResentError, in
 * that order, and falls back to the entry form. ResendConfirmationCallback sets those flags from
 * the HTTP status, RetryButtonClickCallback clears them so the form returns, and
 * BackButtonCallback hands control back to the parent through OnBackButtonClicked.
 */
using GalroRix.Models;
using GalroRix.Shared.Pages;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Extensions;
using System.Net;
using AlreMex.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using AlreMex;

namespace GalroRix.Shared.Components
{
    [Authorize]
    public class ResendConfirmationEmail : ComponentBase
    {
        /// <summary>
        /// Added as a bare attribute to elements and to the style tag so that scoped CSS rules
        /// match only this component's markup.
        /// </summary>
        private const string CssScope = "b-4bekbyu98w";

        /// <summary>
        /// A relative path resolved against the app's base address, unlike the two absolute graphic
        /// addresses below.
        /// </summary>
        private const string LoadingGraphicUrl = "images/bus_loading.gif";

        private const string SuccessGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/success-empty-state-spot-hero.svg";

        private const string ErrorGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-error-spot-hero.svg";

        [Inject]
        private ILogger<AuthenticationLogin> Logger { get; set; }

        [Inject]
        private INetworkService NetworkService { get; set; }

        [Inject]
        private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

        /// <summary>
        /// Both footer buttons reach this through BackButtonCallback, so the parent decides where
        /// "back" goes.
        /// </summary>
        [Parameter]
        [EditorRequired]
        public EventCallback<MouseEventArgs> OnBackButtonClicked { get; set; }

        /// <summary>
        /// TextChanged writes each edit here, and the re-render that follows recomputes whether
        /// Submit is disabled.
        /// </summary>
        private string _email { get; set; } = String.Empty;

        /// <summary>
        /// Null until a submit with an invalid address; only ResendConfirmationCallback assigns it,
        /// and it is shown as the text field's helper text.
        /// </summary>
        private string _emailValidationMessage { get; set; }

        private bool _loading { get; set; } = false;

        private bool _confirmationResent { get; set; } = false;

        private bool _confirmationResentError { get; set; } = false;
        
        /// <summary>
        /// Read only while _confirmationResentError is true; TooManyRequests selects the limit
        /// message, which has no retry button.
        /// </summary>
        private ErrorCodes _resentErrorCode { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RenriraScaffold>(0);
            // The scaffold renders this delegate as its child content, so the body is rebuilt each
            // time this component re-renders.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildScaffoldContent);
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n\n");
            builder.AddMarkupContent(3, $"<style {CssScope}>\n    renrira-scaffold::part(root) {{\n        background: var(--mdc-theme-background);\n    }}\n</style>");
        }

        private void BuildScaffoldContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "slot", "body");
            builder.AddAttribute(2, CssScope);

            // Loading wins over the result flags. For example, after a 429 reply _loading is false
            // and _confirmationResentError is true, so the limit message shows.
            if (_loading)
            {
                RenderInformationState(builder, 3, Loc["Resending"], Loc["ResendConfirmationPleaseWait"], LoadingGraphicUrl);
            }
            else if (_confirmationResent)
            {
                RenderInformationState(builder, 4, Loc["ResendConfirmationResent"], Loc["ResendConfirmationCheckEmailMessage"], SuccessGraphicUrl);
            }
            else if (_confirmationResentError)
            {
                if (_resentErrorCode == ErrorCodes.TooManyRequests)
                {
                    RenderInformationState(builder, 5, Loc["ResendConfirmationErrorTitle"], Loc["ResendConfirmationLimitReachedError"], ErrorGraphicUrl);
                }
                else
                {
                    RenderInformationState(builder, 6, Loc["ResendConfirmationErrorTitle"], Loc["ResendConfirmationFailedToSend"], ErrorGraphicUrl);
                    // Retry is offered only for errors other than the rate limit. It clears the
                    // flags so the form reappears with the earlier address still in _email.
                    builder.AddMarkupContent(7, "\n");
                    RenderButton(builder, 8, ButtonType.Raised,
                        EventCallback.Factory.Create<MouseEventArgs>(this, RetryButtonClickCallback),
                        Loc["Retry"], identifier: "resendconfemail--retry-button");
                }
            }
            else
            {
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "class", "text-center");
                builder.AddAttribute(11, CssScope);
                builder.AddMarkupContent(12, $"<h4 id=\"authentication-login--main-title\" class=\"tyl-typography--headline4\" {CssScope}>Resend Email Confirmation</h4>\n");
                builder.OpenElement(13, "p");
                builder.AddAttribute(14, "class", "tyl-typography-body1");
                builder.AddAttribute(15, CssScope);
                builder.AddContent(16, (string)Loc["ResendConfirmationInfoLabel"]);
                builder.CloseElement();
                builder.CloseElement();

                builder.AddMarkupContent(17, "\n");
                builder.OpenComponent<RenriraTextField>(18);
                builder.AddComponentParameter(19, "Label", (string)Loc["EmailEntryPlaceholder"]);
                builder.AddComponentParameter(20, "HelperText", _emailValidationMessage);
                builder.AddComponentParameter(21, "Required", true);
                builder.AddComponentParameter(22, "Text", _email);
                // The lambda only stores the value. EventCallback then triggers a re-render of
                // this component, which updates the Submit button's disabled state.
                builder.AddComponentParameter(23, "TextChanged", EventCallback.Factory.Create<string>(this, value => { _email = value; }));
                builder.CloseComponent();

                builder.AddMarkupContent(24, "\n");
                // The negated check makes Submit clickable only when IsUsernameValid passes for
                // the current _email.
                RenderButton(builder, 25, ButtonType.Raised,
                    EventCallback.Factory.Create<MouseEventArgs>(this, ResendConfirmationCallback),
                    Loc["Submit"], disabled: !IsUsernameValid());
            }

            builder.CloseElement();

            // The footer is left out during a request, so neither back button can fire while the
            // network call is pending.
            if (!_loading)
            {
                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "slot", "footer");
                builder.AddAttribute(28, CssScope);
                RenderButton(builder, 29, ButtonType.Raised,
                    EventCallback.Factory.Create<MouseEventArgs>(this, BackButtonCallback),
                    Loc["ResendConfirmationLogin"], style: "margin-bottom:8px;");
                builder.AddMarkupContent(30, "\n");
                RenderButton(builder, 31, ButtonType.Outlined,
                    EventCallback.Factory.Create<MouseEventArgs>(this, BackButtonCallback),
                    Loc["ResendConfirmationBackToLogin"]);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// The region gives the inner frames their own sequence space, so callers pass any single
        /// outer number without clashing with 0–5 here.
        /// </summary>
        private void RenderInformationState(RenderTreeBuilder builder, int sequence, string title, string message, string graphicUrl)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<InformationState>(0);
            builder.AddComponentParameter(1, "Title", title);
            builder.AddComponentParameter(2, "Message", message);
            builder.AddComponentParameter(3, "GraphicSVGUrl", graphicUrl);
            builder.AddComponentParameter(4, "Height", 200);
            builder.AddComponentParameter(5, "Width", 200);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Optional arguments left null are not passed to the button at all, so its own defaults
        /// apply. Skipping slots 1, 4 or 6 is fine because the region keeps the numbers local.
        /// </summary>
        private void RenderButton(RenderTreeBuilder builder, int sequence, ButtonType buttonType, EventCallback<MouseEventArgs> onClick, string text, string? identifier = null, string? style = null, bool? disabled = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RenriraButton>(0);
            if (identifier != null)
            {
                builder.AddComponentParameter(1, "Identifier", identifier);
            }
            builder.AddComponentParameter(2, "ButtonType", buttonType);
            builder.AddComponentParameter(3, "Class", "button-full-width");
            if (style != null)
            {
                builder.AddComponentParameter(4, "Style", style);
            }
            builder.AddComponentParameter(5, "OnClickCallback", onClick);
            if (disabled.HasValue)
            {
                builder.AddComponentParameter(6, "Disabled", disabled.Value);
            }
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Validates the address, calls the service, and then maps the HTTP status onto the flags
        /// that BuildScaffoldContent reads.
        /// </summary>
        private async Task ResendConfirmationCallback()
        {
            Logger.LogInformation("Resend Confirmation Callback Triggered for: " + _email);

            _loading = true;

            // An invalid address returns before any network call. It sets the helper message and
            // clears _loading so the form, not the spinner, is drawn.
            if (!_email.IsValidEmail())
            {
                _emailValidationMessage = Loc["ResendConfirmationInvalidEmailMessage"];
                _loading = false; 
                await InvokeAsync(StateHasChanged);
                return;
            }

            // With ConfigureAwait(false) the code after the await may resume off the renderer's
            // context, so re-renders below go through InvokeAsync.
            var response = await NetworkService.ResendConfirmationEmailAsync(_email, true).ConfigureAwait(false);
            await InvokeAsync(StateHasChanged);

            // Any 2xx status counts as success. 429 gets its own branch, and every other status,
            // such as 500, becomes UnableToSendConfirmation.
            if (response.IsSuccessStatusCode)
            {
                Logger.LogInformation("Resend Confirmation success for: " + _email);
                _loading = false;
                _confirmationResent = true;
            }
            else if (response.StatusCode == HttpStatusCode.TooManyRequests)
            {
                Logger.LogInformation("Resend Confirmation error for: " + _email + ". Too many requests");
                _loading = false;
                _confirmationResentError = true;
                _resentErrorCode = ErrorCodes.TooManyRequests;
            }
            else // other error
            {
                Logger.LogInformation("Resend Confirmation error for: " + _email + ". Unable to send.");
                _loading = false;
                _confirmationResent = false;
                _confirmationResentError = true;
                _resentErrorCode = ErrorCodes.UnableToSendConfirmation;
            }

            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Resets the success and loading flags but leaves _confirmationResentError as it is. The
        /// parent's handler is started without awaiting its task.
        /// </summary>
        private void BackButtonCallback()
        {
            _confirmationResent = false;
            _loading = false;
            OnBackButtonClicked.InvokeAsync();
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Clearing all three flags makes the else branch render the entry form again.
        /// </summary>
        private void RetryButtonClickCallback()
        {
            _confirmationResentError = false;
            _confirmationResent = false;
            _loading = false;
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// An empty address fails the length test before IsValidEmail is called. The result drives
        /// the Submit button's disabled parameter.
        /// </summary>
        private bool IsUsernameValid()
        {
            return _email.Length > 0 && _email.IsValidEmail();
        }
    }
}
