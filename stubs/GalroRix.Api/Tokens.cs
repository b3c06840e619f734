// Stands in for the sign-in provider's token service: an RSA key made at start, RS256 access and id tokens
// with the claims the client reads (the user's districts in groups), authorization codes with PKCE, refresh tokens and browser sessions.
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace GalroRix.Api;

public sealed record AuthCode(Guid UserGuid, string ClientId, string RedirectUri, string CodeChallenge, string Scope, string? Nonce, long AuthTime, string SessionId, DateTime Expires);

public sealed record RefreshGrant(Guid UserGuid, string ClientId, string Scope, long AuthTime, string SessionId, DateTime Expires);

public sealed record BrowserSession(Guid UserGuid, long AuthTime);

public sealed class Tokens
{
    public const string SessionCookie = "galrorix_session";
    public static readonly TimeSpan AccessTokenLifetime = TimeSpan.FromHours(1);

    readonly RSA _rsa = RSA.Create(2048);
    readonly JsonWebTokenHandler _handler = new();
    public RsaSecurityKey Key { get; }
    public Dictionary<string, AuthCode> Codes { get; } = [];
    public Dictionary<string, RefreshGrant> Refreshes { get; } = [];
    public Dictionary<string, BrowserSession> Sessions { get; } = [];

    public Tokens()
    {
        Key = new RsaSecurityKey(_rsa) { KeyId = Store.NewKey() };
    }

    /// <summary>The issuer: the address the stand-in is reached at (http://127.0.0.1:5100 when started as the README says).</summary>
    public static string Issuer(HttpRequest request) => $"{request.Scheme}://{request.Host}{request.PathBase}";

    public object Jwks()
    {
        var p = _rsa.ExportParameters(false);
        return new
        {
            keys = new[]
            {
                new { kty = "RSA", use = "sig", alg = "RS256", kid = Key.KeyId, n = Base64UrlEncoder.Encode(p.Modulus), e = Base64UrlEncoder.Encode(p.Exponent) }
            }
        };
    }

    public static Dictionary<string, object> IdentityClaims(UserRecord user) => new()
    {
        ["sub"] = user.UserGuid.ToString(),
        ["email"] = user.Email,
        ["email_verified"] = user.Confirmed,
        ["name"] = user.Name,
        ["given_name"] = user.FirstName,
        ["family_name"] = user.LastName,
        ["preferred_username"] = user.Email,
        ["groups"] = user.Districts.ToArray()
    };

    string Sign(string issuer, string audience, Dictionary<string, object> claims, DateTime now, TimeSpan lifetime) =>
        _handler.CreateToken(new SecurityTokenDescriptor
        {
            Issuer = issuer,
            Audience = audience,
            IssuedAt = now,
            NotBefore = now,
            Expires = now.Add(lifetime),
            Claims = claims,
            SigningCredentials = new SigningCredentials(Key, SecurityAlgorithms.RsaSha256)
        });

    /// <summary>The token endpoint's answer for a user: claims from the store as they are now (districts joined or left included).</summary>
    public Dictionary<string, object> Issue(string issuer, string clientId, UserRecord user, string scope, long authTime, string? nonce, string sessionId)
    {
        var now = DateTime.UtcNow;
        var access = IdentityClaims(user);
        access["scope"] = scope;
        access["client_id"] = clientId;
        access["auth_time"] = authTime;
        access["jti"] = Store.NewKey();
        var accessToken = Sign(issuer, clientId, access, now, AccessTokenLifetime);

        var id = IdentityClaims(user);
        id["auth_time"] = authTime;
        id["at_hash"] = AtHash(accessToken);
        if (!string.IsNullOrEmpty(nonce))
        {
            id["nonce"] = nonce;
        }

        var answer = new Dictionary<string, object>
        {
            ["access_token"] = accessToken,
            ["id_token"] = Sign(issuer, clientId, id, now, AccessTokenLifetime),
            ["token_type"] = "Bearer",
            ["expires_in"] = (int)AccessTokenLifetime.TotalSeconds,
            ["scope"] = scope
        };

        if (scope.Split(' ').Contains("offline_access"))
        {
            var refresh = Store.NewKey() + Store.NewKey();
            Refreshes[refresh] = new RefreshGrant(user.UserGuid, clientId, scope, authTime, sessionId, now.AddDays(30));
            answer["refresh_token"] = refresh;
        }

        return answer;
    }

    static string AtHash(string accessToken)
    {
        var hash = SHA256.HashData(Encoding.ASCII.GetBytes(accessToken));
        return Base64UrlEncoder.Encode(hash[..(hash.Length / 2)]);
    }

    public static bool PkceMatches(string verifier, string challenge) =>
        !string.IsNullOrEmpty(verifier) && Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))) == challenge;

    /// <summary>Checks a bearer token's signature, issuer, audience and expiry; answers its subject.</summary>
    public async Task<Guid?> ValidateAsync(string token, string issuer, string clientId)
    {
        var result = await _handler.ValidateTokenAsync(token, new TokenValidationParameters
        {
            ValidIssuer = issuer,
            ValidAudience = clientId,
            IssuerSigningKey = Key,
            ValidateLifetime = true,
            ClockSkew = TimeSpan.FromMinutes(1)
        });
        return result.IsValid && Guid.TryParse(result.ClaimsIdentity.FindFirst("sub")?.Value, out var sub) ? sub : null;
    }

    public void EndSessions(Guid userGuid)
    {
        foreach (var key in Sessions.Where(s => s.Value.UserGuid == userGuid).Select(s => s.Key).ToList())
        {
            EndSession(key);
        }
    }

    public void EndSession(string sessionId)
    {
        Sessions.Remove(sessionId);
        foreach (var key in Refreshes.Where(r => r.Value.SessionId == sessionId).Select(r => r.Key).ToList())
        {
            Refreshes.Remove(key);
        }
    }
}
