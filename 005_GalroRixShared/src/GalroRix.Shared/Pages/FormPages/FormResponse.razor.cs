/*
 * Shows one submitted form response, picked by the integer route id, to an authorized user.
 * Initialization reads the district from the district information service, then fetches the
 * response with CacheFlags.NoCache and HTML-decodes its text. Each load path either stores the
 * record or fills the error title, message and graphic fields, then clears the loading flag and
 * re-renders. BuildRenderTree checks the loading placeholder, then the error view, then the
 * response card, and draws only the first that applies.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Components.FormComponents;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;
using FormResponseRecord = GalroRix.Models.FormResponse;

namespace GalroRix.Shared.Pages.FormPages;

/// <summary>
/// Unauthorized users are stopped by the authorization framework before this page renders, and the
/// int constraint means a non-numeric id segment does not match this route.
/// </summary>
[Authorize]
[Route("/formresponse/{FormResponseId:int}")]
public class FormResponse : ComponentBase
{
    /// <summary>
    /// Bound from the route segment; LoadFormResponse treats 0 as not found and makes no network
    /// call for it.
    /// </summary>
    [Parameter] public int FormResponseId { get; set; }

    private bool _loading { get; set; }
    private bool _showSuccess { get; set; }
    private bool _showError { get; set; }
    private string _errorTitle { get; set; }
    private string _errorMessage { get; set; }
    private string _errorGraphicUrl { get; set; }
    private FormResponseRecord? _formResponse { get; set; }
    private DistrictInformation? _districtInfo { get; set; }
    
    [Inject] private ILogger<FormResponse> Logger { get; set; }
    [Inject] private IDistrictInformationService DistrictInformationService { get; set; }
    [Inject] private INetworkService NetworkService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private IStringLocalizer<AppStrings> Loc { get; set; }

    /// <summary>
    /// Sequence numbers must stay fixed literals per source position so the renderer can diff one
    /// render against the next; gaps are harmless, but reusing a number for a different position
    /// would confuse that diff.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (_loading)
        {
            builder.OpenComponent<FormPageLoading>(0);
            builder.CloseComponent();
            return;
        }

        // Because of the early return below, the error view wins over the content view, so a set
        // _showError hides any loaded response.
        if (_showError)
        {
            builder.OpenComponent<RenriraToolbar>(1);
            // Render fragments are lambdas run when the child renders, so they read this
            // component's fields at that time.
            builder.AddAttribute(2, "StartContent", (RenderFragment)(startBuilder =>
            {
                startBuilder.OpenComponent<RenriraIconButton>(3);
                startBuilder.AddComponentParameter(4, "Icon", "arrow_back");
                startBuilder.AddComponentParameter(5, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClick));
                startBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "form-response-page--error-container");
            builder.OpenComponent<InformationState>(10);
            builder.AddComponentParameter(11, "Title", _errorTitle);
            builder.AddComponentParameter(12, "Message", _errorMessage);
            builder.AddComponentParameter(13, "GraphicSVGUrl", _errorGraphicUrl);
            builder.CloseComponent();

            builder.OpenElement(15, "div");
            builder.OpenComponent<RenriraButton>(17);
            builder.AddComponentParameter(18, "StartIcon", "arrow_back");
            builder.AddComponentParameter(19, "Class", "button-full-width");
            builder.AddComponentParameter(20, "Style", "margin-top:16px; max-width: 450px;");
            builder.AddComponentParameter(21, "ButtonType", default(ButtonType));
            builder.AddComponentParameter(22, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClick));
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.AddContent(24, Loc["Back"].Value);
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            return;
        }

        // The first early return already rules out _loading here, so in effect this branch runs
        // once a record has been loaded.
        if (!_loading && _formResponse is not null)
        {
            builder.OpenComponent<RenriraToolbar>(25);
            builder.AddAttribute(26, "StartContent", (RenderFragment)(startBuilder =>
            {
                startBuilder.OpenComponent<RenriraIconButton>(27);
                startBuilder.AddComponentParameter(28, "Icon", "arrow_back");
                startBuilder.AddComponentParameter(29, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackButtonClick));
                startBuilder.CloseComponent();
            }));
            builder.AddAttribute(30, "CenterContent", (RenderFragment)(centerBuilder =>
            {
                centerBuilder.OpenElement(31, "h3");
                centerBuilder.AddAttribute(32, "class", "form-response-page--form-title-text");
                centerBuilder.AddAttribute(33, "title", _formResponse?.Form.FormName);
                centerBuilder.AddContent(35, _formResponse?.Form.FormName);
                centerBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "form-response-page-response-control--container");
            builder.OpenComponent<RenriraCard>(40);
            builder.AddComponentParameter(41, "Outlined", true);
            builder.AddComponentParameter(42, "HasPadding", true);
            builder.AddComponentParameter(43, "Class", "successful-submission--card");
            builder.AddAttribute(44, "HeaderContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenElement(45, "h3");
                headerBuilder.AddAttribute(46, "title", _formResponse?.Form.FormName);
                headerBuilder.AddContent(48, _formResponse?.Form.FormName);
                headerBuilder.CloseElement();
            }));
            builder.AddAttribute(49, "BodyContent", (RenderFragment)(bodyBuilder =>
            {
                // With a loaded record, the page control is added only when its Response text is
                // not null; otherwise the card body stays empty.
                if (_formResponse is null || _formResponse.Response is not null)
                {
                    bodyBuilder.OpenComponent<FormResponsePageControl>(50);
                    bodyBuilder.AddComponentParameter(51, "FormResponse", _formResponse);
                    bodyBuilder.AddComponentParameter(52, "ShowOkButton", false);
                    bodyBuilder.AddComponentParameter(53, "DistrictName", _districtInfo?.DistrictName);
                    bodyBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();

            builder.OpenComponent<FormPageNavigationButtons>(55);
            builder.AddComponentParameter(56, "ForceRefresh", _showSuccess);
            builder.AddComponentParameter(57, "BackButtonType", default(ButtonType));
            builder.AddComponentParameter(58, "IsUserAuthenticated", true);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// The district check comes first, and the later fetch also reads the service's ProxyLocation.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        Logger.LogInformation("Loading Form response page");

        _districtInfo = DistrictInformationService?.DistrictInformation;
        if (_districtInfo is null)
        {
            Logger?.LogWarning("No district was able to be loaded.");
            _showError = true;
            _errorTitle = string.Empty;
            _errorMessage = Loc["FormPageDistrictNotFoundMessage"];
            _errorGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/no-search-results-spot-hero.svg";

            // Returning here skips the fetch, so _formResponse stays null and only the error view
            // can render.
            await LoadingComplete();
            return;
        }

        Logger.LogInformation("District info available, fetching form response.");
        await LoadFormResponse();
        await InvokeAsync(StateHasChanged);
    }

    private async ValueTask LoadFormResponse()
    {
        // Example: navigating to /formresponse/0 binds FormResponseId to 0, which equals
        // default(int), so no request is made and the not-found error is shown.
        if (FormResponseId == default)
        {
            Logger?.LogInformation("Form Response Id is 0, showing to not found error");
            // The loading flag is cleared before the error fields are set; the re-render inside
            // SetNotFoundError then draws the error view.
            await LoadingComplete();
            await SetNotFoundError();
            return;
        }

        await VerifyAndLoadFormResponse();
    }

    private async ValueTask VerifyAndLoadFormResponse()
    {
        Logger.LogInformation("Fetching form response");
        var response = await NetworkService.GetFormResponseAsync(FormResponseId, DistrictInformationService?.ProxyLocation, CacheFlags.NoCache);
        // Any unsuccessful result, whatever its status, is shown as the same not-found error.
        if (!response.IsSuccessful)
        {
            Logger.LogInformation("Form Response not found, showing error.");
            await SetNotFoundError();
        }
        else
        {
            Logger.LogInformation("Form Response found, loading form response.");
            // A successful response with null Content still yields an empty record, so the content
            // branch renders with that record's defaults.
            _formResponse = response?.Content ?? new FormResponseRecord();
            // Decodes HTML entities in the response text, for example "a &amp; b" becomes "a & b",
            // before it reaches FormResponsePageControl.
            _formResponse.Response = System.Net.WebUtility.HtmlDecode(_formResponse.Response);
        }

        // Runs on both branches, so the loading flag clears whether or not the fetch succeeded.
        await LoadingComplete();
    }

    private async Task SetNotFoundError()
    {
        // Task.Yield makes the rest of this method run as a continuation, so the caller regains
        // control before the error fields change.
        await Task.Yield();
        _showError = true;
        _errorTitle = Loc["FormResponsePageNotFoundTitle"];
        _errorMessage = Loc["FormResponsePageNotFoundMessage"];
        _errorGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-error-spot-hero.svg";

        // InvokeAsync routes StateHasChanged through the component's dispatcher, because after
        // Task.Yield this code runs as a continuation.
        await InvokeAsync(StateHasChanged);
    }

    private void OnBackButtonClick()
    {
        // Returns to the forms list with activetab=1 in the query string; both back controls in
        // the error view and the toolbar back button in the content view call this.
        NavigationManager.NavigateTo("/forms?activetab=1");
    }

    private async Task LoadingComplete()
    {
        _loading = false;
        await InvokeAsync(StateHasChanged);
    }
}
