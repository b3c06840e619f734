/*
 * Loads and shows a form, chosen by the guid in the route, to signed-in or anonymous users. On
 * init it first resolves the district, either from the query string or from cache and then the
 * network. It stops with an error when no district is found or the district disallows public
 * forms; otherwise it checks authentication and fetches the form. Known error codes show an error
 * message and graphic, and a missing form navigates to the not-found route. The submit, reset and
 * cancel handlers flip the success and error flags the markup reads, then re-render.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components.FormComponents;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using System.Security.Claims;
using AlreMex;

namespace GalroRix.Shared.Pages.FormPages
{
    [Authorize]
    [AllowAnonymous]
    [Route("/form/{Id:guid}")]
    public partial class Form
    {
        /// <summary>
        /// Form guid from the route; an empty guid triggers navigation to the not-found route with
        /// the guid appended.
        /// </summary>
        [Parameter] public Guid Id { get; set; }
        /// <summary>
        /// When empty, district info comes from the cache first; when set, it is fetched with
        /// ForceRefresh deciding whether the cache is skipped.
        /// </summary>
        [Parameter, SupplyParameterFromQuery] public string District { get; set; } = string.Empty;
        [Parameter, SupplyParameterFromQuery] public bool ForceRefresh { get; set; }

        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = default!;
        [Inject] private TimeProvider TimeProvider { get; set; } = default!;
        [Inject] private NavigationManager NavigationManager { get; set; } = default!;
        [Inject] private INetworkService NetworkService { get; set; } = default!;
        [Inject] private IFormService FormService { get; set; } = default!;
        [Inject] private IDistrictInformationService DistrictInformationService { get; set; } = default!;
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = default!;
        [Inject] private ILogger<Form> Logger { get; set; } = default!;

        /// <summary>
        /// Stays null unless a form fetch succeeds; a null value at the end of VerifyAndLoadForm
        /// sends the user to the not-found page.
        /// </summary>
        private GalroRix.Models.Form? _form;

        private ClaimsPrincipal? _user { get; set; }
        /// <summary>
        /// Starts true and is only cleared by LoadingComplete.
        /// </summary>
        private bool _loading { get; set; } = true;
        private bool _districtLoaded { get; set; }
        private bool _showFormResponseSuccess { get; set; }
        private string? _successMessage { get; set; }
        private bool _showErrorMessage { get; set; }
        private string? _errorMessage { get; set; }
        private string? _errorGraphicUrl { get; set; }
        private bool _userAuthenticated { get; set; }
        private DistrictInformation? _districtInfo { get; set; }
        /// <summary>
        /// Proxy location copied from DistrictInformationService and passed to the form fetch.
        /// </summary>
        private string? _districtProxy { get; set; }
        private GalroRix.Models.FormResponse? _formResponse { get; set; }

        protected override async Task OnInitializedAsync()
        {
            //First lets see if we already have the district cached or if we have a district passed in the URL
            await LoadFormAsync();
            // Re-renders once loading has finished so the markup reflects the final flags.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// District loading must run before the form check, because the public-forms setting and
        /// the district guid used by the form calls come from _districtInfo; LoadingComplete runs
        /// on every path at the end.
        /// </summary>
        private async ValueTask LoadFormAsync()
        {
            const string NOT_FOUND_ROUTE = $"/form/notfound/";

            if (this.Id == Guid.Empty)
            {
                Logger?.LogInformation("Form ID is empty, redirecting to not found page");
                NavigationManager?.NavigateTo($"{NOT_FOUND_ROUTE}{this.Id}");
            }

            await LoadDistrict();

            //if the districtInfo is null either we could not load the info or we should show an error message
            if (_districtInfo is null)
            {
                Logger?.LogWarning("No district was able to be loaded.");
                _showErrorMessage = true;
                _errorMessage = Loc["FormPageDistrictNotFoundMessage"];
                _errorGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/no-search-results-spot-hero.svg";
            }
            else
            {
                // We won't request the form if the district doesn't allow public forms just show an error message
                if (_districtInfo.DistrictConfiguration?.AllowPublicForms == false)
                {
                    
                    Logger?.LogWarning("District does not allow public forms.");
                    _showErrorMessage = true;
                    _errorMessage = Loc["FormPageDistrictDoesNotAllowPublicForms"];
                    _errorGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/not-viewable-spot-hero.svg";
                }
                else
                {
                    // At this point we are not sure if the user is authenticated or not
                    // We have to check the user
                    // if authenticated
                    // get the public form by public guid
                    // if the user is not authenticated, we have to check if the form is public
                    await VerifyAndLoadForm();
                }
            }

            await LoadingComplete();
        }

        /// <summary>
        /// With no District in the URL, this makes a cache-only call and then a cache-skipping call
        /// if the service still holds no info; in that branch the fields are taken from
        /// DistrictInformationService, replacing what GetDistrictInformation assigned.
        /// </summary>
        private async ValueTask LoadDistrict()
        {
            Logger?.LogInformation("Loading page for the first time");
            if (string.IsNullOrEmpty(this.District))
            {
                Logger?.LogInformation("Attempting to use cached district info.");
                await GetDistrictInformation(false);
                _districtInfo = DistrictInformationService?.DistrictInformation;
                _districtProxy = DistrictInformationService?.ProxyLocation;

                if (_districtInfo is null)
                {
                    Logger?.LogInformation("No cached district info, getting online");
                    
                    await GetDistrictInformation(true);
                    _districtInfo = DistrictInformationService?.DistrictInformation;
                    _districtProxy = DistrictInformationService?.ProxyLocation;
                }
            }
            else
            {
                // Here the fields are set only by GetDistrictInformation; ForceRefresh true maps
                // to SkipCache, false to CacheOnly.
                Logger?.LogInformation("District is provided in URL, getting online");
                await GetDistrictInformation(ForceRefresh);
            }
            // Set whether or not any district info was found.
            _districtLoaded = true;
        }

        private async ValueTask VerifyAndLoadForm()
        {
            AuthenticationState authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            bool getForm = false;
            // A null Identity counts as unauthenticated because of the ?? false.
            if (authState.User.Identity?.IsAuthenticated ?? false)
            {
                Logger?.LogInformation("User is authenticated, allow to get form if form guid is correct");
                //If the user is authenticated they can submit to get a form
                getForm = true;

                // Keeps the principal and the authenticated flag; the flag later picks the cancel
                // destination and the anonymous setting of the form fetch.
                _user = authState.User;
                _userAuthenticated = true;
                await InvokeAsync(StateHasChanged);
            }
            else
            {
                Logger?.LogInformation("User is not authenticated, checking if form is public");
                // Anonymous users may only fetch the form if the service reports it public for
                // this district; an empty string is sent when there is no district guid.
                getForm = await FormService.IsFormPublicAsync(Id, _districtInfo?.DistrictGuid ?? "");
                Logger?.LogInformation("Form is public: {0}", getForm);
            }

            Refit.ApiResponse<GalroRix.Models.Form?>? response = null;
            if (getForm)
            {
                Logger?.LogInformation("Getting form information");
                // Authenticated users fetch with allowAnonymous false and anonymous users with
                // true; when getForm is false, response stays null and every check below falls
                // through.
                response = await NetworkService.GetFormByPublicGuidAsync(Id, _districtProxy, GalroRix.Models.CacheFlags.CacheOnly, allowAnonymous: !this._userAuthenticated, _districtInfo?.DistrictGuid ?? "");
            }

            // Error codes are tested in order, and the first match sets the message and graphic,
            // completes loading and returns, so _form stays null without a redirect to not-found.
            if (response?.IsErrorCode(ErrorCodes.FormNotYetAvailable) is true)
            {
                Logger?.LogInformation("Form is not yet available.");
                _showErrorMessage = true;
                _errorGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/coming-soon-spot-hero.svg";
                _errorMessage = Loc["FormPageFormNotYetAvailable"];
                await LoadingComplete();
                return;
            }

            if (response?.IsErrorCode(ErrorCodes.FormLinkExpired) is true)
            {
                Logger?.LogInformation("Form is expired.");
                _showErrorMessage = true;
                _errorGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/expired-link-spot-hero.svg";
                _errorMessage = Loc["FormPageFormExpired"];
                await LoadingComplete();
                return;
            }

            // Matched by comparing GetErrorCode with UserAccessNotAllowed, and shown as an
            // already-submitted message.
            if (response?.GetErrorCode() == ErrorCodes.UserAccessNotAllowed)
            {
                Logger?.LogInformation("Form was already submitted.");
                _showErrorMessage = true;
                _errorGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/chickadee-guide-spot-hero-04.svg";
                _errorMessage = Loc["FormPageFormAlreadySubmitted"];
                await LoadingComplete();
                return;
            }

            //Here we should make sure the form is non-null.
            //if form is null a message saying the form was not found will display
            if (response?.IsSuccessStatusCode == true)
            {
                _form = response.Content;
                // Uses the form's custom success message when it is non-empty, otherwise the
                // localized default.
                _successMessage = !string.IsNullOrEmpty(_form?.CustomSuccessMessage) ? _form?.CustomSuccessMessage : Loc["FormPageControlYourFormSubmitteddSuccessfully"];
            }
            // Reached with a null form when the form was not public, the status was an error
            // without a handled code, or the content was null; all of these navigate to not-found.
            if (_form is null)
            {
                Logger?.LogInformation("Form is not public or user is not logged in");
                NavigationManager?.NavigateTo($"/form/notfound/{Id}");
            }
        }

        /// <summary>
        /// The District value is passed for both of the first two arguments; on a failed status
        /// neither field is changed.
        /// </summary>
        private async ValueTask GetDistrictInformation(bool skipCache = false)
        {
            var districtInfoResponse = await NetworkService.GetPublicDistrictInformationAsync(District, District, skipCache ? GalroRix.Models.CacheFlags.SkipCache : GalroRix.Models.CacheFlags.CacheOnly);

            if (districtInfoResponse.IsSuccessStatusCode)
            {
                _districtInfo = districtInfoResponse.Content;
                _districtProxy = DistrictInformationService?.ProxyLocation;
                Logger?.LogInformation("Allows public forms: {0}", districtInfoResponse?.Content?.DistrictConfiguration?.AllowPublicForms);
            }
        }

        /// <summary>
        /// Clears the loading flag and re-renders; it can be reached more than once in a single
        /// load.
        /// </summary>
        private async Task LoadingComplete()
        {
            _loading = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Receives the submitted response from the form component; null means the submission
        /// failed and shows the localized submission error instead.
        /// </summary>
        private async Task OnSubmitClick(GalroRix.Models.FormResponse? response)
        {
            Logger?.LogInformation("Submitted response.");

            if (response is not null)
            {
                Logger?.LogInformation("Form response rendering...");
                // Stamps the submission time as local time, taken from the injected TimeProvider.
                response.Submitted = TimeProvider.GetUtcNow().LocalDateTime;
                _formResponse = response;
                _showFormResponseSuccess = true;
                Logger?.LogInformation("Clearing local cache...");
                // Clears the cached forms and form responses so that later lists are fetched again
                // and include this submission.
                await FormService.ClearFormsAsync().ConfigureAwait(false);
                await FormService.ClearFormResponsesAsync().ConfigureAwait(false);
            }
            else
            {
                _showErrorMessage = true;
                _errorMessage = Loc["FormSubmissionSubmissionError"];
            }
            
            await InvokeAsync(StateHasChanged);
            // Calls the JavaScript function scrollIntoView with the id form-page after
            // re-rendering, so the success or error panel is in view.
            await JSRuntime.InvokeVoidAsync("scrollIntoView", "form-page");
        }

        /// <summary>
        /// Hides both the error and success panels so the form shows again; _formResponse and _form
        /// are left as they were.
        /// </summary>
        private async Task ResetForm()
        {
            Logger.LogInformation("Resetting form");
            _showErrorMessage = false;
            _showFormResponseSuccess = false;
            await InvokeAsync(StateHasChanged);
            await JSRuntime.InvokeVoidAsync("scrollIntoView", "form-page");
        }

        private void OnLoginClickCallback()
        {
            NavigationManager?.NavigateTo("/authentication/login");
        }

        /// <summary>
        /// Authenticated users go back to the forms list, adding forceRefresh=true after a
        /// successful submission so the list reloads; anonymous users go to the root.
        /// </summary>
        private void OnCancelClick()
        {
            if (_userAuthenticated)
            {
                var url = _showFormResponseSuccess ? "/forms?forceRefresh=true" : "/forms";
                NavigationManager?.NavigateTo(url);
            }
            else
            {
                NavigationManager?.NavigateTo("/");
            }
        }
    }
}
