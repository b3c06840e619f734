using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using AlreMex;
using Bunit;
using Bunit.TestDoubles;
using GalroRix.Client;
using GalroRix.Client.NativeImplementations;
using GalroRix.Models;
using GalroRix.Shared;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Pages;
using GalroRix.Shared.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.IdentityModel.Tokens;
using Microsoft.JSInterop;
using Microsoft.JSInterop.Infrastructure;

namespace GalroRix.Tests;

/// <summary>
/// A job test's world: the client's services joined as 007's Program.cs joins them, calling stubs/GalroRix.Api hosted
/// in-process (a fresh one per test) through the real Refit client and AuthHandler, with a user signed in at the stand-in.
/// </summary>
public abstract class JobContext : BunitContext
{
    /// <summary>The xunit collection of the tests that set the shared static service provider (SetServiceProvider): run one at a time.</summary>
    public const string SharedServiceProvider = nameof(SharedServiceProvider);

    /// <summary>
    /// A new factory per test object, so each test gets its own API host and store; Dispose
    /// releases it.
    /// </summary>
    private readonly WebApplicationFactory<Api.Program> _api = new();
    private readonly TokenProvider _tokens = new();
    private readonly BunitAuthorizationContext _authorization;
    private readonly IConfiguration _configuration;
    private readonly AuthenticationSettings _authentication;

    /// <summary>The browser's localStorage (BrowserSimpleSettings' store), kept in memory.</summary>
    protected ConcurrentDictionary<string, string> LocalStorage { get; } = [];

    protected JobContext()
    {
        // Pages load from the stand-in on other threads: give them time on a busy machine.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);

        // The client's own appsettings.json, its API endpoint pointed at the in-process stand-in.
        _configuration = new ConfigurationBuilder()
            .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "client.appsettings.json"))
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Endpoint"] = _api.Server.BaseAddress.ToString().TrimEnd('/') })
            .Build();

        // Read once, as Program.cs does: MainLayout writes to the configuration while the test signs in.
        _authentication = _configuration.GetRequiredSection("Authentication").Get<AuthenticationSettings>()!;

        // In Loose mode a JS call with no setup returns a default value instead of failing the
        // test.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // localStorage calls are answered from LocalStorage, so settings written during a test can
        // be read back in the same test.
        JSInterop.AddInvocationHandler(new LocalStorageRead(LocalStorage));
        JSInterop.AddInvocationHandler(new LocalStorageWrite(LocalStorage));
        // A fixed window size for the layout code that asks for it.
        JSInterop.Setup<BrowserDimension>("getDimensions").SetResult(new BrowserDimension { Width = 1280, Height = 800 });
        // Starts with no user; SetUser and StartSigningInAsync change the state later.
        _authorization = AddAuthorization();
        // Registered after AddAuthorization, so resolving IJSRuntime gives this serializing
        // wrapper, because the last single registration wins.
        Services.AddSingleton<IJSRuntime>(new SerialJSRuntime(JSInterop.JSRuntime));

        Services.AddSingleton(_configuration);
        Services.AddLocalization();
        Services.AddDefaultLogging(_configuration);
        // Pages get their token from _tokens, with no OIDC redirect.
        Services.AddSingleton<IAccessTokenProvider>(_tokens);
#pragma warning disable CS0618 // Type or member is obsolete: the client's AddOidcAuthentication adds it
        Services.AddScoped<SignOutSessionStateManager>();
#pragma warning restore CS0618
        Services.AddSingleton<ISimpleSettings, BrowserSimpleSettings>();
        Services.AddSingleton<IDeviceSettings, DeviceSettings>();
        Services.AddAlreMex();
        Services.AddSharedServices();
        // The Refit client's own handlers (AuthHandler, retries) end at the in-process stand-in instead of the network.
        Services.ConfigureAll<HttpClientFactoryOptions>(o => o.HttpMessageHandlerBuilderActions.Add(b => b.PrimaryHandler = _api.Server.CreateHandler()));
        // This sets a shared static provider, so tests of this type belong in the
        // SharedServiceProvider collection and run one at a time.
        Services.SetServiceProvider();
        ComponentFactories.AddStub<Authentication>(); // its RemoteAuthenticatorView needs the browser's OIDC script
    }

    /// <summary>
    /// Signs in at the stand-in as the client does (authorize form with PKCE, then the token endpoint), hands the access
    /// token to IAccessTokenProvider and its claims to the authorization state, and loads the district as MainLayout does.
    /// </summary>
    protected async Task SignInAsync(string email, string password)
    {
        // The token is requested and handed over first, because loading the district uses it.
        SetUser(await RequestTokenAsync(email, password));
        await Services.GetRequiredService<IDistrictInformationService>().GetCurrentDistrictInformationAsync(_tokens);
    }

    /// <summary>
    /// A sign-in's callback in the browser: the client starts at /authentication/login-callback, whose page hops to
    /// /mystudents (RedirectToMyStudents) once the token is there, before the router has the user.
    /// </summary>
    protected async Task StartSigningInAsync(string email, string password)
    {
        await RequestTokenAsync(email, password);
        // The token is already in _tokens, but the router sees no user, as in the browser before
        // the callback page finishes.
        _authorization.SetNotAuthorized();
        await StartClientAsync("authentication/login-callback");
        NavigationManager.NavigateToLogin("mystudents");
    }

    /// <summary>The finished sign-in: the client loads /mystudents anew, the router has the user.</summary>
    protected async Task<IRenderedComponent<Main>> StartSignedInAsync(string email, string password)
    {
        SetUser(await RequestTokenAsync(email, password));
        return await StartClientAsync("mystudents");
    }

    /// <summary>The browser loads the client at <paramref name="path"/>: a new root component Main (Program.cs), the last one gone.</summary>
    private async Task<IRenderedComponent<Main>> StartClientAsync(string path)
    {
        // Removes the previous root first, so only one Main is ever rendered, as after a page
        // reload.
        await DisposeComponentsAsync();
        NavigationManager.NavigateTo(path);
        return Render<Main>();
    }

    private async Task<JwtSecurityToken> RequestTokenAsync(string email, string password)
    {
        // Redirects are not followed, so the authorize response's Location header, which carries
        // the code, can be read.
        var http = _api.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
        // 32 random bytes give 43 base64url characters (32 × 4 / 3, rounded up, no padding), the
        // shortest verifier PKCE allows.
        var verifier = Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));
        var authorize = await http.PostAsync("/connect/authorize", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["client_id"] = _authentication.ClientId, ["redirect_uri"] = _authentication.RedirectUrl, ["response_type"] = _authentication.ResponseType,
            ["scope"] = _authentication.Scope, ["code_challenge_method"] = "S256",
            ["code_challenge"] = Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))),
            ["username"] = email, ["password"] = password
        }));
        var code = QueryHelpers.ParseQuery(authorize.Headers.Location?.Query)["code"].ToString();
        // An empty code means the authorize step refused the user; the response body goes into the
        // failure message.
        Assert.False(string.IsNullOrEmpty(code), $"Sign-in as {email} failed: {await authorize.Content.ReadAsStringAsync()}");

        var token = await http.PostAsync("/connect/token", new FormUrlEncodedContent(new Dictionary<string, string>
        {
            ["grant_type"] = "authorization_code", ["code"] = code, ["redirect_uri"] = _authentication.RedirectUrl,
            ["client_id"] = _authentication.ClientId, ["code_verifier"] = verifier
        }));
        var accessToken = (await token.EnsureSuccessStatusCode().Content.ReadFromJsonAsync<JsonElement>()).GetProperty("access_token").GetString()!;
        // Expires an hour ahead, so the token does not run out during a test.
        _tokens.Token = new AccessToken { Value = accessToken, Expires = DateTimeOffset.UtcNow.AddHours(1) };
        return new JwtSecurityTokenHandler().ReadJwtToken(accessToken);
    }

    private void SetUser(JwtSecurityToken jwt)
    {
        // The display name comes from the "name" claim; First throws if the token has none.
        _authorization.SetAuthorized(jwt.Claims.First(c => c.Type == "name").Value);
        _authorization.SetClaims([.. jwt.Claims.Where(c => c.Type is "sub" or "email" or "name" or "given_name" or "family_name")]);
    }

    protected NavigationManager NavigationManager => Services.GetRequiredService<NavigationManager>();

    /// <summary>The stand-in's store: what the client sent it.</summary>
    protected Api.Store ApiStore => _api.Services.GetRequiredService<Api.Store>();

    protected override void Dispose(bool disposing)
    {
        // The base class runs first, so the rendered components are disposed while the API host is
        // still up.
        base.Dispose(disposing);
        if (disposing)
        {
            _api.Dispose();
        }
    }

    /// <summary>The signed-in user's access token (none until SignInAsync: the anonymous visitor).</summary>
    private sealed class TokenProvider : IAccessTokenProvider
    {
        public AccessToken? Token { get; set; }

        public ValueTask<AccessTokenResult> RequestAccessToken() => RequestAccessToken(new AccessTokenRequestOptions());

        /// <summary>
        /// With no token, the result asks for a redirect to authentication/login, as for an
        /// anonymous visitor; otherwise it succeeds with the token.
        /// </summary>
        public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options)
            => ValueTask.FromResult(Token is null
                ? new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, null!, "authentication/login", null!)
                : new AccessTokenResult(AccessTokenResultStatus.Success, Token, null, null!));
    }

    /// <summary>
    /// bunit's IJSRuntime, one call at a time: pages call JS from other threads (the browser has one) and bunit records the
    /// calls in a plain dictionary. The JS property reads of .NET 10 (GetValueAsync, which bunit 2.15 leaves to the interface's
    /// NotImplementedException) are answered as an invocation of the property's identifier, so JSInterop.Setup plans them.
    /// </summary>
    private sealed class SerialJSRuntime(IJSRuntime js) : IJSRuntime
    {
        private readonly Lock _gate = new();

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args)
        {
            // The lock covers only the start of the call; the returned ValueTask is awaited
            // outside it.
            lock (_gate)
            {
                return js.InvokeAsync<TValue>(identifier, args);
            }
        }

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args)
        {
            lock (_gate)
            {
                return js.InvokeAsync<TValue>(identifier, cancellationToken, args);
            }
        }

        public ValueTask<TValue> GetValueAsync<TValue>(string identifier) => InvokeAsync<TValue>(identifier, []);

        public ValueTask<TValue> GetValueAsync<TValue>(string identifier, CancellationToken cancellationToken)
            => InvokeAsync<TValue>(identifier, cancellationToken, []);
    }

    private sealed class LocalStorageRead(ConcurrentDictionary<string, string> items)
        : JSRuntimeInvocationHandlerBase<string?>(i => i.Identifier == "localStorage.getItem", false)
    {
        /// <summary>
        /// A missing key gives null, as localStorage.getItem does in the browser.
        /// </summary>
        protected override Task<string?> HandleAsync(JSRuntimeInvocation invocation)
            => Task.FromResult(items.GetValueOrDefault((string)invocation.Arguments[0]!));
    }

    private sealed class LocalStorageWrite(ConcurrentDictionary<string, string> items)
        : JSRuntimeInvocationHandler(i => i.Identifier is "localStorage.setItem" or "localStorage.removeItem", false)
    {
        protected override Task<IJSVoidResult> HandleAsync(JSRuntimeInvocation invocation)
        {
            var key = (string)invocation.Arguments[0]!;
            if (invocation.Identifier == "localStorage.setItem")
            {
                items[key] = (string)invocation.Arguments[1]!;
            }
            else
            {
                // Removing a key that is absent does nothing, as removeItem does in the browser.
                items.TryRemove(key, out _);
            }

            // Void JS calls need no result value.
            return Task.FromResult<IJSVoidResult>(null!);
        }
    }
}
