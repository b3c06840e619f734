/*
 * Starts the browser app. It registers the root components, localization, logging, OIDC sign-in
 * read from the Authentication section, and the browser implementations of the settings and device
 * services, then builds the host. Before running the host it applies any saved locale as the
 * default culture, so the first render already uses it.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GalroRix.Client;
using GalroRix.Client.NativeImplementations;
using GalroRix.Models;
using GalroRix.Shared;
using GalroRix.Shared.Interfaces;
using AlreMex;

const string CURRENT_LOCALE = "CURRENT_LOCALE";

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<Main>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

// GetRequiredSection throws at startup when the Authentication section is missing.
var authenticationSettings = builder.Configuration.GetRequiredSection("Authentication").Get<AuthenticationSettings>()!;

builder.Services.AddLocalization();
builder.Services.AddDefaultLogging(builder.Configuration);
builder.Services.AddOidcAuthentication(options =>
{
    options.ProviderOptions.Authority = authenticationSettings.BaseUrl;
    options.ProviderOptions.ClientId = authenticationSettings.ClientId;
    options.ProviderOptions.ResponseType = authenticationSettings.ResponseType;
    // The defaults are cleared so that only the configured scopes are requested; "openid profile"
    // splits into two scopes.
    options.ProviderOptions.DefaultScopes.Clear();
    foreach (var scope in authenticationSettings.Scope.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
        options.ProviderOptions.DefaultScopes.Add(scope);
    }
    options.ProviderOptions.RedirectUri = authenticationSettings.RedirectUrl;
    // Sign-out returns to the app's own log-out callback path under its base address.
    options.ProviderOptions.PostLogoutRedirectUri = builder.HostEnvironment.BaseAddress + options.AuthenticationPaths.LogOutCallbackPath;
    options.AuthenticationPaths.RemoteRegisterPath = authenticationSettings.RegisterUrl;
});
builder.Services.AddSingleton<ISimpleSettings, BrowserSimpleSettings>();
builder.Services.AddSingleton<IDeviceSettings, DeviceSettings>();
builder.Services.AddAlreMex();
builder.Services.AddSharedServices();

var host = builder.Build();
// Must follow Build, because the service provider exists only after it.
host.Services.SetServiceProvider();

// Apply the saved locale before the first render, as the MAUI app's App.ReadSettings does.
var simpleSettings = host.Services.GetRequiredService<ISimpleSettings>();
if (await simpleSettings.ContainsKey(CURRENT_LOCALE))
{
    var locale = await simpleSettings.GetItem<string>(CURRENT_LOCALE);
    if (!string.IsNullOrEmpty(locale?.Setting))
    {
        // A saved name that is not a valid culture makes this constructor throw, stopping startup.
        var culture = new CultureInfo(locale.Setting);
        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;
    }
}

await host.RunAsync();
