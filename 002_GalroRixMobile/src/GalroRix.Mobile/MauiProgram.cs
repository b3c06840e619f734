/*
 * Builds the MAUI app by registering the Blazor web view host, error reporting, configuration and
 * the services the shared Blazor code needs, then builds the container and keeps it in the static
 * Services property. Configuration comes from an embedded JSON resource with an in-memory entry
 * layered on top. IsForeground is shared static state that the Android activity's start and stop
 * callbacks write.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GalroRix.Shared;
using GalroRix.Shared.Interfaces;
using GalroRix.Mobile.NativeImplementations;

using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Sentry.Maui;
using Sentry;
using CommunityToolkit.Maui;
using AlreMex;

namespace GalroRix.Mobile;

public static class MauiProgram
{
    public const string BASE_APP_URL = "galrorix://";
    /// <summary>
    /// Written by MainActivity.OnStart and OnStop, so it is true only between an activity start and
    /// the next stop, and false before any activity has started.
    /// </summary>
    public static bool IsForeground { get; set; }

    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder.UseMauiApp<App>()
               .UseMauiCommunityToolkit()
               .UseSentry(options =>
                {
                    options.Dsn = "https://examplePublicKey@o0.ingest.sentry.example/0";
                    options.AttachScreenshot = true;
                    // Global mode keeps one scope for the whole process instead of one per async
                    // flow.
                    options.IsGlobalModeEnabled = true;
                    options.StackTraceMode = StackTraceMode.Enhanced;
                    options.CaptureFailedRequests = false;
                    options.AutoSessionTracking = true;
                    options.IncludeBackgroundingStateInBreadcrumbs = true;
                    options.DeduplicateMode = DeduplicateMode.All;
                    // Log entries below Error are not sent as Sentry events.
                    options.MinimumEventLevel = LogLevel.Error;
                    options.ExperimentalMetrics = new ExperimentalMetricsOptions()
                    {
                        EnableCodeLocations = true
                    };

                    // Passes every event through unchanged, since the callback returns the same
                    // event it receives.
                    options.SetBeforeSend((sentryEvent, hint) =>
                    {
                        return sentryEvent;
                    });

                });
        var configBuilder = new ConfigurationBuilder();

        // Load the embedded JSON configuration file at runtime
        var assembly = Assembly.GetExecutingAssembly();
        // The key is the assembly's default namespace plus the file name, so renaming either
        // changes the key and the lookup returns null.
        var resourceStream = assembly.GetManifestResourceStream("GalroRix.Mobile.appsettings.json");
        configBuilder.AddJsonStream(resourceStream);

        // Add additional in-memory configuration to set the application name
        var memoryConfig = new Dictionary<string, string?> {
            { "GeoBlazor:MauiAppName", AppInfo.Name }
        };
        // This source is added after the JSON stream, so its value overrides any
        // GeoBlazor:MauiAppName in appsettings.json because later configuration sources win.
        configBuilder.AddInMemoryCollection(memoryConfig);

        var config = configBuilder.Build();
        // Merges the built configuration into the host configuration so AddDefaultLogging and
        // later registrations can read it.
        builder.Configuration.AddConfiguration(config);

        builder.Services.AddLocalization();
        builder.Services.AddMauiBlazorWebView();
        builder.Services.AddDefaultLogging(builder.Configuration);
        builder.Services.AddSingleton<SignOutSessionStateManager, MobileSignOutSessionStateManager>();
        // One concrete singleton backs the five interface registrations below, and each factory
        // resolves this registration, so all of them share the same instance and its state.
        builder.Services.AddSingleton<MobileAuthenticationStateProvider>();
        builder.Services.AddSingleton<IAccessTokenProvider>(sp => sp.GetRequiredService<MobileAuthenticationStateProvider>());
        builder.Services.AddSingleton<IMobileTokenProvider>(sp => sp.GetRequiredService<MobileAuthenticationStateProvider>());
        builder.Services.AddSingleton<Microsoft.AspNetCore.Authorization.IAuthorizationService>(sp => sp.GetRequiredService<MobileAuthenticationStateProvider>());
        builder.Services.AddSingleton<Microsoft.AspNetCore.Authorization.IAuthorizationPolicyProvider>(sp => sp.GetRequiredService<MobileAuthenticationStateProvider>());
        builder.Services.AddSingleton<Microsoft.AspNetCore.Components.Authorization.AuthenticationStateProvider>(sp => sp.GetRequiredService<MobileAuthenticationStateProvider>());
        builder.Services.AddSingleton<ISimpleSettings, MobileSimpleSettings>();
        builder.Services.AddSingleton<IDeviceSettings, DeviceSettings>();
        builder.Services.AddAlreMex();
        builder.Services.AddSharedServices();

        var mauiApp = builder.Build();
        // Services stays null until CreateMauiApp has built the app.
        Services = mauiApp.Services;
        mauiApp.Services.SetServiceProvider();

        return mauiApp;
    }

    public static IServiceProvider? Services { get; private set; }
}
