/*
 * Sets up the application object. The constructor waits for a saved locale to be read and
 * installed as the default culture. Only then does it build the root navigation page, so every
 * view is created under that culture. It also records the system theme and sets Android's
 * soft-input mode to resize. Window creation adds a minimum size on Mac Catalyst only.
 */
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Mobile.NativeImplementations;
using GalroRix.Shared.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using System.Globalization;
using Application = Microsoft.Maui.Controls.Application;
using NavigationPage = Microsoft.Maui.Controls.NavigationPage;

namespace GalroRix.Mobile;

public partial class App : Application
{
    private readonly ILogger<App> _logger;

    /// <summary>
    /// Settings key under which the chosen locale is stored.
    /// </summary>
    private const string CURRENT_LOCALE = "CURRENT_LOCALE";

    private readonly ISimpleSettings _simpleSettings;

    public static AppTheme CURRENT_APP_THEME { get; private set; }

    private DateTime _lastClosed = DateTime.MinValue;

    public App(IMobileTokenProvider mobileTokenProvider, ISimpleSettings simpleSettings, ILogger<App> logger)
    {
        InitializeComponent();

        _simpleSettings = simpleSettings;
        _logger = logger;

        //set culturs BEFORE assigning MainPage or any other view is generated
        Task.Run(async () =>
        {
            // Running on a pool thread and waiting keeps the constructor synchronous, so the
            // culture is in place before MainPage is assigned.
            await ReadSettings();
        }).Wait();

        CURRENT_APP_THEME = RequestedTheme;

        Application.Current?.On<Microsoft.Maui.Controls.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

        MainPage = new NavigationPage(new MainPage(mobileTokenProvider));
    }

    protected override void OnResume()
    {
    }

    protected override void OnSleep()
    {
        _lastClosed = DateTime.UtcNow;
    }

    /// <summary>
    /// Reads the saved locale from the local settings and applies it as the default culture.
    /// </summary>
    private async Task ReadSettings()
    {
        // A missing key or a null item leaves the platform's default culture unchanged.
        if (await _simpleSettings.ContainsKey(CURRENT_LOCALE))
        {
            var locale = await _simpleSettings.GetItem<string>(CURRENT_LOCALE);

            if (locale != null)
            {
                try
                {
                    // An unknown, malformed or null name makes this constructor throw, which the
                    // catch below handles. A name such as "en-US" succeeds.
                    var culture = new CultureInfo(locale.Setting);

                    if (culture != null)
                    {
                        // Setting both defaults makes formatting and resource lookups on new
                        // threads follow the saved locale.
                        CultureInfo.DefaultThreadCurrentCulture = culture;
                        CultureInfo.DefaultThreadCurrentUICulture = culture;
                    }
                }
                catch (Exception ex)
                {
                    // The failure is reported as a warning with the bad value tagged, and startup
                    // continues with the default culture.
                    Sentry.SentrySdk.CaptureException(ex, scope =>
                    {
                        scope.Level = Sentry.SentryLevel.Warning;
                        scope.SetTag("locale", locale.Setting ?? "N/A");
                    });

                    _logger.LogWarning(ex, $"Unable to set CultureInfo to {locale.Setting}");
                }
            }
        }
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        var window = base.CreateWindow(activationState);

        // Other platforms get the base window without size limits.
        if (OperatingSystem.IsMacCatalyst())
        {
            window.MinimumHeight = 600;
            window.MinimumWidth = 700;
        }

        return window;
    }
}
