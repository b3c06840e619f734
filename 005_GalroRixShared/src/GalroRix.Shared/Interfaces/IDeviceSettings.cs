namespace GalroRix.Shared.Interfaces;

using Microsoft.JSInterop;

using GalroRix.Models;
using GalroRix.Shared.Models;


/// <summary>
/// Interface to Device Settings.
/// </summary>
public interface IDeviceSettings {
    /// <summary>
    /// Gets whether the device is in dark mode or not.
    /// </summary>
    ValueTask<bool> IsDarkModeAsync ();
    /// <summary>
    /// Returns whether it's a tablet or not.
    /// </summary>
    ValueTask<bool> IsTabletAsync ();
    /// <summary>
    /// Returns the useragnet.
    /// </summary>
    ValueTask<string> GetUserAgent ();
    /// <summary>
    /// Get Registration information of student.
    /// </summary>
    Task<DeviceRegistration> GetDefaultDeviceRegistrationAsync ();
    /// <summary>
    /// Checks whether or not push notifications are allowed at the browser/device/OS level, not at NotificationController/Push level
    /// </summary>
    ValueTask<bool> ArePushNotficationsAllowed ();
    /// <summary>
    /// Ask the user if they want to log out.
    /// </summary>
    ValueTask<bool> ConfirmLogoutAsync ();
    /// <summary>
    /// Gets the formatted version string from AppInfo (configured via csproj properties).
    /// Format: {Version}-{Name}-{CommitHash} (e.g., "0.0.5-ContactManagement-678e0e7")
    /// </summary>
    string GetVersion (bool shortenVersion);

    /// <summary>
    /// Gets the screen dimensions as a named (Width, Height) tuple. Callers that read the elements
    /// by name depend on these names, so renaming either one breaks them. Positional deconstruction
    /// depends on the element order, so Width must stay first.
    /// </summary>
    ValueTask<(int Width, int Height)> GetScreenDimensionsAsync ();

    /// <summary>
    /// Checks whether the device or browser settings allow pushing App Rating dialogs.
    /// </summary>
    Task<bool> PerformAppRatingAsync ();
    /// <summary>
    /// Gets the ASP.net session id created by ASP.net.
    /// </summary>
    string GetSessionId ();
    /// <summary>
    /// Replaces the 6-7 digit unique commit hash so we don't get that in the UI, if that exists in provided version string.
    /// </summary>
    /// <param name="version">Verion string keyword to look for commit hash.</param>
    /// <returns>Returns the version string; hash removed if there.</returns>
    string ShortenVersionIfCommitPresent (string version);
    /// <summary>
    /// Plays video.
    /// </summary>
    ValueTask PlayLandingPageVideoAsync();

    /// <summary>
    /// Scrolls to a given element.
    /// </summary>
    /// <param name="identifier">HTMLElement identifier.</param>
    /// <param name="offset">Scroll offset in pixels, views the element about 20px below the top.</param>
    ValueTask ScrollToAsync (string identifier, int offset = -10);

    /// <summary>
    /// Scroll element into view.
    /// </summary>
    ValueTask ScrollIntoViewAsync (string identifier);
}
