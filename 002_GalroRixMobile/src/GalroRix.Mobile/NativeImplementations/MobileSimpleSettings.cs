/*
 * Stores settings as JSON strings in MAUI Preferences, wrapping each value in a SettingsModel
 * whose Expires is an absolute UTC time in ticks. GetItem returns the model with Expires as
 * stored, and gives a new empty model when the key is missing or empty.
 */
using GalroRix.Models;
using GalroRix.Shared.Interfaces;
using System.Text.Json;

namespace GalroRix.Mobile.NativeImplementations;
public class MobileSimpleSettings : ISimpleSettings
{
    public ValueTask<bool> ContainsKey(string key)
    {
        return ValueTask.FromResult(Preferences.ContainsKey(key));
    }

    public ValueTask<SettingsModel<T>> GetItem<T>(string key)
    {
        var cacheEntry = Preferences.Get(key, string.Empty);
        if (string.IsNullOrEmpty(cacheEntry))
        {
            return ValueTask.FromResult(new SettingsModel<T>());
        }

        // Unlike the missing-key case, a corrupt entry yields FromJson's default instead of a new
        // model.
        var result = FromJson<SettingsModel<T>>(cacheEntry);
        return ValueTask.FromResult(result);
    }

    public ValueTask RemoveItem(string key)
    {
        Preferences.Remove(key);
        return ValueTask.CompletedTask;
    }

    public ValueTask SaveItem<T>(string key, T value, TimeSpan expires)
    {
        // For example, an expires of one hour stores the tick count of the current UTC time plus
        // one hour.
        var item = new SettingsModel<T>
        {
            Setting = value,
            Expires = DateTime.UtcNow.Add(expires).Ticks
        };
        var cacheEntry = ToJson(item);
        Preferences.Set(key, cacheEntry);
        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// A string target is returned unchanged and any other type is deserialized. On a parse failure
    /// the error is written to the console and default is returned.
    /// </summary>
    private T? FromJson<T>(string value)
    {
        try
        {
            T result = typeof(T) == typeof(string)
                ? (T)(object)value
                : JsonSerializer.Deserialize<T>(value)!;

            return result;
        }
        catch (Exception ex)
        {
            Console.WriteLine("[SETTINGS] " + ex.Message + " - " + ex.StackTrace);
        }
        return default!;

    }

    private string ToJson<T>(T value)
    {
        return typeof(T) == typeof(string)
            ? value!.ToString()!
            : JsonSerializer.Serialize(value);
    }
    
}
