/*
 * Supplies ArcGIS and MapBox keys through three levels: an in-memory copy reused for 60 seconds, a
 * persisted settings entry with its own expiry, then the network service.
 * RefreshApiKeyIfNeededAsync copies the resulting keys into the shared configuration.
 * ClearApiKeyAsync drops both cached copies so the next lookup goes past them.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using GalroRix.Shared.Extensions;

namespace GalroRix.Shared.Services
{
    /// <summary>
    /// Service that handles map settings from the v2 API.
    /// </summary>
    public class MapSettingService : Interfaces.IMapSettingService
    {
        private GalroRix.Models.MapSettings? _mapSettings;
        private const string MAP_SETTINGS_CACHE = "MAP_SETTINGS_V2";
        private readonly Interfaces.INetworkService _networkService;
        private readonly Interfaces.ISimpleSettings _simpleSettings;
        private readonly TimeProvider _timeProvider;
        private readonly IConfiguration _configuration;
        private readonly ILogger<MapSettingService> _logger;
        /// <summary>
        /// MinValue makes the 60-second check fail on the first call, so memory is never used
        /// before a first store.
        /// </summary>
        private DateTime _lastMemoryUpdate = DateTime.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapSettingService"/> class.
        /// </summary>
        public MapSettingService(Interfaces.INetworkService networkService, Interfaces.ISimpleSettings simpleSettings, TimeProvider timeProvider,
            IConfiguration configuration, ILogger<MapSettingService> logger)
        {
            _networkService = networkService;
            _simpleSettings = simpleSettings;
            _timeProvider = timeProvider;
            _configuration = configuration;
            _logger = logger;
        }

        /// <inheritdoc />
        public async ValueTask RefreshApiKeyIfNeededAsync()
        {
            var apiKeys = await GetApiKeyAsync();
            if (!string.IsNullOrEmpty(apiKeys.ApiKey))
            {
                var configApiKey = _configuration["ArcGISApiKey"];
                // The ArcGIS key is rewritten only when it differs from configuration, and an
                // empty fetched key leaves configuration untouched.
                if (string.IsNullOrEmpty(configApiKey) || configApiKey != apiKeys.ApiKey)
                {
                    _logger.LogInformation("Updating ArcGIS API Key");
                    _configuration["ArcGISApiKey"] = apiKeys.ApiKey;
                }  
            }
            // Unlike the ArcGIS key, the MapBox key is written and logged on every call where it
            // is non-empty.
            if (!string.IsNullOrEmpty(apiKeys.MapBoxKey))
            {
                _logger.LogInformation("Updating MapBox API Key");
                _configuration["MapBoxApiKey"] = apiKeys.MapBoxKey;
            }
        }

        /// <inheritdoc />
        public async ValueTask<(string ApiKey, string MapBoxKey)> GetApiKeyAsync()
        {
            var mapSetting = new GalroRix.Models.MapSettings();
            // The memory copy is used only within 60 seconds of the last store, timed with
            // DateTime.UtcNow rather than the injected time provider.
            if ((DateTime.UtcNow - _lastMemoryUpdate).TotalSeconds < 60 && _mapSettings.HasValue)
            {
                return (_mapSettings.Value.ApiKey, _mapSettings.Value.MapBoxKey);
            }

            // Goes to the network when the stored entry is missing or expired, or holds an empty
            // ArcGIS key.
            if (!(await _simpleSettings.GetItem<GalroRix.Models.MapSettings>(MAP_SETTINGS_CACHE).ConfigureAwait(false)).TryGetSettingIfNotExpires(out mapSetting) || 
                string.IsNullOrEmpty(mapSetting.ApiKey))
            {
                var apiResponse = await _networkService.GetMapSettingsAsync(GalroRix.Models.CacheFlags.UseCache, true).ConfigureAwait(false);
                if (apiResponse.IsSuccessStatusCode)
                {
                    mapSetting = apiResponse.Content;
                    // Without a server expiry the entry lives 10 minutes; otherwise it expires 5
                    // minutes early, so Expires 30 minutes ahead gives 25 minutes.
                    TimeSpan expires = !apiResponse.Content.Expires.HasValue ? TimeSpan.FromMinutes(10) :
                        (apiResponse.Content.Expires.Value - _timeProvider.GetUtcNow()).Subtract(TimeSpan.FromMinutes(5));

                    await _simpleSettings.SaveItem(MAP_SETTINGS_CACHE, mapSetting, expires).ConfigureAwait(false);
                }
                else
                {
                    // On a failed request, the settings lookup's value is returned if it has a
                    // key, without updating the memory copy.
                    if (!string.IsNullOrEmpty(mapSetting.ApiKey))
                        return (mapSetting.ApiKey, mapSetting.MapBoxKey);
                }
            }
            // Reached after a cache hit, a successful fetch, or a failed fetch with no key, and
            // the result is then kept for 60 seconds.
            _mapSettings = mapSetting;
            _lastMemoryUpdate = DateTime.UtcNow;
            return (mapSetting.ApiKey, mapSetting.MapBoxKey);
        }

        /// <inheritdoc />
        public async ValueTask ClearApiKeyAsync()
        {
            // The timestamp is left unchanged, because a null copy alone forces the next call past
            // memory.
            _mapSettings = null;
            await _simpleSettings.RemoveItem(MAP_SETTINGS_CACHE).ConfigureAwait(false);
        }
    }
}
