/*
 * Renders an authorized feedback page that swaps between a feedback form and a confirmation view
 * based on the `_feedbackSubmitted` flag. On initialization the page records whether the user is
 * authenticated and fills the category and rating option lists. The form's inputs write straight
 * back into private fields. Pressing Submit only opens a confirmation dialog; the dialog's OK
 * button runs `SubmitFeedbackAsync`. That method sends the fields to Sentry and to the server,
 * switches to the confirmation view, and may then ask the device for an app rating.
 */
#pragma warning disable 1591

namespace GalroRix.Shared.Pages
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Net.Http;
    using global::System.Net.Http.Headers;
    using global::System.Resources;
    using global::System.Threading.Tasks;
    using global::AlreMex;
    using global::GalroRix.Models;
    using global::GalroRix.Resources;
    using global::GalroRix.Shared;
    using global::GalroRix.Shared.Components;
    using global::GalroRix.Shared.Models;
    using global::GalroRix.Shared.Services;
    using global::GalroRix.Shared.Extensions;
    using global::GalroRix.Shared.Interfaces;
    using global::Markdig;
    using global::Microsoft.AspNetCore.SignalR.Client;
    using global::QRCoder;
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Authorization;
    using global::Microsoft.AspNetCore.Authorization;
    using global::Microsoft.AspNetCore.Components.Forms;
    using global::Microsoft.AspNetCore.Components.Routing;
    using global::Microsoft.AspNetCore.Components.Web;
    using global::Microsoft.AspNetCore.Components.Web.Virtualization;
    using global::Microsoft.AspNetCore.Components.WebAssembly.Http;
    using global::Microsoft.Extensions.Configuration;
    using global::Microsoft.Extensions.Localization;
    using global::Microsoft.Extensions.Logging;
    using global::Microsoft.JSInterop;
    using global::Refit;
    using global::Sentry;
    using global::AlreMex.Components;

#line hidden
#nullable disable
    [Microsoft.AspNetCore.Authorization.AuthorizeAttribute]
    [Microsoft.AspNetCore.Components.RouteAttribute("/submitfeedback")]
    public partial class SubmitFeedback : Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// Emits the component's markup as render-tree frames. The first integer in each builder
        /// call is a sequence number that Blazor uses to match frames between renders, so each call
        /// keeps a fixed number. Every Open call must be paired with a Close call in the same
        /// nesting order.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The outer container is placed into a slot named "body" of an enclosing layout
            // element.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", "submitfeedback--body");
            __builder.AddAttribute(2, "slot", "body");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "tyl-content");
            // `PageTitle` sets the browser document title to the same localized string used in the
            // heading below.
            __builder.OpenComponent<Microsoft.AspNetCore.Components.Web.PageTitle>(7);
            __builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(9, Loc["SubmitFeedbackTitle"]);
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(10, "\n\n        ");
            // The toolbar is placed into the "body-header" slot, and its start area holds the page
            // heading.
            __builder.OpenComponent<AlreMex.Components.RenriraToolbar>(11);
            __builder.AddComponentParameter(12, "Slot", "body-header");
            __builder.AddAttribute(13, "StartContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(14, "h1");
                __builder2.AddAttribute(15, "id", "submitfeedback-title-lbl");
                __builder2.AddAttribute(16, "class", "tyl-typography--headline5");
                __builder2.AddContent(18, Loc["SubmitFeedbackTitle"]);
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
            __builder.AddMarkupContent(19, "\n\n        ");
            __builder.OpenElement(20, "div");
            __builder.AddAttribute(21, "id", "submitfeedback--body-container");
            __builder.AddAttribute(22, "class", "tyl-content-container__v1");
#line 38 "/_/Submodules/GalroRix/GalroRix.Shared/Pages/SubmitFeedback.razor"
            // The content region has two views: the confirmation view once feedback has been sent,
            // and the form otherwise. Both views depend on state set in `SubmitFeedbackAsync`.
            if (_feedbackSubmitted)
            {

#line default
#line hidden
#nullable disable
            // Shows the confirmation. Its message is one of two localized strings, picked in
            // `SubmitFeedbackAsync` according to whether the user allowed contact.
            __builder.OpenComponent<GalroRix.Shared.Components.InformationState>(24);
            __builder.AddComponentParameter(25, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/feedback-spot-hero.svg");
            __builder.AddComponentParameter(26, "Title", (string)Loc["FeedbackSubmitted"]);
            __builder.AddComponentParameter(27, "Message", _submittedFeedbackMessage);
            __builder.CloseComponent();
#line 43 "/_/Submodules/GalroRix/GalroRix.Shared/Pages/SubmitFeedback.razor"
                // The button that goes back to the students page is only rendered for users whose
                // identity was authenticated at initialization.
                if (_userAuthenticated)
                {

#line default
#line hidden
#nullable disable
            __builder.OpenElement(28, "div");
            __builder.AddAttribute(29, "id", "submitfeedback--backtostudents-container");
            __builder.OpenComponent<AlreMex.Components.RenriraButton>(31);
            __builder.AddComponentParameter(32, "ButtonType", (AlreMex.ButtonType?)AlreMex.ButtonType.FilledTonal);
            // Clicking navigates through `BackToStudentsClick`.
            __builder.AddComponentParameter(33, "OnClickCallback", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, BackToStudentsClick));
            __builder.AddAttribute(34, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(35, Loc["FeedbackBackToStudents"]);
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
#line 48 "/_/Submodules/GalroRix/GalroRix.Shared/Pages/SubmitFeedback.razor"
                }
            }
            else
            {

#line default
#line hidden
#nullable disable
            // The form view starts with a warning message and a district contact block, followed
            // by a divider, and then the form.
            __builder.OpenComponent<AlreMex.Components.RenriraInlineMessage>(36);
            __builder.AddComponentParameter(37, "Message", (string)Loc["FeedbackWarning"]);
            __builder.AddComponentParameter(38, "Theme", AlreMex.InlineMessageTheme.Warning);
            __builder.CloseComponent();
            __builder.AddMarkupContent(39, "\n                ");
            __builder.OpenElement(40, "div");
            __builder.AddAttribute(41, "id", "submitfeedback--contact-container");
            __builder.OpenComponent<GalroRix.Shared.Components.DistrictContact>(43);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(44, "\n                ");
            __builder.OpenComponent<AlreMex.Components.RenriraDivider>(45);
            __builder.CloseComponent();
            __builder.OpenElement(46, "div");
            __builder.AddAttribute(47, "id", "submitfeedback--form-container");
            // The category select draws its choices from `_feedbackTypeOptions`, which is built in
            // `OnInitializedAsync`. Its default is `_feedbackType`, which starts as the General
            // display name, the same value as the first option.
            __builder.OpenComponent<AlreMex.Components.RenriraSelect<string>>(49);
            __builder.AddComponentParameter(50, "Label", (string)Loc["FeedbackCategory"]);
            __builder.AddComponentParameter(51, "Required", true);
            __builder.AddComponentParameter(52, "DefaultValue", _feedbackType);
            __builder.AddComponentParameter(53, "Options", _feedbackTypeOptions);
            // `EventCallback` is created with `this` as receiver, so each selection stores the
            // value and also triggers a re-render of this component.
            __builder.AddComponentParameter(54, "ValueSelected", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<AlreMex.SelectValueEventArgs<string>>(this, (AlreMex.SelectValueEventArgs<string> args) =>
                {
                    _feedbackType = args.Value;
                }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(55, "\n\n                    ");
            __builder.OpenComponent<AlreMex.Components.RenriraTextField>(56);
            __builder.AddComponentParameter(57, "IsTextArea", true);
            __builder.AddComponentParameter(58, "Label", (string)Loc["Feedback"]);
            // The text area limits input to 2000 characters; nothing else in this class checks the
            // length.
            __builder.AddComponentParameter(59, "MaxLength", 2000);
            __builder.AddComponentParameter(60, "Required", true);
            __builder.AddComponentParameter(61, "Text", _feedback);
            // Each change in the text area writes the current text back to `_feedback`, and that
            // text is what gets submitted.
            __builder.AddComponentParameter(62, "TextChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, (string s) =>
                {
                    _feedback = s;
                }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(63, "\n\n                    ");
            // The rating select stores the integer value of a `FeedbackRating` member in
            // `_rating`. Before any selection, `_rating` still holds its field default.
            __builder.OpenComponent<AlreMex.Components.RenriraSelect<int>>(64);
            __builder.AddComponentParameter(65, "Label", (string)Loc["FeedbackRating"]);
            __builder.AddComponentParameter(66, "Required", true);
            __builder.AddComponentParameter(67, "Options", _ratingOptions);
            __builder.AddComponentParameter(68, "DefaultValue", _rating);
            __builder.AddComponentParameter(69, "ValueSelected", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<AlreMex.SelectValueEventArgs<int>>(this, (AlreMex.SelectValueEventArgs<int> args) =>
                {
                    _rating = args.Value;
                }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(70, "\n\n                    ");
            __builder.OpenElement(71, "div");
            __builder.AddAttribute(72, "id", "submitfeedback--form-contact-switch");
            __builder.OpenComponent<AlreMex.Components.RenriraSwitch>(74);
            __builder.AddComponentParameter(75, "Style", "margin-top: 8px;");
            __builder.AddComponentParameter(76, "Label", (string)Loc["FeedbackContact"]);
            __builder.AddComponentParameter(77, "Value", _contactAllowed);
            // The switch sets `_contactAllowed`. That flag decides whether `SubmitFeedbackAsync`
            // looks up the user's name and email, and which confirmation message is shown.
            __builder.AddComponentParameter(78, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, (bool b) =>
                {
                    _contactAllowed = b;
                }));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(79, "\n\n                    ");
            __builder.OpenElement(80, "div");
            __builder.AddAttribute(81, "id", "submitfeedback--form-submit-button");
            __builder.OpenComponent<AlreMex.Components.RenriraButton>(83);
            // Submit does not send anything by itself; it only opens the confirmation dialog
            // through `AreYouSureWarningAsync`.
            __builder.AddComponentParameter(84, "OnClickCallback", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<Microsoft.AspNetCore.Components.Web.MouseEventArgs, System.Threading.Tasks.Task>(this.AreYouSureWarningAsync)));
            __builder.AddComponentParameter(85, "ButtonType", (AlreMex.ButtonType?)AlreMex.ButtonType.FilledTonal);
            __builder.AddAttribute(86, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(87, Loc["Submit"]);
            }
            ));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
#line 91 "/_/Submodules/GalroRix/GalroRix.Shared/Pages/SubmitFeedback.razor"
                }

#line default
#line hidden
#nullable disable
            // These three calls close the body container, the content div, and the outer body div,
            // in reverse order of opening.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(88, "\n\n");
            // The dialog is rendered outside the view branch, so it exists in both views. Its
            // identifier must match the string passed to `OpenDialogAsync` in
            // `AreYouSureWarningAsync`.
            __builder.OpenComponent<AlreMex.Components.RenriraDialogTemplate>(89);
            __builder.AddComponentParameter(90, "Identifier", "submitfeedback--are-you-sure");
            __builder.AddComponentParameter(91, "Style", "max-width: 600px;");
            __builder.AddAttribute(92, "BodyContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<AlreMex.Components.RenriraToolbar>(93);
                __builder2.AddAttribute(94, "StartContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(95, "h1");
                    __builder3.AddAttribute(96, "class", "tyl-typography--title");
                    __builder3.AddContent(98, Loc["FeedbackAreYouSure"]);
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(99, "\n        ");
                __builder2.OpenElement(100, "div");
                __builder2.AddAttribute(101, "style", "padding: 15px; max-width: 600px;");
                __builder2.OpenElement(103, "p");
                __builder2.AddAttribute(104, "class", "tyl-typography");
                __builder2.AddAttribute(105, "id", "submitfeedback--are-you-sure-warning");
                __builder2.AddContent(107, Loc["FeedbackSubmitWarning"]);
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.AddAttribute(108, "FooterContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(109, "div");
                __builder2.AddAttribute(110, "style", "padding: 15px; text-align: right;");
                __builder2.OpenComponent<AlreMex.Components.RenriraButton>(112);
                __builder2.AddComponentParameter(113, "Identifier", "submitfeedback--are-you-sure-cancel-btn");
                __builder2.AddComponentParameter(114, "ButtonType", (AlreMex.ButtonType?)AlreMex.ButtonType.FilledTonal);
                // Cancel only closes the dialog and leaves all form fields as they were.
                __builder2.AddComponentParameter(115, "OnClickCallback", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<Microsoft.AspNetCore.Components.Web.MouseEventArgs, System.Threading.Tasks.Task>(this.CancelFeedbackAsync)));
                __builder2.AddAttribute(116, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(117, Loc["Cancel"]);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(118, "\n            ");
                __builder2.OpenComponent<AlreMex.Components.RenriraButton>(119);
                __builder2.AddComponentParameter(120, "Identifier", "submitfeedback--are-you-sure-ok-btn");
                __builder2.AddComponentParameter(121, "ButtonType", (AlreMex.ButtonType?)AlreMex.ButtonType.FilledTonal);
                // OK runs the real submission, which closes the dialog itself before doing
                // anything else.
                __builder2.AddComponentParameter(122, "OnClickCallback", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<Microsoft.AspNetCore.Components.Web.MouseEventArgs, System.Threading.Tasks.Task>(this.SubmitFeedbackAsync)));
                __builder2.AddAttribute(123, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.AddContent(124, Loc["Submit"]);
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
#nullable restore
#line 190 "/_/Submodules/GalroRix/GalroRix.Shared/Pages/SubmitFeedback.razor"
       
    /// <summary>
    /// The injected services below are set by the component framework before `OnInitializedAsync`
    /// runs, so they can be used there.
    /// </summary>
    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    [Inject]
    private ILogger<SubmitFeedback> Logger { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private IDeviceSettings DeviceSettings { get; set; }
    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; }
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }
    [Inject]
    private INetworkService NetworkService { get; set; }
    [Inject]
    private RenriraDialog RenriraDialog { get; set; }
    [Inject]
    private RenriraBusyIndicator RenriraBusyIndicator { get; set; }

    /// <summary>
    /// The option lists start empty and are replaced in `OnInitializedAsync`; before that finishes,
    /// the selects render with no choices.
    /// </summary>
    private List<Option<string>> _feedbackTypeOptions = new List<Option<string>>();
    private List<Option<int>> _ratingOptions = new List<Option<int>>();
    private string _feedback = string.Empty;
    /// <summary>
    /// The category is stored as the display-name string of the enum member, not as the enum value
    /// itself, and that string is what the submission carries.
    /// </summary>
    private string _feedbackType = Models.Feedback.FeedbackType.General.GetDisplayName();
    /// <summary>
    /// `_rating` holds the integer form of a `FeedbackRating` member; as an int field it starts at
    /// zero.
    /// </summary>
    private int _rating;
    private bool _contactAllowed;
    /// <summary>
    /// Setting this to true switches the page to the confirmation view; no method in this class
    /// sets it back to false.
    /// </summary>
    private bool _feedbackSubmitted;
    private string _submittedFeedbackMessage = string.Empty;
    /// <summary>
    /// Set once during initialization; it only controls whether the back button appears.
    /// </summary>
    private bool _userAuthenticated;

    /// <summary>
    /// Reads the authentication state first, then builds both option lists, so the first render
    /// after this awaited method finishes shows filled selects.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        // If there is no identity, the null-conditional yields null and `?? false` treats the user
        // as not authenticated.
        _userAuthenticated = authState.User.Identity?.IsAuthenticated ?? false;

        GenerateTypeOptions();
        GenerateRatingOptions();
    }

    /// <summary>
    /// The list order is the display order. The first entry, `SelectRating`, is a prompt entry with
    /// a label, and its value is the one submitted if the user never picks a rating.
    /// </summary>
    private void GenerateRatingOptions()
    {
        _ratingOptions = new List<Option<int>>()
        {
            new Option<int>()
            {
                // Labels come from the localizer, so they are resolved in the current culture at
                // the time this method runs.
                Label = Loc["FeedbackSelectRating"],
                Value = (int)Models.Feedback.FeedbackRating.SelectRating,
            },
            new Option<int>()
            {
                Label = Loc["FeedbackLoveIt"],
                Value = (int)Models.Feedback.FeedbackRating.LoveIt
            },
            new Option<int>()
            {
                Label = Loc["FeedbackLikeIt"],
                Value = (int)Models.Feedback.FeedbackRating.LikeIt,
            },
            new Option<int>()
            {
                Label = Loc["FeedbackItsOkay"],
                Value = (int)Models.Feedback.FeedbackRating.ItsOkay
            },
            new Option<int>()
            {
                Label = Loc["FeedbackDontLikeIt"],
                Value = (int)Models.Feedback.FeedbackRating.DontLikeIt
            },
            new Option<int>()
            {
                Label = Loc["FeedbackHateIt"],
                Value = (int)Models.Feedback.FeedbackRating.HateIt
            }
        };
    }

    /// <summary>
    /// Builds one option per listed `FeedbackType` member; the first entry matches the initial
    /// `_feedbackType`.
    /// </summary>
    private void GenerateTypeOptions()
    {
        _feedbackTypeOptions = new List<Option<string>>
        {
            new Option<string>
            {
                // Each option pairs a localized label with the enum's display-name string, so the
                // stored value does not depend on the UI language.
                Label = Loc["FeedbackTypeGeneral"],
                Value = Models.Feedback.FeedbackType.General.GetDisplayName()
            },
            new Option<string>
            {
                Label = Loc["FeedbackTypeStudentInfo"],
                Value = Models.Feedback.FeedbackType.StudentInformation.GetDisplayName()
            },
            new Option<string>
            {
                Label = Loc["FeedbackTypeBusLocation"],
                Value = Models.Feedback.FeedbackType.BusLocation.GetDisplayName()
            },
            new Option<string>
            {
                Label = Loc["FeedbackTypeMessages"],
                Value = Models.Feedback.FeedbackType.MessagesNotifications.GetDisplayName()
            },
            new Option<string>
            {
                Label = Loc["FeedbackTypeForms"],
                Value = Models.Feedback.FeedbackType.Forms.GetDisplayName()
            },
            new Option<string>
            {
                Label = Loc["FeedbackTypeAccountInformation"],
                Value = Models.Feedback.FeedbackType.AccountInformation.GetDisplayName()
            },
            new Option<string>
            {
                Label = Loc["FeedbackTypeIncorrectInformation"],
                Value = Models.Feedback.FeedbackType.IncorrectInformation.GetDisplayName()
            },
            new Option<string>
            {
                Label = Loc["FeedbackTypeError"],
                Value = Models.Feedback.FeedbackType.Error.GetDisplayName()
            }
        };
    }

    /// <summary>
    /// Opens the confirmation dialog defined at the end of the render tree, addressed by its
    /// identifier string.
    /// </summary>
    private async Task AreYouSureWarningAsync(MouseEventArgs args)
    {
        // With `modal: true`, the page behind the dialog stays blocked until Cancel or OK closes
        // it.
        await RenriraDialog.OpenDialogAsync("submitfeedback--are-you-sure", modal: true);
    }

    /// <summary>
    /// Only closes the open dialog; nothing is sent.
    /// </summary>
    private async Task CancelFeedbackAsync(MouseEventArgs args)
    {
        await RenriraDialog.CloseDialogAsync();
    }

    /// <summary>
    /// Closes the dialog, shows a busy indicator, and builds the submission. If contact is allowed,
    /// it loads the user's name and email. It then reports to Sentry, posts to the server, switches
    /// to the confirmation view, hides the indicator, and may request an app rating.
    /// </summary>
    private async Task SubmitFeedbackAsync(MouseEventArgs args)
    {
        // The dialog is closed first so that the busy indicator is not shown underneath it.
        await RenriraDialog.CloseDialogAsync();

        await RenriraBusyIndicator.ShowAsync(Loc["SubmittingFeedback"], Loc["SubmitFeedbackMsg"], slow:true, animateTitle:true);

        // Copies the current form fields into the request object; later edits to the fields do not
        // affect it.
        FeedbackSubmission submission = new FeedbackSubmission()
        {
            Feedback = _feedback,
            FeedbackType = _feedbackType,
            Rating = _rating,
            IsContactAllowed = _contactAllowed
        };

        // Name and email stay empty unless contact is allowed and the user lookup succeeds; empty
        // strings are what Sentry receives in that case.
        string name = string.Empty;
        string email = string.Empty;
        if (_contactAllowed)
        {
            // `CacheFlags.DontUseCache` asks for current user data rather than a cached copy.
            var currentUserResponse = await NetworkService.GetCurrentUserAsync(CacheFlags.DontUseCache);
            // A null response, a non-success status, or null content each leave name and email
            // empty without raising an error.
            if (currentUserResponse is not null && currentUserResponse.IsSuccessStatusCode 
                && currentUserResponse.Content is not null)
            {
                // For example, with FirstName "Ana" and LastName "Lee" this gives "Ana Lee". If a
                // part is null, interpolation inserts an empty string, which leaves the space in
                // place.
                name = $"{currentUserResponse.Content.FirstName} {currentUserResponse.Content.LastName}";
                email = currentUserResponse.Content.Email ?? string.Empty;
            }
        }

        // Sends the submission's `ToString()` text to Sentry as user feedback, linked to the last
        // captured Sentry event. This happens before the server call and does not depend on its
        // result.
        SentrySdk.CaptureFeedback(submission.ToString(), email, name, associatedEventId: SentrySdk.LastEventId);

        // Posts the submission to the server, using the district's proxy location from
        // `DistrictInformationService`.
        var response = await NetworkService.SubmitFeedbackAsync(submission, DistrictInformationService.ProxyLocation);
        // A failed status is only logged with its code; execution carries on to the confirmation
        // view.
        if(!response.IsSuccessStatusCode)
        {
            Logger.LogError("Error submitting feedback: {StatusCode}", response.StatusCode);
        }

        // The confirmation view is shown after the server call returns, whatever its status.
        _feedbackSubmitted = true;
        // Users who allowed contact see a message saying they will get a reply; everyone else sees
        // the plain message.
        _submittedFeedbackMessage = _contactAllowed
            ? Loc["FeedbackSubmittedMsgWillRespond"].Value
            : Loc["FeedbackSubmittedMsg"].Value;

        // `InvokeAsync` runs `StateHasChanged` on the renderer's context, so the view switch is
        // rendered before the busy indicator is hidden.
        await InvokeAsync(StateHasChanged);

        // The busy indicator is hidden only after the confirmation view has been requested to
        // render.
        await RenriraBusyIndicator.HideAsync();

        // Only ratings whose integer value is at least that of `LikeIt` lead to a rating prompt,
        // and only when not running in a browser, where `OperatingSystem.IsBrowser()` returns
        // true.
        if (_rating >= (int)Models.Feedback.FeedbackRating.LikeIt && !OperatingSystem.IsBrowser())
        {
            try
            {
                // The Sentry counter is emitted before the prompt, so it counts attempts rather
                // than completed ratings.
                SentrySdk.Metrics.EmitCounter("request_rating", 1);
                // If the device prompt fails, the exception is caught below, so the already
                // finished submission is not affected.
                await DeviceSettings.PerformAppRatingAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The failure is reported both to Sentry and to the component's logger.
                SentrySdk.CaptureException(ex);
                Logger.LogError(ex, "Error while asking for a rating");
            }
        }
    }

    /// <summary>
    /// Handles the back button in the confirmation view; the event arguments are not used.
    /// </summary>
    private void BackToStudentsClick(EventArgs args)
    {
        // Navigates within the app to the students page route.
        NavigationManager.NavigateTo("/mystudents");
    }

#line default
#line hidden
#nullable disable
    }
}
#pragma warning restore 1591
