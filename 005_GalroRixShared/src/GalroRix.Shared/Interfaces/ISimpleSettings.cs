/*
 * Declares key-based storage of typed values with expiry, read back through SettingsModel
 * wrappers.
 */
using GalroRix.Models;

namespace GalroRix.Shared.Interfaces;

public interface ISimpleSettings
{
    ValueTask SaveItem<T>(string key, T value, TimeSpan expires);
    ValueTask<SettingsModel<T>> GetItem<T>(string key);
    ValueTask RemoveItem(string key);
    ValueTask<bool> ContainsKey(string key);
}
