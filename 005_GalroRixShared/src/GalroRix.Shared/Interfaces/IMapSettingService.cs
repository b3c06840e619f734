namespace GalroRix.Shared.Interfaces;

/// <summary>
/// Provides access to map settings.
/// </summary>
public interface IMapSettingService {
    /// <summary>
    /// Checks whether an API key is ready to use or not.
    /// </summary>
    ValueTask RefreshApiKeyIfNeededAsync ();
    /// <summary>
    /// Gets the MapBox API Key.
    /// </summary>
    ValueTask<(string ApiKey, string MapBoxKey)> GetApiKeyAsync ();
    /// <summary>
    /// Clears the custom key ID and secret, so system can use default key.
    /// </summary>
    ValueTask ClearApiKeyAsync ();
}
