/*
 * Login screen that signs the user in through the system browser with WebAuthenticator. The "code"
 * returned on the redirect is handed to the token provider for exchange. An optional
 * TaskCompletionSource is completed with success or an exception so a waiting caller can continue.
 * After a successful exchange the Blazor view reloads to "mystudents" and every modal page is
 * popped. All buttons share one SemaphoreSlim, so only one login, signup, browser or modal action
 * runs at a time. OnAppearing applies the dark styling, a random background and the app and API
 * version labels.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Authentication;
using GalroRix.Mobile.NativeImplementations;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Pages;
using Sentry;

namespace GalroRix.Mobile;

public partial class LoginPage : ContentPage
{
    /// <summary>
    /// Receives the authorization code and reports whether tokens could be stored from it.
    /// </summary>
    private readonly IMobileTokenProvider _mobileTokenProvider;
    /// <summary>
    /// Null when built through the single-argument constructor; otherwise completed once with a
    /// result or an exception by LoadLogin.
    /// </summary>
    private readonly TaskCompletionSource? _taskCompletionSource;
    private readonly ILogger<LoginPage> _logger;

    /// <summary>
    /// Milliseconds. Used both as the timeout for taking the button lock and as the pause before
    /// navigating after a successful login.
    /// </summary>
    private const int BUTTON_LOCK_WAIT_TIME = 500;

    /// <summary>
    /// The chained constructor runs first, so the page is initialized before it is wrapped in a new
    /// NavigationPage and installed as the application's MainPage.
    /// </summary>
    public LoginPage(IMobileTokenProvider mobileTokenProvider) : this(mobileTokenProvider, null)
    {
        NavigationPage rootPage = new(this);
        Application.Current!.MainPage = rootPage;
    }

    /// <summary>
    /// Initial count 1. Every click handler below takes it, so a second tap while an action is
    /// running waits up to 500 ms and is then dropped.
    /// </summary>
    private readonly SemaphoreSlim _buttonLock = new(1);
    private readonly Uri PRIVACY_POLICY_URI = new("https://www.vendor.example/privacy");
    private readonly Uri TERMS_URI = new("https://www.vendor.example/terms");

    /// <summary>
    /// The logger comes from the static MauiProgram.Services provider rather than the constructor
    /// parameters.
    /// </summary>
    public LoginPage(IMobileTokenProvider mobileTokenProvider, TaskCompletionSource? taskCompletionSource)
    {
        InitializeComponent();
        _mobileTokenProvider = mobileTokenProvider;
        _taskCompletionSource = taskCompletionSource;
        _logger = MauiProgram.Services.GetRequiredService<ILogger<LoginPage>>();
    }

    /// <summary>
    /// The action names both the Sentry counter and the path segment of the authorize URL. For
    /// example, "signup" increments the "signup" metric by 1 and produces a start URI of BaseUrl +
    /// "signup?client_id=...".
    /// </summary>
    private async Task LoadLogin(string action)
    {
        SentrySdk.Metrics.Increment(action, 1);

        var configuration = MauiProgram.Services.GetRequiredService<IConfiguration>();
        var authenticationSettings = configuration.GetRequiredSection("Authentication").Get<AuthenticationSettings>();

        // Set only once the token exchange succeeds; the finally block navigates away only when it
        // is true.
        var shouldSetTaskCancled = false;

        try
        {
            // Only RedirectUrl is checked here. A missing section or URL faults the waiting task
            // and returns, and the finally block then does nothing.
            if (authenticationSettings?.RedirectUrl is null)
            {
                _logger.LogCritical("Unable to load authentication configuration.");
                _taskCompletionSource?.TrySetException(new Exception("Unable to load authentication configuration"));
                return;
            }

            WebAuthenticatorResult authResult;

            try
            {
                // BaseUrl and the action are joined with no separator, so BaseUrl must already end
                // where the action path begins.
                Uri startUri = new($"{authenticationSettings?.BaseUrl}{action}?client_id={authenticationSettings!.ClientId}&response_type={authenticationSettings.ResponseType}&scope={authenticationSettings.Scope}&redirect_uri={authenticationSettings.RedirectUrl}");
                // The callback URI WebAuthenticator waits for; its query values come back in
                // authResult.Properties.
                Uri endUri = new(authenticationSettings?.RedirectUrl!);
                authResult = await WebAuthenticator.AuthenticateAsync(startUri, endUri);

                if (authResult.Properties.TryGetValue("code", out string? authCode))
                {
                    // A false return means the code was received but login data could not be
                    // saved, which faults the task instead of completing it.
                    if (await _mobileTokenProvider.SetTokensFromCodeAsync(authCode))
                    {
                        shouldSetTaskCancled = true;
                        try
                        {
                            // With no task source, the null from ?. becomes true through ?? true,
                            // so the warning is logged in that case as well.
                            if (!_taskCompletionSource?.TrySetResult() ?? true)
                            {
                                _logger.LogWarning("Unable to set the task result, but login was successful");
                            }
                        }
                        catch (InvalidOperationException ex)
                        {
                            // Recorded in Sentry at warning level only; the login itself has
                            // already succeeded.
                            SentrySdk.CaptureException(ex, scope => scope.Level = SentryLevel.Warning);
                            _logger.LogError(ex, "Unable to set the task, will already in a completed state");
                        }
                    }
                    else
                    {
                        _taskCompletionSource?.TrySetException(new Exception("Unable to set login information"));
                    }
                }
                else
                {
                    var exception = new Exception("Invalid response from login provider");
                    // Every property returned by the provider is copied into the Sentry scope so
                    // the unexpected response can be inspected.
                    SentrySdk.CaptureException(exception, scope =>
                    {
                        foreach (var keyValuePair in authResult.Properties)
                        {
                            scope.Contexts.TryAdd(keyValuePair.Key, keyValuePair.Value);
                        }
                    });
                    _taskCompletionSource?.TrySetException(exception);
                }
            }
            catch (TaskCanceledException e)
            {
                //
                // Use canceled the sign-in
                //
                _logger.LogError(e, "Login cancelled");
            }
            catch (Android.Content.ActivityNotFoundException e)
            {
                // Raised on Android when no activity can open the URL. The user is told first,
                // then the waiting task is faulted.
                _logger.LogWarning("User has no browser installed, can't login");
                await DisplayAlert(AppStrings.loginNoBrowserTitle, AppStrings.loginNoBrowserMsg, AppStrings.Ok);
                var exception = new Exception("User has no browser installed");
                _taskCompletionSource?.TrySetException(exception);
            }
        }
        finally
        {
            // Reached on every exit path, including early returns and caught exceptions, but acts
            // only after a successful exchange.
            if (shouldSetTaskCancled)
            {
                await Task.Delay(BUTTON_LOCK_WAIT_TIME);

                //if pages weren't blazor, this wouldn't be needed.
                NavigationManager? navigationManager = RefreshablePageBase.Current?.NavigationManager;
                // forceLoad true reloads the Blazor app and replace true replaces the current
                // history entry, so back does not return to the pre-login state.
                navigationManager?.NavigateTo(navigationManager.BaseUri + "mystudents", true, true);
                // Popping modals is dispatched to the UI thread, because navigation changes must
                // run there.
                if(Application.Current is not null)
                    await Application.Current.Dispatcher.DispatchAsync(CloseAllModals);
            }
        }
    }

    /// <summary>
    /// Runs as an async void event handler. If the lock cannot be taken within 500 ms, the click is
    /// ignored.
    /// </summary>
    private async void Login_Clicked(object sender, EventArgs e)
    {
        bool gotLock = await _buttonLock.WaitAsync(BUTTON_LOCK_WAIT_TIME);

        if (!gotLock)
            return;

        await LoadLogin("login");

        _buttonLock.Release();
    }

    private async void Signup_Clicked(object sender, EventArgs e)
    {
        bool gotLock = await _buttonLock.WaitAsync(BUTTON_LOCK_WAIT_TIME);

        if (!gotLock)
            return;

        await LoadLogin("signup");

        _buttonLock.Release();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Falls back to black when the resource is missing or is not a Color.
        LoginStatusBarBehavior.StatusBarColor = Application.Current?.Resources["DarkBackgroundColor"] as Color ?? Colors.Black;
        LoginStatusBarBehavior.StatusBarStyle = StatusBarStyle.LightContent;
        //All backgrounds at this point are DarkBackgrounds
        SetTextColors(true);
        LoginLogoImage.Source = "logo_white.png";
        SetLoginBackgroundImageSource();

        // Called without awaiting, so OnAppearing returns before the API version request finishes
        // and its label fills in later.
        SetVersions();
    }

    private void SetTextColors(bool isDark)
    {
        // true selects the light-on-dark text color, falling back to white; false selects the
        // normal text color, falling back to black.
        var color = isDark
            ? Application.Current?.Resources["DarkPrimaryTextColor"] as Color ?? Colors.White
            : Application.Current?.Resources["PrimaryTextColor"] as Color ?? Colors.Black;

        LoginPageWelcomeLabel.TextColor = color;
        LoginPageGetStartedLabel.TextColor = color;
        LoginTermsButton.TextColor = color;
        LoginPrivacyPolicyButton.TextColor = color;
        LoginAppVersionLabel.TextColor = color;
        LoginApiVersionLabel.TextColor = color;
    }

    private void SetLoginBackgroundImageSource()
    {
        var random = new Random();
        // Next(0, 5) returns 0 through 4, so one of the five named images is always chosen and the
        // default arm keeps the current source.
        var imageNum = random.Next(0, 5);
        LoginBackgroundImage.Source = imageNum switch
        {
            0 => "background_bus_city.png",
            1 => "background_bus_row.png",
            2 => "background_snow_bus.png",
            3 => "background_bus_line.png",
            4 => "background_bus_driver.png",
            _ => LoginBackgroundImage.Source
        };
    }

    private async void TermsButton_Click(object sender, EventArgs e)
    {
        try
        {
            bool gotLock = await _buttonLock.WaitAsync(BUTTON_LOCK_WAIT_TIME);

            if (!gotLock)
                return;

            // SystemPreferred opens the URI in an in-app browser where the platform supports one.
            await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(TERMS_URI, BrowserLaunchMode.SystemPreferred);
            _buttonLock.Release();
        }
        catch (Exception ex)
        {
            _buttonLock.Release();
            _logger.LogError(ex, "Unable to open browser to /terms");
        }
    }

    private async void PrivacyPolicyButton_Click(object sender, EventArgs e)
    {
        try
        {
            bool gotLock = await _buttonLock.WaitAsync(BUTTON_LOCK_WAIT_TIME);

            if (!gotLock)
                return;

            await Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(PRIVACY_POLICY_URI, BrowserLaunchMode.SystemPreferred);
            _buttonLock.Release();
        }
        catch (Exception ex)
        {
            _buttonLock.Release();
            _logger.LogError(ex, "Unable to open browser to /privacy.");
        }
    }

    private async void ResendConfirmationButton_Click(object sender, EventArgs e)
    {
        // Lets the click event return before the rest of the handler runs.
        await Task.Yield();
        TaskCompletionSource taskCompletionSource = new();

        try
        {
            bool gotLock = await _buttonLock.WaitAsync(BUTTON_LOCK_WAIT_TIME);

            if (!gotLock)
                return;

            // The lock is released once the modal has been pushed, not when it closes.
            await Navigation.PushModalAsync(new ResendConfirmationPage());
            _buttonLock.Release();
        }
        catch (Exception ex)
        {
            _buttonLock.Release();
            _logger.LogError(ex, "Unable to open ResendConfirmationPage.");
        }
    }

    /// <summary>
    /// Sets the app version label straight away. The API version label uses a stored
    /// "NETWORK_VERSION" preference when present, otherwise it is fetched from the network.
    /// </summary>
    private async Task SetVersions()
    {
        var deviceSettings = MauiProgram.Services.GetRequiredService<IDeviceSettings>();
        LoginAppVersionLabel.Text = $"{AppStrings.MobileLoginAppVersion}: {deviceSettings.GetVersion(true)}";

        // An empty default means no version has been stored yet, which triggers the network
        // request.
        var networkVersion = Preferences.Get("NETWORK_VERSION", string.Empty);
        if (string.IsNullOrEmpty(networkVersion))
        {
            var districtInformation = MauiProgram.Services.GetRequiredService<IDistrictInformationService>();
            var networkService = MauiProgram.Services.GetRequiredService<INetworkService>();
            var timeProvider = MauiProgram.Services.GetRequiredService<TimeProvider>();

            var apiVersionResponse = await networkService.GetApiVersion(districtInformation.ProxyLocation, true);
            // On a failed response the API version label is left unchanged and only a warning is
            // logged.
            if (!apiVersionResponse.IsSuccessStatusCode)
            {
                _logger.LogWarning("Unable to get login API version.");
                return;
            }

            var loginApiVersion = apiVersionResponse.Content!.ShortenVersionString();
            Preferences.Set(loginApiVersion!, timeProvider.GetUtcNow().AddHours(1).DateTime);
            LoginApiVersionLabel.Text = $"{AppStrings.MobileLoginApiVersion}: {apiVersionResponse.Content?.ShortenVersionString() ?? AppStrings.na}";
        }
        else
        {
            LoginApiVersionLabel.Text = $"{AppStrings.MobileLoginApiVersion}: {networkVersion?.ShortenVersionString()}";
        }
    }

    private async Task CloseAllModals()
    {
        // Pops with animation one page at a time until the modal stack is empty; it does nothing
        // if no modal is open.
        while (Navigation.ModalStack.Count > 0)
            await Navigation.PopModalAsync(true);
    }
}
