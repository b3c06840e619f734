/*
 * Keeps the user's forms and form responses in three tiers: in-memory lists, a settings store with
 * a 15-minute expiry, and the network service. GetFormsAsync and GetFormResponsesAsync each check
 * memory first, then the store, then the network. On a failed network call they fall back to
 * whatever the store still holds. Both read paths share one timestamp, so refreshing either list
 * restarts the 60-second memory window for both. A successful submission empties both tiers, so
 * the next read goes back to the network.
 */
using GalroRix.Models;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using Microsoft.Extensions.Logging;
using System.Text.Json;

namespace GalroRix.Shared.Services;

public class FormService(
    INetworkService networkService,
    ISimpleSettings simpleSettings,
    IDistrictInformationService districtInformationService,
    TimeProvider timeProvider,
    ILogger<IFormService> logger)
    : IFormService
{
    readonly ISimpleSettings _simpleSettings = simpleSettings;
    readonly INetworkService _networkService = networkService;
    readonly IDistrictInformationService _districtInformationService = districtInformationService;
    readonly TimeProvider _timeProvider = timeProvider;
    readonly ILogger<IFormService> _logger = logger;
    
    /// <summary>
    /// Lifetime of a stored entry, used for both the forms and the responses keys.
    /// </summary>
    const int FORMS_CACHE_MINUTES = 15;
    const string FORMS_CACHE_KEY = "CURRENT_FORMS";
    const string FORM_RESPONSES_CACHE_KEY = "CURRENT_FORM_RESPONSES";

    IList<Form> _forms = new List<Form>();
    IList<FormResponse> _formResponses = new List<FormResponse>();
    
    /// <summary>
    /// Starts at MinValue so the first call of either getter always misses the memory tier.
    /// </summary>
    DateTime _lastMemoryUpdated = DateTime.MinValue;
    
    /// <summary>
    /// Serialises the store-and-network part of GetFormsAsync, so concurrent callers wait for one
    /// fetch instead of starting their own.
    /// </summary>
    readonly SemaphoreSlim _formsFetchLock = new(1, 1);
    readonly SemaphoreSlim _semaphoreSlim = new(1, 1);

    public async ValueTask<IList<Form>> GetFormsAsync(bool skipCache = false)
    {

        IList<Form>? forms = new List<Form>();

        // With forms disabled for the district, both memory and both stored entries are dropped,
        // so no stale data survives if forms are turned back on.
        if (!_districtInformationService.IsFormsEnabled())
        {
            _forms = [];
            await _simpleSettings.RemoveItem(FORMS_CACHE_KEY).ConfigureAwait(false);
            await _simpleSettings.RemoveItem(FORM_RESPONSES_CACHE_KEY).ConfigureAwait(false);
            return _forms;
        }
        var timeSinceLastUpdate = DateTime.UtcNow - _lastMemoryUpdated;
        // Example: a call 45 seconds after the last update, with forms in memory and skipCache
        // false, returns memory; at 75 seconds, or with an empty list, it goes on to the lock.
        if (timeSinceLastUpdate.TotalSeconds < 60 && _forms.Any() && !skipCache)
        {
            _logger.LogInformation("Returning forms from memory cache.");
            return _forms;
        }

        _logger.LogInformation("Fetching forms from cache or network. Skip cache: {skipCache}",
            skipCache);
        // If the lock is not acquired within 15 seconds, the call skips fetching and returns
        // whatever is in memory at that moment.
        if (await _formsFetchLock.WaitAsync(TimeSpan.FromSeconds(15)))
        {
            try
            {
                _logger.LogInformation("Fetching forms from cache or network. SkipCache: {skipCache} - Lock Acquired.",
                    skipCache);
                // we're locked at this point. UX will wait for existing call.
                var cachedForms = await _simpleSettings.GetItem<IList<Form>>(FORMS_CACHE_KEY).ConfigureAwait(false);
                // The extension's return value and its output list decide below whether the stored
                // copy is fresh enough to use.
                var isDataAvailable = cachedForms.TryGetSettingIfNotExpires(out forms);
                // With skipCache set, a fresh stored copy is still read but ignored, so the
                // network is always asked.
                if (!skipCache)
                {
                    if (isDataAvailable && forms != null && forms.Any())
                    {
                        _lastMemoryUpdated = DateTime.UtcNow;
                        _forms = forms;
                        return _forms;
                    }
                }


                _logger.LogInformation(
                    "Fetching forms from network. SkipCache: {skipCache}. CacheAvailable: {isDataAvailable} FormsAvailable: {formsAvailable}, Forms: {formsCount}",
                    skipCache, isDataAvailable, forms?.Count > 0, forms?.Count ?? 0);
                var formsResult = await _networkService.GetFormsForUserAsync(_districtInformationService.ProxyLocation,
                        skipCache
                            ? CacheFlags.Refresh
                            : CacheFlags.Default)
                    .ConfigureAwait(false);

                var gotNewList = false;

                if (formsResult.IsSuccessStatusCode)
                {
                    // A successful response with no body counts as a new, empty list and replaces
                    // the stored copy.
                    forms = formsResult.Content ?? [];
                    gotNewList = true;
                }
                else
                {
                    // On network failure, the stored list is reused even if it has expired, as
                    // long as it is non-empty; otherwise forms keeps what the extension produced.
                    if (cachedForms?.Setting?.Any() == true)
                    {
                        forms = cachedForms.Setting;
                    }
                }

                _forms = forms ?? [];
                _lastMemoryUpdated = DateTime.UtcNow;
                // Only a list fresh from the network is written back to the store; fallback data
                // leaves the store untouched.
                if (!gotNewList) return _forms;
                _logger.LogInformation("New form data, updating cache.");
                var countDifference = forms?.Count > _forms.Count;
                if (countDifference == true)
                {
                    _logger.LogInformation("New forms available, notifying user.");
                    foreach (var form in forms!.Except(_forms).ToList())
                    {
                    }
                }

                // The write renews the 15-minute expiry from now.
                await _simpleSettings
                    .SaveItem<IList<Form>>(FORMS_CACHE_KEY, _forms, TimeSpan.FromMinutes(FORMS_CACHE_MINUTES))
                    .ConfigureAwait(false);
                _logger.LogInformation("New form data, updating cache. - Done.");
            }
            finally
            {
                _logger.LogInformation("Releasing forms fetch lock.");
                _formsFetchLock.Release();
            }
        }

        return _forms;
    }

    public async ValueTask<IList<FormResponse>> GetFormResponsesAsync(bool skipCache = false)
    {
        IList<FormResponse> formResponsesList = [];
        // Uses the injected time provider, unlike GetFormsAsync, but compares against the same
        // shared timestamp.
        var memoryExpires = _timeProvider.GetUtcNow().DateTime - _lastMemoryUpdated;
        if (memoryExpires.TotalSeconds < 60)
        {
            if (_formResponses?.Any() == true && !skipCache)
            {
                return _formResponses;
            }
        }

        var result = await _simpleSettings.GetItem<IList<FormResponse>>(FORM_RESPONSES_CACHE_KEY)
            .ConfigureAwait(false);
        // Expires is compared with the current UTC time in ticks, so a stored list counts only
        // while it is non-empty and unexpired, and only when skipCache is false.
        if (!skipCache && result?.Setting?.Any() == true && result.Expires > _timeProvider.GetUtcNow().Ticks)
        {
            formResponsesList = result.Setting;
        }
        else
        {
            // Refresh is passed down when skipCache is set, so the network layer may bypass its
            // own caching too.
            var formResultsResult =
                await _networkService.GetFormResponsesForUsersAsync(_districtInformationService.ProxyLocation,
                        skipCache
                            ? CacheFlags.Refresh
                            : CacheFlags.Default)
                    .ConfigureAwait(false);
            if (formResultsResult.IsSuccessStatusCode)
            {

                formResponsesList = formResultsResult.Content!;
                
                await _simpleSettings.SaveItem<IList<FormResponse>>(FORM_RESPONSES_CACHE_KEY, formResponsesList,
                        TimeSpan.FromMinutes(FORMS_CACHE_MINUTES))
                    .ConfigureAwait(false);
            }
            else
            {
                // As with forms, an expired stored list is preferred over an empty result when the
                // network call fails.
                if (result?.Setting?.Any() == true)
                {
                    formResponsesList = result.Setting;
                }
                else
                {
                    formResponsesList = [];
                }
            }
        }

        // Whatever the source, responses are kept newest first by submission time.
        _formResponses = formResponsesList.OrderByDescending(fr => fr.Submitted).ToList();
        _lastMemoryUpdated = _timeProvider.GetUtcNow().DateTime;

        return _formResponses;
    }

    public async ValueTask<bool> SendFormResponseAsync(FormResponse formResponse)
    {
        var response =
            await _networkService.SendFormResponseAsync(_districtInformationService.ProxyLocation, formResponse);
        if (response.IsSuccessStatusCode)
        {
            // Clearing both caches forces the next reads to fetch again, so the new response and
            // any changed forms appear.
            await ClearFormsAsync();
            await ClearFormResponsesAsync();
            _lastMemoryUpdated = DateTime.UtcNow;
        }

        return response.IsSuccessStatusCode;
    }

    public async ValueTask<bool> SendPublicFormResponseAsync(Guid publicGuid, FormResponse formResponse,
        bool userAuthenticated = false, string districtGuid = "")
    {
        // When district information is present its GUID overrides the argument, so the caller's
        // districtGuid is used only without it.
        if (_districtInformationService is {  DistrictInformation: not null })
        {
            districtGuid = _districtInformationService.DistrictInformation?.DistrictGuid;    
        }
        
        if(string.IsNullOrEmpty(districtGuid))
        {
            return false;
        }
        // use proxy location but must specify users authentiction state.
        var response =
            await _networkService.SendPublicFormResponseAsync(publicGuid, formResponse,
                _districtInformationService.ProxyLocation, !userAuthenticated, districtGuid);

        if (!response.IsSuccessStatusCode)
        {
            return false;
        }
        

        await ClearFormsAsync();
        await ClearFormResponsesAsync();
        _lastMemoryUpdated = DateTime.UtcNow;

        return true;
    }

    public async ValueTask<bool> IsFormPublicAsync(Guid publicGuid, string districtGuid = "")
    {
        if (_districtInformationService is {  DistrictInformation: not null })
        {
            districtGuid = _districtInformationService.DistrictInformation?.DistrictGuid;    
        }
        
        if(string.IsNullOrEmpty(districtGuid))
        {
            return false;
        }
        
        var response = await _networkService.IsFormPublicAsync(publicGuid, _districtInformationService.ProxyLocation, districtGuid, true).ConfigureAwait(false);
        // Anything but a successful response whose content is true, including a failed call, is
        // treated as not public.
        return response is { IsSuccessStatusCode: true, Content: true };
    }

    public async Task ClearFormsAsync()
    {
        // Clears the list in place, so a list already returned by GetFormsAsync, being the same
        // instance, is emptied as well.
        _forms?.Clear();
        await _simpleSettings.RemoveItem(FORMS_CACHE_KEY).ConfigureAwait(false);
    }

    public async Task ClearFormResponsesAsync()
    {
        _formResponses?.Clear();
        await _simpleSettings.RemoveItem(FORM_RESPONSES_CACHE_KEY).ConfigureAwait(false);
    }
}
