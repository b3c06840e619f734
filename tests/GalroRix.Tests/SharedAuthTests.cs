/*
 * Checks how the JWT helpers read district groups and what AuthHandler adds to each request,
 * without rendering any page. Each test creates its own FakeSettings and sets it as the shared
 * provider's ISimpleSettings, so selected_district is only present when a test writes it into
 * Items. Client wraps Refit's INetworkService around an AuthHandler whose inner handler is a
 * CapturingHandler, so requests are recorded and answered locally, and the tests inspect the
 * headers the handler added. Tokens are unsigned JWTs whose groups claim lists the districts.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using GalroRix.Models;
using GalroRix.Shared;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.DependencyInjection;
using Refit;

namespace GalroRix.Tests;

// One class for both: GetCurrentGroup (which AuthHandler calls) reads ISimpleSettings through the shared static service provider.
[Collection(JobContext.SharedServiceProvider)]
public class SharedAuthTests
{
    /// <summary>
    /// The two district IDs differ only in their last character, so a check has to compare the
    /// whole ID to tell them apart.
    /// </summary>
    private const string DistrictA = "6f1b2d4e-0000-4000-8000-00000000000a";
    private const string DistrictB = "6f1b2d4e-0000-4000-8000-00000000000b";

    /// <summary>
    /// xUnit creates a new class instance for each test, so each test starts with an empty settings
    /// store and no recorded requests.
    /// </summary>
    private readonly FakeSettings _settings = new();
    private readonly CapturingHandler _server = new();

    public SharedAuthTests()
    {
        // Replaces the static service provider, and the collection attribute keeps the other tests
        // that use it from running at the same time.
        new ServiceCollection().AddSingleton<ISimpleSettings>(_settings).BuildServiceProvider().SetServiceProvider();
    }

    [Fact]
    public void Token_GroupsAndDistrictAccess()
    {
        var token = Token(DistrictA, DistrictB);

        // The groups come back in the order the token lists them.
        Assert.Equal([DistrictA, DistrictB], token.GetGroupsFromToken());
        // An upper-case ID still matches, so district comparison ignores case.
        Assert.True(token.HasAccessToDistrict(DistrictB.ToUpperInvariant()));
        Assert.False(token.HasAccessToDistrict("another-district"));
        Assert.True(token.HasAtLeastOneDistrict());
        Assert.False(Token().HasAtLeastOneDistrict());
        // A value that is not a JWT yields no groups instead of throwing.
        Assert.Empty(new AccessToken { Value = "not a jwt" }.GetGroupsFromToken());
    }

    [Fact]
    public async Task Token_CurrentGroupIsTheSelectedDistrictWhenTheTokenHoldsIt()
    {
        // With no district selected, the current group is the token's first group.
        Assert.Equal(DistrictA, await Token(DistrictA, DistrictB).GetCurrentGroup());

        _settings.Items["selected_district"] = DistrictB;
        Assert.Equal(DistrictB, await Token(DistrictA, DistrictB).GetCurrentGroup());

        // A selected district that the token no longer holds falls back to the first group.
        _settings.Items["selected_district"] = "a-district-the-user-left";
        Assert.Equal(DistrictA, await Token(DistrictA, DistrictB).GetCurrentGroup());
        // A token with no groups gives an empty string.
        Assert.Equal(string.Empty, await Token().GetCurrentGroup());
    }

    [Fact]
    public async Task AuthHandler_SignedIn_SendsTokenTenantProxyAndCacheFlag()
    {
        _settings.Items["selected_district"] = DistrictB;
        var token = Token(DistrictA, DistrictB);

        // The proxy location and cache flag are passed as arguments and should come out as
        // headers.
        await Client(token).GetMessageCategoriesAsync("http://127.0.0.1:5100/proxy", CacheFlags.SkipCache);

        var request = Assert.Single(_server.Requests);
        Assert.Equal($"Bearer {token.Value}", request.Headers.Authorization?.ToString());
        Assert.Equal(DistrictB, Header(request, "x-tenant-id"));
        Assert.Equal("http://127.0.0.1:5100/proxy", Header(request, "x-proxy-location"));
        Assert.Equal("SkipCache", Header(request, "x-cache-flag"));
        Assert.Equal("2.0", Header(request, "x-version"));
    }

    [Fact]
    public async Task AuthHandler_AllowAnonymousWithoutToken_GoesOnWithoutOne()
    {
        // With no token, tenantOverride alone sets x-tenant-id, an empty proxy location sends no
        // x-proxy-location header, and the cache flag defaults to FromCache.
        await Client(null).GetGradesAsync("", tenantOverride: DistrictA);

        var request = Assert.Single(_server.Requests);
        Assert.Null(request.Headers.Authorization);
        Assert.Equal(DistrictA, Header(request, "x-tenant-id"));
        Assert.Null(Header(request, "x-proxy-location"));
        Assert.Equal("FromCache", Header(request, "x-cache-flag"));
    }

    [Fact]
    public async Task AuthHandler_SignedInCallWithoutToken_IsNotSent()
    {
        // Refit hands the handler's exception back in the response instead of throwing it.
        var response = await Client(null).GetStudentsAsync("");

        // The call needs a token, and a missing one stops it before anything reaches the server.
        Assert.False(response.IsSuccessStatusCode);
        Assert.IsType<AccessTokenNotAvailableException>(response.Error?.InnerException);
        Assert.Empty(_server.Requests);
    }

    private INetworkService Client(AccessToken? token)
    {
        // The handler chain ends at _server, so no request leaves the process.
        var handler = new AuthHandler(new FakeTokenProvider(token), new FakeNavigationManager()) { InnerHandler = _server };
        return RestService.For<INetworkService>(new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1:5100") });
    }

    private static AccessToken Token(params string[] groups)
    {
        // The groups claim is written as a JSON array, which is what the group helpers read.
        var payload = new JwtPayload { ["sub"] = "parent-1", ["groups"] = groups };
        // Without signing credentials the token is unsigned, which is enough for code that only
        // reads its claims.
        return new AccessToken { Value = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(new JwtHeader(), payload)) };
    }

    /// <summary>
    /// Joins repeated values with commas and returns null for an absent header, so the tests can
    /// assert that a header was not sent.
    /// </summary>
    private static string? Header(HttpRequestMessage request, string name)
        => request.Headers.TryGetValues(name, out var values) ? string.Join(",", values) : null;

    private sealed class CapturingHandler : HttpMessageHandler
    {
        public List<HttpRequestMessage> Requests { get; } = [];

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Requests.Add(request);
            // The "[]" body lets Refit deserialize calls that return lists, and RequestMessage
            // links the response to its request.
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("[]"), RequestMessage = request });
        }
    }

    private sealed class FakeTokenProvider(AccessToken? token) : IAccessTokenProvider
    {
        public ValueTask<AccessTokenResult> RequestAccessToken() => RequestAccessToken(new AccessTokenRequestOptions());

        /// <summary>
        /// A null token gives RequiresRedirect to authentication/login, which is the result the
        /// handler receives when the user is signed out.
        /// </summary>
        public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options)
            => ValueTask.FromResult(token is null
                ? new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, null!, "authentication/login", null!)
                : new AccessTokenResult(AccessTokenResultStatus.Success, token, null, null!));
    }

    private sealed class FakeNavigationManager : NavigationManager
    {
        /// <summary>
        /// NavigationManager has to be initialized with its base address before it can be used.
        /// </summary>
        public FakeNavigationManager() => Initialize("http://127.0.0.1:5200/", "http://127.0.0.1:5200/");
    }

    private sealed class FakeSettings : ISimpleSettings
    {
        /// <summary>
        /// Items is public so that tests can set selected_district directly.
        /// </summary>
        public Dictionary<string, object> Items { get; } = [];

        public ValueTask SaveItem<T>(string key, T value, TimeSpan expires)
        {
            Items[key] = value!;
            return ValueTask.CompletedTask;
        }

        /// <summary>
        /// Stored values are given an expiry a day ahead so they are never treated as expired, and
        /// a missing key yields null.
        /// </summary>
        public ValueTask<SettingsModel<T>> GetItem<T>(string key)
            => ValueTask.FromResult(Items.TryGetValue(key, out var value)
                ? new SettingsModel<T> { Setting = (T)value, Expires = DateTime.UtcNow.AddDays(1).Ticks }
                : null!);

        public ValueTask RemoveItem(string key)
        {
            Items.Remove(key);
            return ValueTask.CompletedTask;
        }

        public ValueTask<bool> ContainsKey(string key) => ValueTask.FromResult(Items.ContainsKey(key));
    }
}
