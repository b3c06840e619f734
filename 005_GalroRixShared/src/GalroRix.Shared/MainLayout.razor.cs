/*
 * Code-behind for the main authorized layout, which loads district information, tracks whether the
 * user is signed in, refreshes the map API key and registers the device for push notifications.
 * Initialization loads the current district, runs the district check, refreshes the map key and
 * reads the auth state, then subscribes to district change events. The first render subscribes to
 * authentication state changes. Each of these two event handlers reruns the district check.
 * DisposeAsync removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Services;
using Refit;
using Microsoft.Extensions.Configuration;

namespace GalroRix.Shared;
/// <summary>
/// Main layout base class
/// </summary>
[Authorize]
public partial class MainLayout : IAsyncDisposable
{
    /// <summary>
    /// Settings key under which the list of subscribed notification tags is stored.
    /// </summary>
    private const string NOTIFICATION_SETTINGS = "NOTIFICATION_SETTINGS";

    private CustomErrorBoundary? errorBoundary;
    /// <summary>
    /// Set true in the browser or after a successful registration response; while it stays false,
    /// every render calls SetupNotifications again.
    /// </summary>
    private bool _notificationsRegistered;
    /// <summary>
    /// Stops a render that arrives while registration is still awaiting from starting a second
    /// registration.
    /// </summary>
    private bool _notificationSetupInProgress;
    /// <summary>
    /// Cached sign-in flag, written by both IsUserAuthenticatedAsync and
    /// AuthenticationStateChanged, and read by AllowNavMenu.
    /// </summary>
    private bool _userAuthenticated;
    private string _districtMessage = string.Empty;

    /// <summary>
    /// The district token
    /// </summary>
#pragma warning disable CS1591
    [SupplyParameterFromQuery] 
    public string? District { get; set; }
#pragma warning restore CS1591

    /// <inheritdoc />
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Renders once before the slower district and authentication lookups below finish.
        await InvokeAsync(StateHasChanged);

        if (DistrictInformationService != null)
        {
            await DistrictInformationService.GetCurrentDistrictInformationAsync(TokenProvider);
            _districtMessage = DistrictInformationService.DistrictInformation?.DistrictMessage;
        }
        
        await CheckIfDistrictAvailable();
        await RefreshMapApiKey();
        await IsUserAuthenticatedAsync();

        if (DistrictInformationService != null)
        {
            // Subscribed only after the initial lookups, so changes raised during them reach no
            // handler here.
            DistrictInformationService.DistrictInformationChanged
                += DistrictInformationChanged;
        }
    }

    /// <summary>
    /// A null state, user or identity counts as signed out. The layout rerenders only when the flag
    /// flips, but the district check runs on every event.
    /// </summary>
    private async void AuthenticationStateChanged(Task<AuthenticationState> task)
    {
        bool? authenticated = (await task)?.User.Identity?.IsAuthenticated;

        var isAuthenticated = authenticated != null && authenticated.Value;

        if (isAuthenticated != _userAuthenticated)
        {
            _userAuthenticated = isAuthenticated;
            await InvokeAsync(StateHasChanged);
        }
        await CheckIfDistrictAvailable();
    }

    /// <inheritdoc />
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Subscribed once, on the first render only; DisposeAsync removes it.
            AuthenticationStateProvider.AuthenticationStateChanged += AuthenticationStateChanged;
            Configuration["ArcGISAssetsPath"] = "/_content/dymaptic.GeoBlazor.Core/assets";
        }

        // Called after every render, not only the first.
        await RefreshMapApiKey();

        // Retries after each render until registration succeeds or is skipped in the browser.
        if (!_notificationsRegistered)
        {
            await SetupNotifications();
        }
    }

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // After a render in which the boundary caught an exception, logs its message and stack
        // trace, then calls Recover to reset the boundary.
        if (errorBoundary?.ThrownException == null) return;
        Logger.LogError("CAUGHT EXCEPTION: " + errorBoundary.ThrownException?.Message + " - " + errorBoundary.ThrownException?.StackTrace);
        errorBoundary.Recover();
    }

    private async void DistrictInformationChanged(object? sender, EventArgs args)
    {
        await CheckIfDistrictAvailable();
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// A District query value takes priority: that district's public information is fetched,
    /// allowing a cached copy, and its message is used on success. Otherwise, if an access token is
    /// obtained, the user is sent to /selectdistrict when the token lists no district. The current
    /// district configuration is loaded only when no token is obtained and none is loaded yet. A
    /// rerender follows in every case.
    /// </summary>
    private async ValueTask CheckIfDistrictAvailable()
    {
        if (!string.IsNullOrEmpty(District))
        {
            ApiResponse<DistrictInformation> response = 
                await NetworkService.GetPublicDistrictInformationAsync(District, District, CacheFlags.CheckForCachedItem);

            if (response.IsSuccessStatusCode)
            {
                _districtMessage = response.Content!.DistrictMessage;
            }
        }
        else if (await TokenProvider.RequestAccessToken() is { } result 
            && result.TryGetToken(out AccessToken token))
        {
            // Pages whose URI contains "logout" are exempt, so signing out is not redirected.
            if (!token.HasAtLeastOneDistrict() && !NavigationManager.Uri.Contains("logout"))
            {
                NavigationManager.NavigateTo("/selectdistrict");
            }
        }
        else if (DistrictInformationService.DistrictConfiguration is null)
        {
            await DistrictInformationService.GetCurrentDistrictInformationAsync(TokenProvider);
            _districtMessage = DistrictInformationService.DistrictInformation?.DistrictMessage;
        }

        await InvokeAsync(StateHasChanged);
    }

    private async ValueTask RefreshMapApiKey()
    {
        await MapSettingService.RefreshApiKeyIfNeededAsync();
    }

    private async ValueTask SetupNotifications()
    {
        // No push client for Blazor WASM
        if (OperatingSystem.IsBrowser())
        {
            _notificationsRegistered = true;
            return;
        }

        if (!_notificationSetupInProgress)
        {
            _notificationSetupInProgress = true;

            // A signed-out user or an empty device handle leaves _notificationsRegistered false,
            // so a later render tries again.
            if (await IsUserAuthenticatedAsync())
            {
                var deviceRegistration = await DeviceSettings.GetDefaultDeviceRegistrationAsync();
                if (!string.IsNullOrWhiteSpace(deviceRegistration.Handle))
                {
                    // get existing subscriptions
                    if (await SimpleSettings.ContainsKey(NOTIFICATION_SETTINGS))
                    {
                        var settings = await SimpleSettings.GetItem<List<string>>(NOTIFICATION_SETTINGS);
                        if (settings.Setting?.Any() == true)
                        {
                            // Stored tags are added to whatever tags the default registration
                            // already carries.
                            deviceRegistration.Tags ??= [];
                            foreach (var item in settings.Setting)
                            {
                                deviceRegistration.Tags.Add(item);
                            }
                        }
                    }

                    ApiResponse<string> response =
                        await NetworkService.RegisterDeviceAsync(deviceRegistration,
                            DistrictInformationService.ProxyLocation);
                    // A failed response leaves the flag false, so the next render retries.
                    _notificationsRegistered = response.IsSuccessStatusCode;
                }
            }

            _notificationSetupInProgress = false;
        }
    }

    private string GetErrorMessage(string? message) => string.Format(Loc["mainError"], message);

    private async ValueTask<bool> IsUserAuthenticatedAsync()
    {
        bool? authenticated = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User?.Identity?.IsAuthenticated;

        var isAuthenticated = authenticated != null && authenticated.Value;

        if (isAuthenticated != _userAuthenticated)
        {
            _userAuthenticated = isAuthenticated;
            await InvokeAsync(StateHasChanged);
        }

        return _userAuthenticated;
    }

    /// <summary>
    /// Shows the menu on any page whose URI lacks "login", and on login pages only to a signed-in
    /// user.
    /// </summary>
    private bool AllowNavMenu()
    {
        return !NavigationManager.Uri.Contains("login") || _userAuthenticated;
    }

    public async ValueTask DisposeAsync()
    {
        await Task.Yield();

        // Both handlers must be removed so the services stop calling into a disposed layout.
        AuthenticationStateProvider.AuthenticationStateChanged -= AuthenticationStateChanged;

        DistrictInformationService.DistrictInformationChanged
            -= DistrictInformationChanged;
    }
}
