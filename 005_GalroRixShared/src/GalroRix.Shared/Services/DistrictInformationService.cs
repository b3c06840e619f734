/*
 * Holds the current district's information and configuration, fetched from the network with the
 * district id carried in the user's access token. GetCurrentDistrictInformationAsync lets only one
 * fetch run at a time through a one-slot semaphore and checks a 30-second cooldown timestamp kept
 * in simple settings. It hands any result to ChangeCurrentDistrictAsync, the only place the cached
 * DistrictInformation is replaced and subscribers are notified. The feature-flag methods read that
 * cached value and return false when no district is loaded. ClearDistrictInformationAsync removes
 * the stored copies and resets the district to null.
 */
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Shared.Interfaces;
using Refit;
using Sentry;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalroRix.Shared.Services;

public class DistrictInformationService : IDistrictInformationService
{
    private readonly INetworkService _networkService;
    private readonly ISimpleSettings _simpleSettings;
    private readonly ILogger<DistrictInformationService> _logger;

    private event EventHandler OnDistrictChanged;
    /// <summary>
    /// Guards changes to the OnDistrictChanged subscription so concurrent add and remove calls
    /// cannot lose a handler.
    /// </summary>
    private readonly object _objectLock = new();

    /// <summary>
    /// Lets one district fetch run at a time; GetCurrentDistrictInformationAsync waits on it first
    /// and releases it on each of its return branches.
    /// </summary>
    private SemaphoreSlim _semaphoreSlim = new SemaphoreSlim(1, 1);

    public DistrictInformationService(INetworkService networkService, ISimpleSettings simpleSettings, ILogger<DistrictInformationService> logger)
    {
        _networkService = networkService;
        _simpleSettings = simpleSettings;
        _logger = logger;
    }
       
    public DistrictInformation? DistrictInformation { get; private set; }

    public DistrictConfiguration? DistrictConfiguration => DistrictInformation?.DistrictConfiguration;

    public event EventHandler DistrictInformationChanged
    {
        add
        {
            lock (_objectLock)
            {
                OnDistrictChanged += value;
            }
        }
        remove
        {
            lock (_objectLock)
            {
                OnDistrictChanged -= value;
            }
        }
    }

    public async ValueTask GetCurrentDistrictInformationAsync(IAccessTokenProvider? tokenProvider)
    {

        await _semaphoreSlim.WaitAsync();

        // A null provider writes the cooldown timestamp and clears the district, so a call with a
        // provider within the next 30 seconds returns early at the cooldown check.
        if (tokenProvider == null)
        {
            // No token, clear existing district info
            // set the cooldown flag
            await SetCooldown();
            await ChangeCurrentDistrictAsync(null);
            _semaphoreSlim.Release();
            return;
        }

        if (await InCooldown())
        {
            _semaphoreSlim.Release();
            //does not require cleanup
            return;
        }

        // reset the cooldown flag
        await SetCooldown(true);

        if ((await tokenProvider.RequestAccessToken()).TryGetToken(out AccessToken? token))
        {
            _logger.LogInformation("Getting district information");
            try
            {
                // The group read from the token is used as the district GUID; when it is empty the
                // district is cleared, and the return still passes through finally, which releases
                // the semaphore.
                string newJwtDistrictGuid = await token.GetCurrentGroup();
                if (string.IsNullOrEmpty(newJwtDistrictGuid))
                {
                    await ClearDistrictInformationAsync();
                    return;
                }

                ApiResponse<DistrictInformation> response = await _networkService.GetDistrictInformationAsync(newJwtDistrictGuid);
                if (response.IsSuccessStatusCode)
                {
                    _logger.LogInformation("Changing district to: " + response.Content?.DistrictName);
                    await ChangeCurrentDistrictAsync(response.Content);
                    // Caches the new district under DISTRICT_INFO for one hour; a non-success
                    // response leaves the current district unchanged.
                    await _simpleSettings.SaveItem("DISTRICT_INFO", DistrictInformation, TimeSpan.FromHours(1)).ConfigureAwait(false);
                }
                else
                {
                    _logger.LogWarning($"Unable to get district information - {response.StatusCode}");
                }
            }
            catch (Exception ex)
            {
                // Failures are reported to Sentry and logged but not rethrown, so the caller sees
                // the call complete normally.
                SentrySdk.CaptureException(ex);
                _logger.LogError(ex, "Unable to get district information");
            }
            finally
            {
                _semaphoreSlim.Release();
            }

        }
        else
        {
            _logger.LogInformation("Unable to get district information from token.");
            // When no token can be obtained, both the in-memory district and the stored copy are
            // cleared.
            await ChangeCurrentDistrictAsync(null);

            await _simpleSettings.RemoveItem("DISTRICT_INFO").ConfigureAwait(false);
            _semaphoreSlim.Release();
        }
    }
    /// <summary>
    /// Also removes the cooldown timestamp. It does not take the semaphore, which lets it run from
    /// inside GetCurrentDistrictInformationAsync while that method holds the semaphore.
    /// </summary>
    public async ValueTask ClearDistrictInformationAsync()
    {
        await _simpleSettings.RemoveItem("DISTRICT_INFO");
        await _simpleSettings.RemoveItem("DISTRICT_INFO_COOLDOWN");
        await ChangeCurrentDistrictAsync(null);
    }

    #region Boolean methods
    public bool IsMapFeaturesEnabled()
    {
        return DistrictConfiguration?.StopEnabled ?? false;
    }

    public bool IsMapEnabled()
    {
        return DistrictConfiguration?.StopMapVisible ?? false;
    }

    public bool ShouldBusBeVisible()
    {
        return DistrictConfiguration?.StopBusLocationVisible ?? false;
    }

    public bool ShouldWeGetLiveAvlUpdates()
    {
        // True when either bus locations or ETAs are visible; with no configuration loaded, both
        // comparisons are false.
        return DistrictConfiguration?.StopBusLocationVisible == true || DistrictConfiguration?.StopEtaVisible == true;
    }

    public bool ShouldStopEtaBeVisible()
    {
        return DistrictConfiguration?.StopEtaVisible ?? false;
    }

    public bool AreEtaNotificationsEnabled()
    {
        return DistrictConfiguration?.ETANotificationsEnabled ?? false;
    }

    public bool IsFormsEnabled()
    {
        return DistrictConfiguration?.FormsEnabled ?? false;
    }

    /// <summary>
    /// These two flags read DistrictInformation directly rather than its DistrictConfiguration.
    /// </summary>
    public bool IsSchoolSearchEnabled()
    {
        return DistrictInformation?.EnableSchoolSearch ?? false;
    }

    public bool IsTransportationSearchEnabled()
    {
        return DistrictInformation?.EnableTransSearch ?? false;
    }
    #endregion

    public string? ProxyLocation => DistrictInformation?.DistrictConfiguration?.ProxyLocation;

    /// <summary>
    /// Raises the event only on a change: null to a value, a value to null, or two values that
    /// Equals reports as different; null to null and equal values do nothing.
    /// </summary>
    private async ValueTask ChangeCurrentDistrictAsync(DistrictInformation? districtInformation)
    {
        // Make sure they are different somehow 
        bool eventIsNeeded = false;
        // compare the districts, if they aren't the same, we need to let someone know
        if (districtInformation == null && DistrictInformation != null)
        {
            eventIsNeeded = true;
        }
        else if (districtInformation != null && DistrictInformation == null)
        {
            eventIsNeeded = true;
        }
        else if (DistrictInformation?.Equals(districtInformation) == false)
        { 
            eventIsNeeded = true;
        }

        if (eventIsNeeded)
        {
            // set a context on our logger
            SentrySdk.ConfigureScope(scope =>
            {
                if (districtInformation != null)
                {
                    // Tags later Sentry events with the district id and name, or clears that
                    // context when the district is removed.
                    scope.Contexts["district"] = new { id = districtInformation.DistrictGuid, name = districtInformation.DistrictName };
                }
                else
                {
                    scope.Contexts["district"] = null!;
                }

            });

            DistrictInformation = districtInformation;
            // MAP_LAST_EXTENT is removed on every district change, before handlers run; handlers
            // receive the new district as sender, which may be null.
            await _simpleSettings.RemoveItem("MAP_LAST_EXTENT");
            OnDistrictChanged?.Invoke(DistrictInformation, new EventArgs());
        }
    }

    // Setting a cooldown flag for district info.
    // We do this to prevent these from being called multiple times in a 30 second period
    private async ValueTask SetCooldown(bool reset = false)
    {
        if (!reset)
        {

            // The timestamp is kept in settings for seven days, but InCooldown treats it as active
            // for only 30 seconds.
            await _simpleSettings.SaveItem("DISTRICT_INFO_COOLDOWN", DateTime.UtcNow, TimeSpan.FromDays(7));
        }
        else
        {
            await _simpleSettings.RemoveItem("DISTRICT_INFO_COOLDOWN");
        }
    }

    private async ValueTask<bool> InCooldown()
    {
        DateTime lastTime = DateTime.UtcNow;
        var lastCallSetting = (await _simpleSettings.GetItem<DateTime?>("DISTRICT_INFO_COOLDOWN").ConfigureAwait(false))?.Setting;

        // Example: a stored time of 12:00:00 and a current time of 12:00:20 gives 12:00:20 <
        // 12:00:30, so true; at 12:00:45 it is false, as it is when no timestamp is stored.
        return (lastCallSetting != null && lastTime < lastCallSetting.Value.AddSeconds(30));
    }

    public bool IsOptOutEnabled()
    {
        return DistrictConfiguration?.StudentOptOutEnabled ?? false;
    }
}
