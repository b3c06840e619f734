using System.Reflection;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Services;

namespace GalroRix.Client.NativeImplementations;

public class DeviceSettings : IDeviceSettings
{
    private readonly IJSRuntime _jsRuntime;
    private readonly ILogger<DeviceSettings> _logger;
    private readonly string _sessionId;

    public DeviceSettings(IJSRuntime jsRuntime, ILogger<DeviceSettings> logger)
    {
        _jsRuntime = jsRuntime;
        _logger = logger;
        // Generated the session identifier.
        _sessionId = Guid.NewGuid().ToString();
    }

    public ValueTask<bool> IsDarkModeAsync()
    {
        return _jsRuntime.InvokeAsync<bool>("isDarkMode");
    }

    public ValueTask<bool> IsTabletAsync()
    {
        // A browser that is not on a phone (desktop or tablet), as the MAUI app's Desktop/Tablet/TV idioms.
        return _jsRuntime.InvokeAsync<bool>("isTablet");
    }

    public async ValueTask<string> GetUserAgent()
    {
        // GetApp reads the platform from it: "android", or "apple" for an iPhone, iPad or iPod. Any other browser
        // answers empty, since every WebKit and Chromium user agent holds "AppleWebKit".
        var userAgent = (await _jsRuntime.GetValueAsync<string>("navigator.userAgent")).ToLowerInvariant();
        return userAgent.Contains("android") ? "android"
            : new[] { "iphone", "ipad", "ipod" }.Any(userAgent.Contains) ? "apple" : string.Empty;
    }

    public ValueTask<bool> ArePushNotficationsAllowed()
    {
        return _jsRuntime.InvokeAsync<bool>("arePushNotificationsAllowed");
    }

    /// <summary>
    ///     The browser has no push handle: an empty device registration.
    /// </summary>
    public Task<DeviceRegistration> GetDefaultDeviceRegistrationAsync()
    {
        return Task.FromResult(new DeviceRegistration());
    }

    public ValueTask<bool> ConfirmLogoutAsync()
    {
        return _jsRuntime.InvokeAsync<bool>("confirm", $"{AppStrings.LogoutTitle}\n{AppStrings.LogoutDescription}");
    }

    public string GetVersion(bool shortenVersion)
    {
        var version = typeof(DeviceSettings).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()!.InformationalVersion;
        return shortenVersion ? version.ShortenVersionString() : version;
    }

    public async ValueTask<(int Width, int Height)> GetScreenDimensionsAsync()
    {
        var dimensions = await _jsRuntime.InvokeAsync<BrowserDimension>("getDimensions");
        return (dimensions.Width, dimensions.Height);
    }

    /// <summary>
    /// A browser has no in-app review: the app rating is not completed.
    /// </summary>
    public Task<bool> PerformAppRatingAsync()
    {
        _logger.LogInformation("Perform app rating requested");
        return Task.FromResult(false);
    }

    public string GetSessionId()
    {
        return _sessionId;
    }

    public string ShortenVersionIfCommitPresent(string version)
    {
        return version.ShortenVersionString();
    }

    public ValueTask PlayLandingPageVideoAsync()
    {
        return _jsRuntime.InvokeVoidAsync("playLandingPageVideo", "video-hero-tag");
    }

    public ValueTask ScrollToAsync(string identifier, int offset = -10)
    {
        return _jsRuntime.InvokeVoidAsync("scrollToElement", identifier, offset);
    }

    public ValueTask ScrollIntoViewAsync(string identifier)
    {
        return _jsRuntime.InvokeVoidAsync("scrollIntoView", identifier);
    }
}
