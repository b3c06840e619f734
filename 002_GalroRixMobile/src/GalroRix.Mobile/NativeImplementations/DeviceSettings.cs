using Android.App;
using Android.Content;
using Android.Gms.Extensions;
using AndroidX.Core.App;
using Firebase.Messaging;
using Java.IO;
using Java.Lang;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Mobile.Platforms.Android;
using Xamarin.Google.Android.Play.Core.Review;
using Xamarin.Google.Android.Play.Core.Tasks;
using Exception = System.Exception;

namespace GalroRix.Mobile.NativeImplementations;

/// <summary>
/// Android implementation that caches the push token and a per-instance session id; both live only
/// as long as this object.
/// </summary>
public class DeviceSettings : IDeviceSettings
{
    private readonly ILogger<DeviceSettings> _logger;
    private readonly string _sessionId;
    /// <summary>
    /// Allows one caller at a time, so parallel registrations fetch the token once and then share
    /// the cached value.
    /// </summary>
    private readonly SemaphoreSlim _tokenLock = new(1, 1);
    private string _tokenCache = string.Empty;

    public DeviceSettings(ILogger<DeviceSettings> logger)
    {
        _logger = logger;
        // Generated the session identifier.
        _sessionId = System.Guid.NewGuid().ToString();
    }

    public ValueTask<bool> IsDarkModeAsync()
    {
        return ValueTask.FromResult(Microsoft.Maui.Controls.Application.Current!.RequestedTheme == AppTheme.Dark);
    }

    public ValueTask<bool> IsTabletAsync()
    {
        // Desktop, TV and Mac Catalyst are treated as tablets too.
        var isTablet = new[] { DeviceIdiom.Desktop, DeviceIdiom.Tablet, DeviceIdiom.TV }.Contains(DeviceInfo.Current.Idiom) ||
                       OperatingSystem.IsMacCatalyst();
        return ValueTask.FromResult(isTablet);
    }

    public async ValueTask<bool> ArePushNotficationsAllowed()
    {
        var notificationManager = NotificationManagerCompat.From(MainActivity.CurrentActivity);
        return notificationManager.AreNotificationsEnabled();       
    }

    /// <summary>
    ///     Provides the default device registration for push notifications.
    /// </summary>
    /// <returns>
    ///     The default device registration.
    /// </returns>
    public async Task<DeviceRegistration> GetDefaultDeviceRegistrationAsync()
    {
        // Create new device registration.
        var deviceRegistration = new DeviceRegistration();

        // Create new tag list.
        var tags = new List<string>();

        //Acquire resource lock to prevent multiple checks in case of multiple and parallel threads.
        await _tokenLock.WaitAsync();

        try
        {
            // Set Platform
            deviceRegistration.Platform = "fcm";
            // Check if token is already in cache.
            if (string.IsNullOrEmpty(_tokenCache))
            {
                // Get FCM token from Firebase SDK.
                var token = await Firebase.Messaging.FirebaseMessaging.Instance.GetToken();
                // Nothing here clears the cache, so later calls reuse this token.
                _tokenCache = token.ToString();
            }

            tags.Add("android");

            // Set device handle.
            deviceRegistration.Handle = _tokenCache;
            deviceRegistration.Tags = tags;
        }
        catch (IllegalArgumentException iae)
        {
            // On either caught failure the registration is still returned, with Platform set but
            // Handle and Tags left at their defaults.
            Console.WriteLine(iae.Message);
        }
        catch (Java.IO.IOException ioe)
        {
            Console.WriteLine(ioe.Message);
        }
        finally
        {
            // Released in finally so a failed token fetch does not keep later callers waiting
            // forever.
            _tokenLock.Release();
        }

        return deviceRegistration;
    }

    public async ValueTask<bool> ConfirmLogoutAsync()
    {
        var logout = await Microsoft.Maui.Controls.Application.Current!.MainPage!.DisplayAlert(AppStrings.LogoutTitle,
            AppStrings.LogoutDescription, AppStrings.DlgYes, AppStrings.DlgNo);
        return logout;
    }

    public string GetVersion(bool shortenVersion)
    {
        if (!shortenVersion)
        {
            return AppInfo.Current.VersionString;
        }

        return AppInfo.Current.Version.ShortenVersionString();
    }

    public ValueTask<(int width, int height)> GetScreenDimensionsAsync()
    {
        var mainDisplayInfo = DeviceDisplay.Current.MainDisplayInfo;
        var width = (int)mainDisplayInfo.Width;
        var height = (int)mainDisplayInfo.Height;
        return ValueTask.FromResult((width, height));
    }

    /// <summary>
    /// Request an in-app review if possible.
    /// The method will not ask again if the app rating was already asked or if the user does not want to rate, unless 3 times.
    /// </summary>
    /// <returns>If the application rating has been completed or not.</returns>
    public async Task<bool> PerformAppRatingAsync()
    {
        _logger.LogInformation("Perform app rating requested");

        // Check if dialog has been already asked today.
        var lastAsked = Preferences.Get("app_rating_last_asked", DateTime.MinValue);
        // Compares local calendar dates; the DateTime.MinValue default never matches today, so the
        // first run gets past this check.
        if (DateTime.Now.Date == lastAsked.Date)
        {
            _logger.LogInformation("The app rating was already asked today");
            return false;
        }

        // Check if the app rating was already completed or asked many times
        if (Preferences.Get("app_rating_completed", false) ||
            Preferences.Get("app_rating_asked", 0) > 3)
        {
            _logger.LogInformation("The app rating was already completed or asked 3 times");
            return false;
        }
        
        var doRating = await Microsoft.Maui.Controls.Application.Current!.MainPage!.DisplayAlert(AppStrings.AppRatingTitle,
            AppStrings.AppRatingDescription, AppStrings.DlgYes, AppStrings.DlgNo);
        // Save last time dialog has been asked.
        Preferences.Set("app_rating_last_asked", DateTime.Now);
        // The last-asked date is saved before this branch, so either answer suppresses the dialog
        // for the rest of the day.
        if (!doRating)
        {
            _logger.LogInformation("The user does not want to rate the app");
            // Save number of times that rating has been asked.
            int ask = Preferences.Get("app_rating_asked", 0);
            // Only refusals count; the check above stops prompting once the stored count exceeds
            // 3, i.e. from 4.
            Preferences.Set("app_rating_asked", ask+1);
            return false;
        }

        // Turns the Play Core completion listener into an awaitable result.
        var completionSource = new TaskCompletionSource<bool>();
        IReviewManager reviewManager = ReviewManagerFactory.Create(Android.App.Application.Context);
        var request = reviewManager.RequestReviewFlow();
        var reviewRequestCallback = new ReviewRequestCallback(reviewManager, completionSource);
        request.AddOnCompleteListener(reviewRequestCallback);

        var completed = await completionSource.Task;
        // Disposed only after the await, so the Java objects stay alive until the callback has
        // fired.
        reviewRequestCallback.Dispose();
        reviewManager.Dispose();
        request.Dispose();

        // A false result leaves the stored flags unchanged, so the prompt can appear again on a
        // later day.
        if (completed)
        {
            _logger.LogInformation("The app rating was completed");
            // Save that the app rating was completed.
            Preferences.Set("app_rating_completed", true);
        }
        return completed;
    }

    public string GetSessionId()
    {
        return _sessionId;
    }

    /// <summary>
    /// For example "1.2.3+abcdef12" becomes "1.2.3+abcdef". A version with more than one '+' or a
    /// suffix of six characters or fewer is returned unchanged.
    /// </summary>
    public string ShortenVersionIfCommitPresent(string version)
    {
        if (version.Contains('+'))
        {
            var splitVersion = version.Split('+');
            if (splitVersion.Length == 2 && splitVersion[1].Length > 6)
            {
                return $"{splitVersion[0]}+{splitVersion[1][..6]}";
            }
        }
        return version;
    }
}
