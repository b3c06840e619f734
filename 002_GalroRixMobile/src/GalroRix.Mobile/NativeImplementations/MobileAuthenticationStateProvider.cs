/*
 * Keeps the access, ID and refresh tokens and their UTC expiry times in MAUI Preferences, and
 * serves them as the app's authentication state, access-token source and authorization service.
 * RequestAccessToken lets one caller at a time through a semaphore. It returns the stored access
 * token while that token is more than five minutes from expiry. Otherwise it renews through the
 * refresh-token grant or, when the refresh token is missing or near expiry, by pushing a LoginPage
 * modal. Both the code exchange and the refresh grant end in SetAccessTokenAsync, which writes
 * Preferences and raises the authentication-state change.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using GalroRix.Models;
using Sentry;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json.Serialization;

namespace GalroRix.Mobile.NativeImplementations;
/// <summary>
/// Extends the access-token provider with a way to store tokens directly and a way to redeem an
/// authorization code, which reports success as a bool.
/// </summary>
public interface IMobileTokenProvider : IAccessTokenProvider
{
    ValueTask SetAccessTokenAsync(string accessToken, string idToken, string refreshToken, DateTime? expiresIn, DateTime? refreshExpiresIn);
    ValueTask<bool> SetTokensFromCodeAsync(string code);
}
/// <summary>
/// Will only use parts of this provider as most of the validation will reside within API
/// </summary>
public class MobileAuthenticationStateProvider : AuthenticationStateProvider, IMobileTokenProvider, IAuthorizationPolicyProvider, IAuthorizationService
{
    /// <summary>
    /// Preferences keys; the two expiry keys hold DateTime values and the others hold strings, the
    /// only types AddOrRemoveAsync can store.
    /// </summary>
    private const string ACCESS_TOKEN_KEY = "access_token";
    private const string ID_TOKEN_KEY = "id_token";
    private const string REFRESH_TOKEN_KEY = "refresh_token";
    private const string EXPIRES_IN_KEY = "expires_in";
    private const string REFRESH_EXPIRES_IN = "refresh_expires_in";

    /// <summary>
    /// HttpClient used only for token-endpoint posts; when its 30-second timeout is hit, the
    /// request fails with TaskCanceledException.
    /// </summary>
    private readonly HttpClient _tokenHttpClient;
	private readonly AuthenticationSettings _authenticationSettings;
    /// <summary>
    /// Policy lookups go to a default provider built over empty AuthorizationOptions. The default
    /// policy is therefore the framework's authenticated-user policy, the fallback is null, and any
    /// named policy resolves to null.
    /// </summary>
    private readonly DefaultAuthorizationPolicyProvider defaultAuthorizationPolicyProvider = new(Options.Create<AuthorizationOptions>(new AuthorizationOptions()));
    private readonly ILogger<MobileAuthenticationStateProvider> _logger;
    /// <summary>
    /// Single-slot gate, so only one caller at a time reads, refreshes or prompts for tokens.
    /// </summary>
    private SemaphoreSlim _accessTokenLock = new(1, 1);

    public MobileAuthenticationStateProvider(ILogger<MobileAuthenticationStateProvider> logger, IConfiguration configuration)
    {
        _logger = logger;
        // GetRequiredSection throws when the "Authentication" section is absent. The bound
        // settings supply the client id, redirect URL and token endpoint.
        _authenticationSettings = configuration.GetRequiredSection("Authentication").Get<AuthenticationSettings>()!;
        _tokenHttpClient = new HttpClient()
        {
            Timeout = TimeSpan.FromSeconds(30)
        };
    }
    #region IAuthorizationPolicyProvider
    /// <summary>
    /// Both overloads return success for any user, resource, requirement list or policy name.
    /// </summary>
    public Task<AuthorizationResult> AuthorizeAsync(ClaimsPrincipal? user, object? resource, IEnumerable<IAuthorizationRequirement> requirements)
        => Task.FromResult(AuthorizationResult.Success());
    public Task<AuthorizationResult> AuthorizeAsync(ClaimsPrincipal? user, object? resource, string policyName)
		=> Task.FromResult(AuthorizationResult.Success());
    #endregion

    #region AuthenticationStateProvider
    public override Task<AuthenticationState> GetAuthenticationStateAsync()
	{
		_logger.LogDebug("GetAuthenticationState");

		// A principal with no identity reads as unauthenticated, which is what callers get when
		// the stored tokens fail the check below.
		ClaimsPrincipal principal = new();
		string accessToken = Preferences.Get(ACCESS_TOKEN_KEY, string.Empty);
		string idToken = Preferences.Get(ID_TOKEN_KEY, string.Empty);
		DateTime expiresIn = Preferences.Get(EXPIRES_IN_KEY, DateTime.MinValue);
        // The access token and ID token must both be present. A missing expiry reads as
        // DateTime.MinValue and fails the time comparison.
        if (!string.IsNullOrEmpty(accessToken) && !string.IsNullOrEmpty(idToken) && DateTime.UtcNow.AddMinutes(-5) < expiresIn)
        {
            ClaimsIdentity identity = new ClaimsIdentity(authenticationType: "token", nameType: "name", roleType: "role");
            // Claims come from the ID token, which this constructor only decodes and does not
            // validate; a malformed string makes it throw.
            var jwtToken = new JwtSecurityToken(idToken);
            identity.AddClaims(jwtToken.Claims);
            principal.AddIdentity(identity);

            // Tags Sentry events with the ID token's subject; the else branch clears the user
            // again.
            SentrySdk.ConfigureScope(scope =>
            {
                scope.User = new() { Username = jwtToken.Subject };
            });
        }
        else
        {
            _logger.LogInformation("GetAuthenticationState - No valid token");
            SentrySdk.ConfigureScope(scope =>
            {
                scope.User = null;
            });
        }

        return Task.FromResult(new AuthenticationState(principal));
	}

	public Task<AuthorizationPolicy?> GetDefaultPolicyAsync() => defaultAuthorizationPolicyProvider.GetDefaultPolicyAsync();
	public Task<AuthorizationPolicy?> GetFallbackPolicyAsync() => defaultAuthorizationPolicyProvider.GetFallbackPolicyAsync();
	public Task<AuthorizationPolicy?> GetPolicyAsync(string policyName) => defaultAuthorizationPolicyProvider.GetPolicyAsync(policyName);
    #endregion

    #region IAccessTokenProvider
    public async ValueTask<AccessTokenResult> RequestAccessToken()
    {
        _logger.LogDebug("RequestAccessToken");
        var token = string.Empty;
        // Waits at most 5 s for the gate. On timeout it returns RequiresRedirect with a GetToken
        // interaction and leaves the stored tokens alone.
        var lockAcquired = await _accessTokenLock.WaitAsync(5000).ConfigureAwait(false);
        if (!lockAcquired)
        {
            // Lock was not acquired within 5s, perhaps we are already trying to login? Abort this request.
            _logger.LogWarning($"Unable to get token due to lock, could be already trying to login");
            return new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, new AccessToken(), "", new InteractiveRequestOptions() { Interaction = InteractionType.GetToken, ReturnUrl = "galrorix://" });
        }
        try
        {
            token = Preferences.Get(ACCESS_TOKEN_KEY, string.Empty);
            DateTime expiresIn = Preferences.Get(EXPIRES_IN_KEY, DateTime.MinValue);
            // Renews five minutes early. With an expiry of 12:00 UTC, a call at 11:56 sees 11:56 >
            // 11:55 and renews, while a call at 11:54 returns the stored token.
            if (string.IsNullOrEmpty(token) || DateTime.UtcNow > expiresIn.AddMinutes(-5))
            {
                _logger.LogDebug("RequestAccessToken - Need to refresh thru login or refresh method");
                // With no network, the redirect asks for SignOut when no token was stored and for
                // GetToken when a token exists but is near expiry.
                if (Connectivity.NetworkAccess == NetworkAccess.None || Connectivity.NetworkAccess == NetworkAccess.Unknown)
                {
                    _logger.LogWarning($"No network connection available, unable to get token");
                    return new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, new AccessToken(), "", new InteractiveRequestOptions() { Interaction = string.IsNullOrEmpty(token) ? InteractionType.SignOut : InteractionType.GetToken, ReturnUrl = "galrorix://" });
                }

                string refreshToken = Preferences.Get(REFRESH_TOKEN_KEY, string.Empty);
                DateTime refreshExpiresIn = Preferences.Get(REFRESH_EXPIRES_IN, DateTime.MinValue);
                // Applies the same five-minute margin to the refresh token. A missing refresh
                // expiry reads as DateTime.MinValue, which always leads to the login prompt.
                if (string.IsNullOrEmpty(refreshToken) || DateTime.UtcNow > refreshExpiresIn.AddMinutes(-5))
                {
                    _logger.LogInformation("Need to get token from login, prompting user");
                    // Returns when the login page finishes, after two minutes, or at once if a
                    // login page is already showing. In every case the code below re-reads
                    // Preferences instead of using a result.
                    await PromptLoginForTokenAsync().ConfigureAwait(false);
                }
                else
                {
                    _logger.LogDebug("Getting new token from refresh token");
                    // A non-success status throws from EnsureSuccessStatusCode inside this call
                    // and lands in the catch below, which returns a redirect.
                    await GetTokensFromRefreshTokenAsync(refreshToken).ConfigureAwait(false);
                }
                // Attempt to get token again...
                token = Preferences.Get(ACCESS_TOKEN_KEY, string.Empty);
                expiresIn = Preferences.Get(EXPIRES_IN_KEY, DateTime.MinValue);
            }

            // If the token is still empty after renewal, the login or refresh produced nothing, so
            // the caller is told to sign out.
            if (string.IsNullOrEmpty(token))
            {
                return new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, new AccessToken(), "", new InteractiveRequestOptions() { Interaction = InteractionType.SignOut, ReturnUrl = "galrorix://" });
            }

            AccessToken accessToken = new()
            {
                Expires = new(expiresIn),
                Value = token,
                GrantedScopes = new List<string>()
            };
            return new AccessTokenResult(AccessTokenResultStatus.Success, accessToken, "", new InteractiveRequestOptions() { Interaction = InteractionType.GetToken, ReturnUrl = "galrorix://" });
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Unable to request access token");
            return new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, new AccessToken(), "", new InteractiveRequestOptions() { Interaction = string.IsNullOrEmpty(token) ? InteractionType.SignOut : InteractionType.GetToken, ReturnUrl = "galrorix://" });
        }
        finally
        {
            // Runs on every path inside try, including its early returns. The 5-second timeout
            // path returns before try and does not reach here.
            _accessTokenLock.Release();
        }
    }

    public async ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options)
    {
        // Requesting the scope "new" deletes the stored access token, which forces the
        // parameterless overload down the renewal path even if the old token was still valid.
        if (options.Scopes.Contains("new"))
        {
            await AddOrRemoveAsync(ACCESS_TOKEN_KEY, null);
        }

        AccessTokenResult results = await RequestAccessToken();

        return results;
    }
    #endregion

    public async ValueTask<bool> SetTokensFromCodeAsync(string code)
    {
        // Every failure here returns false instead of throwing: no network, timeout, request error
        // or non-success status.
        if (Connectivity.NetworkAccess == NetworkAccess.None || Connectivity.NetworkAccess == NetworkAccess.Unknown)
        {
            _logger.LogWarning($"SetTokensFromCodeAsync - No network connection ({Connectivity.NetworkAccess})");
            return false;
        }

        // Authorization-code grant sent as a form post. The redirect_uri comes from settings and
        // is sent alongside the code.
        List<KeyValuePair<string, string>> parameters =
        [
            new("grant_type", "authorization_code"),
            new("client_id", _authenticationSettings.ClientId),
            new("code", code),
            new("redirect_uri", _authenticationSettings.RedirectUrl),
        ];

        HttpResponseMessage? result = null;
        try
        {
            result = await _tokenHttpClient.PostAsync(_authenticationSettings.TokenEndpoint, new FormUrlEncodedContent(parameters)).ConfigureAwait(false);
        }
        catch (TaskCanceledException tce)
        {
            // Request timed out
            _logger.LogWarning(tce, $"SetTokensFromCodeAsync - Timeout");
            return false;
        }
        catch (WebException we)
        {
            // Request failed somehow
            _logger.LogWarning(we, $"SetTokensFromCodeAsync - WebException");
            return false;
        }
        catch (HttpRequestException hre)
        {
            // Request failed somehow
            _logger.LogWarning(hre, $"SetTokensFromCodeAsync - HttpRequestException");
            return false;
        }
        // result is non-null here because each catch above returns.
        _logger.LogDebug($"SetTokensFromCodeAsync - {result.StatusCode}");
        if (!result.IsSuccessStatusCode)
        {
            return false;
        }

        CognitoTokenResponse? resultData = await result.Content.ReadFromJsonAsync<CognitoTokenResponse>().ConfigureAwait(false);

        // expires_in is in seconds, so 3600 gives an access-token expiry one hour from now. The
        // refresh token gets a fixed lifetime of 30 days from now.
        await SetAccessTokenAsync(resultData!.AccessToken, resultData.IdToken, resultData.RefreshToken, DateTime.UtcNow.AddSeconds(resultData!.ExpiresIn), DateTime.UtcNow.AddDays(30)).ConfigureAwait(false);
        return true;
    }

    /// <summary>
    /// Each argument is stored, or its key removed when it is null, so passing all nulls clears the
    /// session. Listeners are notified afterwards.
    /// </summary>
    public async ValueTask SetAccessTokenAsync(string accessToken, string idToken, string refreshToken, DateTime? expiresIn, DateTime? refreshExpiresIn)
    {
        await AddOrRemoveAsync(ACCESS_TOKEN_KEY, accessToken);
        await AddOrRemoveAsync(ID_TOKEN_KEY, idToken);
        await AddOrRemoveAsync(REFRESH_TOKEN_KEY, refreshToken);
        await AddOrRemoveAsync(EXPIRES_IN_KEY, expiresIn);
        await AddOrRemoveAsync(REFRESH_EXPIRES_IN, refreshExpiresIn);
        // Passes the task of a new GetAuthenticationStateAsync call, which re-reads the values
        // just written.
        NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }

    private async ValueTask GetTokensFromRefreshTokenAsync(string refreshToken)
    {
        // The refresh-token constant serves both as the grant_type value and as the name of the
        // form field that carries the token.
        List<KeyValuePair<string, string>> parameters =
        [
            new("grant_type", REFRESH_TOKEN_KEY),
            new("client_id", _authenticationSettings.ClientId),
            new(REFRESH_TOKEN_KEY, refreshToken)
        ];

        HttpResponseMessage result = await _tokenHttpClient.PostAsync(_authenticationSettings.TokenEndpoint, new FormUrlEncodedContent(parameters)).ConfigureAwait(false);
        _logger.LogDebug($"GetTokensFromRefreshTokenAsync - {result.StatusCode}");
        result.EnsureSuccessStatusCode();

        CognitoTokenResponse? resultData = await result.Content.ReadFromJsonAsync<CognitoTokenResponse>().ConfigureAwait(false);

        DateTime refreshExpiresIn = Preferences.Get(REFRESH_EXPIRES_IN, DateTime.MinValue);
        // Keeps the original refresh token and its stored expiry, so a refresh never extends the
        // 30 days set at code exchange.
        await SetAccessTokenAsync(resultData!.AccessToken, resultData.IdToken, refreshToken, DateTime.UtcNow.AddSeconds(resultData!.ExpiresIn), refreshExpiresIn).ConfigureAwait(false);
    }

    private async ValueTask PromptLoginForTokenAsync()
    {
        // Prevents stacking a second login modal when one is already open.
        if (Microsoft.Maui.Controls.Application.Current!.MainPage!.Navigation.ModalStack.Any(m => m.GetType() == typeof(LoginPage)))
        {
            return;
        }
        // Handed to the LoginPage together with this provider; the wait below ends when this task
        // completes.
        TaskCompletionSource tcs = new();
        // Pushing a modal has to run on the UI thread, so the push is dispatched.
        await Microsoft.Maui.Controls.Application.Current!.Dispatcher.DispatchAsync(async () =>
        {
            await Microsoft.Maui.Controls.Application.Current.MainPage!.Navigation.PushModalAsync(new LoginPage(this, tcs), animated: true);
        });
        // WhenAny does not throw on timeout, so after 120000 ms (two minutes) the method simply
        // returns.
        await Task.WhenAny(Task.Delay(120000), tcs.Task).ConfigureAwait(false);
    }

    /// <summary>
    /// A null value removes the key, and string and DateTime values are stored; any other type
    /// throws NotImplementedException. A boxed DateTime? that has a value matches the DateTime
    /// case.
    /// </summary>
    private ValueTask AddOrRemoveAsync(string key, object? data)
    {
        if (data == null)
        {
            Preferences.Remove(key);
        }
        else if (data is string s)
        {
            Preferences.Set(key, s);
        }
        else if (data is DateTime dt)
        {
            Preferences.Set(key, dt);
        }
		else
        {
            throw new NotImplementedException($"Data type not implemented - {data.GetType()}");
        }

        return ValueTask.CompletedTask;
    }

    /// <summary>
    /// Shape of the token endpoint's JSON reply, mapped from snake_case names. ExpiresIn is a
    /// lifetime in seconds.
    /// </summary>
    private class CognitoTokenResponse
    {
	    [JsonPropertyName("access_token")]
	    public string AccessToken { get; set; }
	
	    [JsonPropertyName("id_token")]
	    public string IdToken { get; set; }
	
        [JsonPropertyName("refresh_token")]
        public string RefreshToken { get; set; }
	
	    [JsonPropertyName("expires_in")]
	    public int ExpiresIn { get; set; }
    }
}
