/*
 * Lets a signed-in user search for a district, pick one and join it, then waits until the user's
 * access token lists that district's GUID among its groups before sending them to /mystudents.
 * Typing arms a one-second timer; when it fires, HandleTimer queries NetworkService through
 * FindDistricts and fills the result list the page selects from. SelectClick joins the chosen
 * district, clears cached student and message data and records the choice in SimpleSettings. In a
 * browser it stores a short-lived "district_just_added" marker and reloads, and OnInitializedAsync
 * then keeps reloading until the token carries the group or the marker expires; elsewhere
 * SelectClick polls for a fresh token in place.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages
{
    [Authorize]
    [Route("/selectdistrict")]
    public partial class SelectDistrict : IDisposable
    {
        [Inject] private IAuthenticationService AuthenticationService { get; set; }
        [Inject] private Microsoft.AspNetCore.Components.WebAssembly.Authentication.SignOutSessionStateManager SignOutManager { get; set; }
        [Inject] private Microsoft.AspNetCore.Components.WebAssembly.Authentication.IAccessTokenProvider AccessTokenProvider { get; set; }
        [Inject] private IDeviceSettings DeviceSettings { get; set; }
        [Inject] private IStudentService StudentService { get; set; }
        [Inject] private IDistrictInformationService DistrictInformationService { get; init; }
        [Inject] private ISimpleSettings SimpleSettings { get; init; }
        [Inject] private RenriraBusyIndicator BusyIndicator { get; set; }
        [Inject] private RenriraDialog RenriraDialog { get; set; }
        [Inject] private INetworkService NetworkService { get; init; }
        [Inject] private NavigationManager NavigationManager { get; init; }
        [Inject] private ILogger<SelectDistrict> Logger { get; init; }
        [Inject] private IStringLocalizer<AppStrings> Loc { get; init; }

        /// <summary>
        /// The polling in SelectClick waits SEARCH_DELAY between tries, so a failed join wait lasts
        /// about 3 × 5000 ms = 15 seconds before signing out.
        /// </summary>
        const int MAX_SEARCH_ATTEMPTS = 3;
        const int SEARCH_DELAY = 5000;
        /// <summary>
        /// Extra pause after results arrive before _hasSearched is set and the loading state ends.
        /// </summary>
        const int FILTER_DELAY = 2000;
        internal string _districtJoinError = string.Empty;
        internal string _matchText = string.Empty;
        /// <summary>
        /// Replaced wholesale by HandleTimer; SelectClick reads the Selected flags from this list,
        /// not from _selectedDistrict.
        /// </summary>
        internal IList<District> _filteredDistrictResults = new List<District> { };
        internal bool _hasSearched;
        internal bool _canUseLocation;
        internal bool _useLocation;
        internal bool _isLoadingDistricts;
        internal bool _districtJustAdded;
        internal District _selectedDistrict;
        private bool _noSelectedDistrict => _selectedDistrict == null;
        /// <summary>
        /// Debounce timer built in OnInitializedAsync and started by StartTimer.
        /// </summary>
        private static Timer _typeAheadTimer { get; set; }

        /// <summary>
        /// Returns an empty list without a network call for null or empty input, and also when the
        /// response is null, unsuccessful or has no content, so a failed search shows no results
        /// rather than an error.
        /// </summary>
        private async ValueTask<IList<District>> FindDistricts(string match)
        {
            if (string.IsNullOrEmpty(match))
            {
                return new List<District>();
            }

            var districtInformation = await NetworkService.FindDistrictAsync(match);
            if (districtInformation != null && districtInformation.IsSuccessStatusCode && districtInformation.Content != null)
            {
                // Null text fields become empty strings; ProxyLocation stays null when the
                // district has no configuration, and SelectClick passes it on to JoinDistrict as
                // is.
                return districtInformation.Content.Select(d => new District
                {
                    DistrictDescription = d.DistrictDescription ?? string.Empty,
                    DistrictGuid = d.DistrictGuid ?? string.Empty,
                    DistrictLogo = d.Logo ?? string.Empty,
                    DistrictName = d.DistrictName ?? string.Empty,
                    Selected = false,
                    ProxyLocation = d.DistrictConfiguration?.ProxyLocation
                }).ToList();
            }
            return new List<District>();
        }

        /// <summary>
        /// Clears every result first so at most one district is flagged, then records the clicked
        /// district in _selectedDistrict only if it ends up selected.
        /// </summary>
        private void DistrictSelected(District district)
        {
            foreach (var d in _filteredDistrictResults)
            {
                d.Selected = false;
            }
            district.Selected = !district.Selected;
            _selectedDistrict = district.Selected ? district : null;
        }

        protected override async Task OnInitializedAsync()
        {
            _typeAheadTimer = new Timer(1000);
            // Elapsed is raised off the render context, which is why HandleTimer wraps each
            // StateHasChanged in InvokeAsync.
            _typeAheadTimer.Elapsed += async (sender, e) => await HandleTimer();

            if (await SimpleSettings.ContainsKey("district_just_added"))
            {
                var cachedValue = await SimpleSettings.GetItem<string>("district_just_added");
                // Expires is compared with UtcNow ticks. A missing entry makes both comparisons
                // false and falls through to the last else, leaving _districtJustAdded false.
                if (cachedValue?.Expires > DateTime.UtcNow.Ticks)
                {
                    _districtJustAdded = true;
                    // Each forced reload reruns this check, so the page loops every SEARCH_DELAY
                    // until the token lists the stored GUID or the three-minute marker from
                    // SelectClick expires.
                    var tokenResult = await AccessTokenProvider.RequestAccessToken();
                    if (tokenResult.TryGetToken(out var token))
                    {
                        if (token != null)
                        {
                            var groups = token.GetGroupsFromToken();
                            if (groups?.Contains(cachedValue.Setting) == true)
                            {
                                Logger.LogInformation("District just added. Redirecting to home page");
                                // Both keys are removed before leaving so the next visit to this
                                // page starts without the pending-join state.
                                await SimpleSettings.RemoveItem("selected_district");
                                await SimpleSettings.RemoveItem("district_just_added");
                                NavigationManager.NavigateTo("/mystudents", true);
                                await InvokeAsync(StateHasChanged);
                                return;
                            }
                        }
                        Logger.LogInformation("Access token does not contain the district yet");
                        await InvokeAsync(StateHasChanged);
                        await Task.Delay(SEARCH_DELAY);
                        // This is because Microsoft doesn't put the districtguid in the roles onto the token.
                        NavigationManager.Refresh(true);
                    }
                    else
                    {
                        Logger.LogInformation("Unable to get access token");
                        await InvokeAsync(StateHasChanged);
                        await Task.Delay(SEARCH_DELAY);
                        // This is because Microsoft doesn't put the districtguid in the roles onto the token.
                        NavigationManager.Refresh(true);
                    }
                }
                else if (cachedValue?.Expires < DateTime.UtcNow.Ticks)
                {
                    // An expired marker means the group never appeared on the token within its
                    // lifetime; the user is logged out so a new sign-in can issue a fresh token.
                    await SimpleSettings.RemoveItem("district_just_added");
                    await AuthenticationService.LogoutAsync();
                }
                else
                {
                    _districtJustAdded = false;
                }
            }
            else
            {
                _districtJustAdded = false;
            }
            
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Disabling and re-enabling restarts the one-second interval, so each keystroke pushes the
        /// search back; while a search is running no new one is armed.
        /// </summary>
        private void StartTimer()
        {
            if (!_isLoadingDistricts)
            {
                _typeAheadTimer.Enabled = false;
                _typeAheadTimer.Enabled = true;
            }
        }

        private async Task HandleTimer()
        {
            _isLoadingDistricts = true;
            // Stops the timer so one pause in typing triggers one search rather than one per
            // second.
            _typeAheadTimer.Enabled = false;

            // Gotta call this so Blazor will update the UI.
            await InvokeAsync(StateHasChanged);

            var districts = await FindDistricts(_matchText);
            _filteredDistrictResults = districts;
            await Task.Delay(FILTER_DELAY);

            _hasSearched = true;
            _isLoadingDistricts = false;
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Example: "ab" (length 2) clears _hasSearched and returns without searching, while "abc"
        /// stores the text and arms the timer. Null text clears the fields but, since null?.Length
        /// &lt;= 2 is false, still reaches StartTimer, and FindDistricts then returns an empty
        /// list.
        /// </summary>
        private async Task OnTextChanged(string text)
        {
            await Task.Yield();
            
            if (string.IsNullOrEmpty(text))
            {
                _districtJoinError = "";
                _matchText = "";
            }

            if (text?.Length <= 2)
            {
                _hasSearched = false;
                _isLoadingDistricts = false; ;
                return;
            }
            
            _matchText = text;
            StartTimer();
        }

        private void CheckBoxedChanged(ChangeEventArgs e)
        {
            _ = e.Value;
        }

        private void CancelClick(EventArgs args)
        {
            NavigationManager.NavigateTo("/mystudents", true);
        }

        private async void SelectClick(EventArgs args)
        {
            _districtJoinError = string.Empty;

            var selectedDistricts = _filteredDistrictResults.Where(x => x.Selected).ToList();

            // Zero or several flagged results both show the same localized prompt and stop before
            // any network call.
            if (selectedDistricts.Count != 1)
            {
                _districtJoinError = Loc["seldistPleaseSelect"]!;
                await InvokeAsync(StateHasChanged);
                return;
            }

            // No continue happening if no district name is selected
            var selectedDistrict = selectedDistricts.First();

            // The district name is shown under the busy indicator only on tablets; other devices
            // get an empty message.
            var msg = await DeviceSettings.IsTabletAsync() ? string.Format(Loc["DistrictJoinMsg"], selectedDistrict.DistrictName) : string.Empty;

            await BusyIndicator.ShowAsync(Loc["DistrictJoin"], msg);

            var joinResult = await NetworkService.JoinDistrict(new DistrictInformation { DistrictGuid = selectedDistrict.DistrictGuid }, selectedDistrict.ProxyLocation);

            if (joinResult.IsSuccessStatusCode == false)
            {
                // A 409 Conflict gets its own localized message; any other failure shows the Refit
                // error body when present, else a generic message.
                if (joinResult.StatusCode == HttpStatusCode.Conflict)
                {
                    _districtJoinError = Loc["AlreadyInDistrictError"]!;
                }
                else
                {
                    _districtJoinError = (joinResult.Error as Refit.ApiException)?.Content ?? Loc["SelectDistrictUnableToAddDistrict"];
                }

                await BusyIndicator.HideAsync();

                await InvokeAsync(StateHasChanged);
            }
            else
            {
                // Cached district info, students and message data are cleared so nothing from the
                // previous district is shown after the switch.
                await DistrictInformationService.ClearDistrictInformationAsync();
                await StudentService.ClearStudents();
                await SimpleSettings.RemoveItem("CURRENT_MSG_CATEGORIES");
                await SimpleSettings.RemoveItem("CURRENT_MSGS");

                // Kept for seven days, while the marker below lasts three minutes and only bounds
                // how long OnInitializedAsync keeps reloading.
                await SimpleSettings.SaveItem<string>("selected_district", selectedDistrict.DistrictGuid, TimeSpan.FromDays(7));

                // This is going to check and see if we are on a browser - the mobile device do not appear to be able to refresh token.
                if(OperatingSystem.IsBrowser())
                {
                    await SimpleSettings.SaveItem("district_just_added", selectedDistrict.DistrictGuid, TimeSpan.FromMinutes(3));

                    // The result is built locally with status RequiresRedirect and an empty token,
                    // pointing at the login route with the current page as return URL.
                    var twTokenResult = new AccessTokenResult(
                        AccessTokenResultStatus.RequiresRedirect,
                        new AccessToken(),
                        "/authentication/login",
                        new InteractiveRequestOptions()
                        {
                            Interaction = Microsoft.AspNetCore.Components.WebAssembly.Authentication.InteractionType.GetToken,
                            ReturnUrl = NavigationManager.Uri,
                        });
                    if (twTokenResult.TryGetToken(out var twToken) && twToken != null)
                    {
                        var groups = twToken.GetGroupsFromToken();
                        if (groups?.Contains(selectedDistrict.DistrictGuid) == true)
                        {
                            NavigationManager.NavigateTo("/mystudents", true);
                            return;
                        }
                    }

                    // When no matching group is found, the busy indicator is hidden and the forced
                    // reload hands over to OnInitializedAsync, which reads the marker saved above.
                    await BusyIndicator.HideAsync();


                    // This is because Microsoft doesn't put the districtguid in the roles onto the token.
                    NavigationManager.Refresh(true);
                    
                }
                else
                {
                    _districtJustAdded = true;

                    await InvokeAsync(StateHasChanged);

                    await BusyIndicator.HideAsync();
                    int attempts = 0;
                    do
                    {
                        // Asks for a token with the "new" scope on each pass, checking whether the
                        // joined district's GUID now appears in its groups.
                        var tokenResult = await AccessTokenProvider.RequestAccessToken(
                        new AccessTokenRequestOptions()
                        {
                            Scopes = new List<string>() { "new" }
                        });
                        if (tokenResult.TryGetToken(out var token) && token != null)
                        {
                            var groups = token.GetGroupsFromToken();
                            if (groups?.Contains(selectedDistrict.DistrictGuid) == true)
                            {
                                NavigationManager.NavigateTo("/mystudents", true);
                                // The break skips the increment, so attempts is at most 2 here;
                                // for example a match on the first pass leaves it at 0, and the
                                // check below returns.
                                break;
                            }
                        }

                        await Task.Delay(SEARCH_DELAY);
                        attempts++;
                    } while (attempts < MAX_SEARCH_ATTEMPTS);
                    
                    // Only when all three tries miss does attempts equal MAX_SEARCH_ATTEMPTS,
                    // leading to sign-out state and a forced reload of the current page.
                    if (attempts != MAX_SEARCH_ATTEMPTS)
                    {
                        return;
                    }

                    await SignOutManager.SetSignOutState();
                    // This is because Microsoft doesn't put the districtguid in the roles onto the token.
                    NavigationManager.NavigateTo(NavigationManager.Uri, true);

                }
            }
        }

        public void Dispose()
        {
            // Disposes the shared static timer; the page must have been initialized for it to
            // exist.
            _typeAheadTimer.Dispose();
        }

        
    }
}
