using GalroRix.Models;

namespace GalroRix.Shared.Extensions;

public static class SettingsExtensions
{
    public static bool IsSettingExpired<T>(this SettingsModel<T>? settingsModel)
    {
        // Expires is compared as UTC ticks, so a missing wrapper, a null setting or a passed
        // expiry all count as expired.
        if (settingsModel == null || settingsModel.Setting == null || DateTime.UtcNow.Ticks > settingsModel.Expires)
            return true;
        return false;
    }

    public static bool TryGetSettingIfNotExpires<T>(this SettingsModel<T>? settingsModel, out T? setting)
    {
        if (settingsModel == null)
        {
            setting = default;
            return false;
        }

        // The setting is handed out even when expired, so callers receive the stale value
        // alongside false.
        setting = settingsModel.Setting;

        if (settingsModel.IsSettingExpired())
            return false;
        return true;
    }
}
