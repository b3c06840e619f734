using System.Text.Json.Serialization;

namespace GalroRix.Models;

/// <summary>
/// SettingsModel for cache data.
/// </summary>
/// <typeparam name="T"></typeparam>
public class SettingsModel<T>
{
    /// <summary>
    /// Cached data value.
    /// </summary>
    public T Setting { get; set; }

    /// <summary>
    /// Expiration Date and Time. Only writen as a long.
    /// </summary>
    public long Expires { get; init; }
}
