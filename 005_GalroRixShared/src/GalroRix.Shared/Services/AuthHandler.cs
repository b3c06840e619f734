/*
 * Adds a bearer token and the tenant, proxy and cache headers to each outgoing request, then
 * passes it on. A token is requested on every call, and without one the request fails unless it is
 * marked anonymous. The tenant is the request's override or, failing that, the token's current
 * district. Each header is added only when its value is present.
 */
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using GalroRix.Models;

namespace GalroRix.Shared.Services;

/// <summary>
/// Message handler of the Refit client: puts the signed-in user's access token on each request and carries the
/// request properties set by INetworkService's [Property] parameters to the server as headers.
/// </summary>
public class AuthHandler : DelegatingHandler
{
    private const string ALLOW_ANONYMOUS = "allowAnonymous";
    private const string TENANT_OVERRIDE = "tenantOverride";
    private const string PROXY_LOCATION = "proxyLocation";
    private const string CACHE_FLAG = "cacheFlag";

    private readonly IAccessTokenProvider _tokenProvider;
    private readonly NavigationManager _navigationManager;

    public AuthHandler(IAccessTokenProvider tokenProvider, NavigationManager navigationManager)
    {
        _tokenProvider = tokenProvider;
        _navigationManager = navigationManager;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // Only a boxed true counts, so a missing or non-bool property means the call needs a
        // token.
        var allowAnonymous = GetProperty(request, ALLOW_ANONYMOUS) is true;
        var tenant = GetProperty(request, TENANT_OVERRIDE) as string;

        var tokenResult = await _tokenProvider.RequestAccessToken();
        if (tokenResult.TryGetToken(out var token))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.Value);
            if (string.IsNullOrEmpty(tenant))
            {
                tenant = await token.GetCurrentGroup();
            }
        }
        else if (!allowAnonymous)
        {
            // Nothing is sent; the exception carries the token result so sign-in can be started
            // from it.
            throw new AccessTokenNotAvailableException(_navigationManager, tokenResult, null);
        }

        if (!string.IsNullOrEmpty(tenant))
        {
            request.Headers.TryAddWithoutValidation("x-tenant-id", tenant);
        }

        if (GetProperty(request, PROXY_LOCATION) is string proxyLocation && !string.IsNullOrEmpty(proxyLocation))
        {
            request.Headers.TryAddWithoutValidation("x-proxy-location", proxyLocation);
        }

        // Sent as the enum's ToString text, which is the member name rather than its number.
        if (GetProperty(request, CACHE_FLAG) is CacheFlags cacheFlag)
        {
            request.Headers.TryAddWithoutValidation("x-cache-flag", cacheFlag.ToString());
        }

        return await base.SendAsync(request, cancellationToken);
    }

    /// <summary>
    /// Options is read through its dictionary interface by plain string key; a missing key yields
    /// null, which every check above treats as absent.
    /// </summary>
    private static object? GetProperty(HttpRequestMessage request, string key)
        => ((IDictionary<string, object?>)request.Options).TryGetValue(key, out var value) ? value : null;
}
