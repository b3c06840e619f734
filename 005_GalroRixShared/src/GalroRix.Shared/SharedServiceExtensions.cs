/*
 * Registration helpers for the shared client code. One helper sets up logging from configuration
 * and adds a console sink when not running in the browser. Another registers the shared services
 * and a Refit-generated INetworkService HTTP client that uses an auth handler and a retry policy.
 * A static property keeps a service provider for later lookups.
 */
#nullable enable
using System; 
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Console;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Services;
using Polly;
using Refit;

namespace GalroRix.Shared;

public static class SharedServiceExtensions
{
    public static void AddDefaultLogging(this IServiceCollection serviceProvider, IConfiguration configuration)
    {
        serviceProvider.AddLogging(builder =>
        {
            // Log levels and filters come from the "Logging" configuration section.
            var loggingSection = configuration.GetSection("Logging");
            builder.AddConfiguration(loggingSection);

            // The console sink is added only outside the browser.
            if (!OperatingSystem.IsBrowser())
            {
                builder.AddSimpleConsole(options =>
                {
                    options.ColorBehavior = LoggerColorBehavior.Enabled;
                    options.IncludeScopes = true;
                    options.UseUtcTimestamp = true;
                });
            }
        });
    }

    public static void AddSharedServices(this IServiceCollection serviceProvider)
    {
        serviceProvider.AddSingleton(TimeProvider.System);
        serviceProvider.AddScoped<IBrowserService, BrowserService>();
        serviceProvider.AddScoped<IDistrictInformationService, DistrictInformationService>();
        serviceProvider.AddScoped<IMapSettingService, MapSettingService>();
        serviceProvider.AddScoped<IStudentService, StudentService>();
        serviceProvider.AddScoped<IFormService, FormService>();
        // Registered as transient because the HTTP client factory needs a fresh instance for each
        // handler pipeline it builds.
        serviceProvider.AddTransient<AuthHandler>();
        serviceProvider.AddTransient<IAuthenticationService, AuthenticationService>();

        serviceProvider.AddScoped<MapBox.Blazor.MapBoxJsInterop>();

        RefitSettings refitSettings = new RefitSettings();

        serviceProvider.AddRefitClient<INetworkService>(refitSettings)
            .ConfigureHttpClient((sp ,client) =>
            {
                // Read each time the client is configured; a missing or empty "Endpoint" throws
                // ArgumentException.
                var endpoint = sp.GetRequiredService<IConfiguration>().GetValue<string>("Endpoint");

                ArgumentException.ThrowIfNullOrEmpty(endpoint, nameof(endpoint));

                client.BaseAddress = new Uri(endpoint);
                client.Timeout = TimeSpan.FromSeconds(30);
                client.DefaultRequestVersion = System.Net.HttpVersion.Version11;
                // Asks for HTTP/1.1 but allows the connection to negotiate a higher version.
                client.DefaultVersionPolicy = System.Net.Http.HttpVersionPolicy.RequestVersionOrHigher;
            })
            .AddHttpMessageHandler<AuthHandler>()
            .AddTransientHttpErrorPolicy(builder =>
                builder.WaitAndRetryAsync(3, r => TimeSpan.FromSeconds(r * r)));
    }

    /// <summary>
    /// Null until SetServiceProvider is called.
    /// </summary>
    internal static IServiceProvider? ServiceProvider { get; private set; }

    public static void SetServiceProvider(this IServiceProvider serviceProvider)
    {
        ServiceProvider = serviceProvider;
    }
}
