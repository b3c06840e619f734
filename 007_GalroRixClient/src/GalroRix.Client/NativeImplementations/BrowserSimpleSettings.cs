/*
 * Stores settings in the browser's localStorage as JSON, with each value wrapped together with its
 * expiry in ticks. Every read and write goes through JS interop, so each call is asynchronous.
 */
using GalroRix.Models;
using GalroRix.Shared.Interfaces;
using Microsoft.JSInterop;
using System.Text.Json;

namespace GalroRix.Client.NativeImplementations;
public class BrowserSimpleSettings : ISimpleSettings
{
    private readonly IJSRuntime _jsRuntime;

    public BrowserSimpleSettings(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    public async ValueTask<bool> ContainsKey(string key)
    {
        return await _jsRuntime.InvokeAsync<string?>("localStorage.getItem", key) != null;
    }

    public async ValueTask<SettingsModel<T>> GetItem<T>(string key)
    {
        var cacheEntry = await _jsRuntime.InvokeAsync<string?>("localStorage.getItem", key);
        // A missing or empty entry gives a fresh, empty model.
        if (string.IsNullOrEmpty(cacheEntry))
        {
            return new SettingsModel<T>();
        }

        try
        {
            return JsonSerializer.Deserialize<SettingsModel<T>>(cacheEntry)!;
        }
        catch (Exception ex)
        {
            // Unreadable JSON is logged to the console, and the method then returns default
            // instead of an empty model.
            Console.WriteLine("[SETTINGS] " + ex.Message + " - " + ex.StackTrace);
        }
        return default!;
    }

    public ValueTask RemoveItem(string key)
    {
        return _jsRuntime.InvokeVoidAsync("localStorage.removeItem", key);
    }

    public ValueTask SaveItem<T>(string key, T value, TimeSpan expires)
    {
        var item = new SettingsModel<T>
        {
            Setting = value,
            Expires = DateTime.UtcNow.Add(expires).Ticks
        };
        return _jsRuntime.InvokeVoidAsync("localStorage.setItem", key, JsonSerializer.Serialize(item));
    }
}
