// Stands in for the sign-in provider (an OAuth/OIDC provider for the client's AddOidcAuthentication): discovery,
// JWKS, authorize with a plain sign-in form for the store's users, register, token (authorization code with PKCE S256,
// refresh token), userinfo, end session; and the provider's mail: e-mail confirmation and an outbox page.
using System.Net;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using OtpNet;

namespace GalroRix.Api;

public static class Oidc
{
    static readonly string[] AuthorizeParameters =
        ["client_id", "redirect_uri", "response_type", "scope", "state", "code_challenge", "code_challenge_method", "nonce", "response_mode", "prompt", "login_hint"];

    public static void Map(WebApplication app)
    {
        // Only the code flow with S256 PKCE and public clients (auth method none) is advertised;
        // RFC 7636 also defines the plain challenge method, and OAuth defines other grant types
        // and client authentication methods, none of which this stub handles.
        app.MapGet("/.well-known/openid-configuration", (HttpRequest request) =>
        {
            var issuer = Tokens.Issuer(request);
            return Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = issuer,
                ["authorization_endpoint"] = $"{issuer}/connect/authorize",
                ["token_endpoint"] = $"{issuer}/connect/token",
                ["userinfo_endpoint"] = $"{issuer}/connect/userinfo",
                ["end_session_endpoint"] = $"{issuer}/connect/endsession",
                ["jwks_uri"] = $"{issuer}/.well-known/jwks",
                ["scopes_supported"] = new[] { "openid", "profile", "email", "offline_access", "galrorix-api" },
                ["response_types_supported"] = new[] { "code" },
                ["response_modes_supported"] = new[] { "query", "fragment" },
                ["grant_types_supported"] = new[] { "authorization_code", "refresh_token" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
                ["code_challenge_methods_supported"] = new[] { "S256" },
                ["token_endpoint_auth_methods_supported"] = new[] { "none" },
                ["claims_supported"] = new[] { "sub", "email", "email_verified", "name", "given_name", "family_name", "preferred_username", "groups" }
            });
        });

        app.MapGet("/.well-known/jwks", (Tokens tokens) => Results.Json(tokens.Jwks()));
        app.MapGet("/connect/authorize", Authorize);
        app.MapPost("/connect/authorize", Authorize).DisableAntiforgery();
        app.MapGet("/connect/register", Register);
        app.MapPost("/connect/register", Register).DisableAntiforgery();
        app.MapGet("/register", Register);
        app.MapPost("/connect/token", Token).DisableAntiforgery();
        app.MapGet("/connect/userinfo", UserInfo);
        app.MapPost("/connect/userinfo", UserInfo);
        app.MapGet("/connect/endsession", EndSession);
        app.MapPost("/connect/endsession", EndSession).DisableAntiforgery();
        app.MapGet("/connect/confirm", Confirm);
        app.MapGet("/connect/outbox", Outbox);
    }

    static async Task<Dictionary<string, string>> Parameters(HttpRequest request)
    {
        var values = request.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
        if (request.HasFormContentType)
        {
            foreach (var field in await request.ReadFormAsync())
            {
                values[field.Key] = field.Value.ToString();
            }
        }

        return values;
    }

    static string Get(this Dictionary<string, string> values, string key) => values.TryGetValue(key, out var value) ? value : "";

    static bool AllowedRedirect(Store store, string uri, IEnumerable<string> exact) =>
        !string.IsNullOrEmpty(uri) && (exact.Contains(uri, StringComparer.OrdinalIgnoreCase)
            || store.Data.Client.Origins.Any(o => uri.StartsWith(o.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase)));

    static IResult RedirectBack(Dictionary<string, string> p, Dictionary<string, string?> values)
    {
        if (!string.IsNullOrEmpty(p.Get("state")))
        {
            values["state"] = p.Get("state");
        }

        var uri = p.Get("redirect_uri");
        // Only fragment is handled separately: any other response_mode, form_post among them, gets
        // its answer in the query string, whereas a provider supporting form_post would return an
        // HTML form that posts the values to the redirect URI.
        if (p.Get("response_mode") == "fragment")
        {
            return Results.Redirect(uri + "#" + QueryString.Create(values).ToString().TrimStart('?'));
        }

        return Results.Redirect(QueryHelpers.AddQueryString(uri, values));
    }

    static async Task<IResult> Authorize(HttpContext context, Store store, Tokens tokens)
    {
        var p = await Parameters(context.Request);
        lock (store.Sync)
        {
            if (p.Get("client_id") != store.Data.Client.ClientId || !AllowedRedirect(store, p.Get("redirect_uri"), store.Data.Client.RedirectUris))
            {
                return Page("Sign-in error", "<p>Unknown client_id or redirect_uri.</p>", StatusCodes.Status400BadRequest);
            }

            if (p.Get("response_type") != "code")
            {
                return RedirectBack(p, new() { ["error"] = "unsupported_response_type" });
            }

            // A request with no code challenge, or with RFC 7636's plain method, is turned away
            // here, although plain OAuth lets a server accept a code request without PKCE.
            if (string.IsNullOrEmpty(p.Get("code_challenge")) || p.Get("code_challenge_method") != "S256")
            {
                return RedirectBack(p, new() { ["error"] = "invalid_request", ["error_description"] = "PKCE with S256 is required." });
            }

            string? error = null;
            if (HttpMethods.IsPost(context.Request.Method))
            {
                var user = store.FindUser(string.IsNullOrWhiteSpace(p.Get("username")) ? p.Get("email") : p.Get("username"));
                error = user is null || user.Password != p.Get("password") ? "Incorrect e-mail or password."
                    : !user.Confirmed ? "Your e-mail address is not confirmed yet. Use the confirmation e-mail, or resend it from the app's login page."
                    : user.SelectedMfa == "SOFTWARE_TOKEN_MFA" && !ValidTotp(user.TotpSecret, p.Get("otp")) ? "Enter the current code from your authenticator app (two-step sign-in)."
                    : null;
                if (error is null)
                {
                    var sessionId = Store.NewKey();
                    tokens.Sessions[sessionId] = new BrowserSession(user!.UserGuid, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                    context.Response.Cookies.Append(Tokens.SessionCookie, sessionId, new CookieOptions { HttpOnly = true, SameSite = SameSiteMode.Lax, Path = "/" });
                    return IssueCode(p, store, tokens, sessionId);
                }
            }
            else if (p.Get("prompt") != "login" && context.Request.Cookies.TryGetValue(Tokens.SessionCookie, out var existing)
                && tokens.Sessions.TryGetValue(existing, out var session) && store.User(session.UserGuid) is not null)
            {
                return IssueCode(p, store, tokens, existing);
            }

            // Of the OpenID prompt values, only login and none change anything here; consent and
            // select_account are treated as if no prompt were given, and max_age is never read, so
            // an existing browser session is reused regardless of that parameter.
            if (p.Get("prompt") == "none")
            {
                return RedirectBack(p, new() { ["error"] = "login_required" });
            }

            return SignInForm(store, p, error);
        }
    }

    static bool ValidTotp(string? secret, string code) =>
        !string.IsNullOrEmpty(secret) && !string.IsNullOrWhiteSpace(code)
        && new Totp(Base32Encoding.ToBytes(secret)).VerifyTotp(code.Trim(), out _, new VerificationWindow(1, 1));

    static IResult IssueCode(Dictionary<string, string> p, Store store, Tokens tokens, string sessionId)
    {
        var session = tokens.Sessions[sessionId];
        var code = Store.NewKey() + Store.NewKey();
        tokens.Codes[code] = new AuthCode(session.UserGuid, p.Get("client_id"), p.Get("redirect_uri"), p.Get("code_challenge"),
            string.IsNullOrEmpty(p.Get("scope")) ? "openid" : p.Get("scope"), p.Get("nonce"), session.AuthTime, sessionId, DateTime.UtcNow.AddMinutes(2));
        return RedirectBack(p, new() { ["code"] = code });
    }

    static string Hidden(Dictionary<string, string> p, IEnumerable<string> keys) =>
        string.Concat(keys.Where(k => !string.IsNullOrEmpty(p.Get(k)))
            .Select(k => $"<input type=\"hidden\" name=\"{k}\" value=\"{WebUtility.HtmlEncode(p.Get(k))}\">"));

    static IResult SignInForm(Store store, Dictionary<string, string> p, string? error)
    {
        var chosen = string.IsNullOrEmpty(p.Get("email")) ? p.Get("login_hint") : p.Get("email");
        var users = new StringBuilder();
        foreach (var user in store.Data.Users)
        {
            var check = user.Email.Equals(chosen, StringComparison.OrdinalIgnoreCase) ? " checked" : "";
            var note = !user.Confirmed ? " (e-mail not confirmed)" : user.Districts.Count == 0 ? " (no district)" : $" ({user.Districts.Count} district(s))";
            note += user.SelectedMfa == "SOFTWARE_TOKEN_MFA" ? ", two-step sign-in" : "";
            users.Append($"<li><label><input type=\"radio\" name=\"email\" value=\"{WebUtility.HtmlEncode(user.Email)}\"{check}> {WebUtility.HtmlEncode(user.Name)} &lt;{WebUtility.HtmlEncode(user.Email)}&gt;{WebUtility.HtmlEncode(note)}</label></li>");
        }

        var register = "/connect/register" + QueryString.Create(AuthorizeParameters.Where(k => !string.IsNullOrEmpty(p.Get(k))).Select(k => KeyValuePair.Create(k, (string?)p.Get(k))));
        var body = $"""
            {(error is null ? "" : $"<p id=\"error\" role=\"alert\">{WebUtility.HtmlEncode(error)}</p>")}
            <form method="post" action="/connect/authorize">
              {Hidden(p, AuthorizeParameters)}
              <fieldset><legend>Account</legend><ul id="users">{users}</ul>
                <label>or e-mail <input type="email" id="username" name="username" autocomplete="username"></label></fieldset>
              <p><label>Password <input type="password" id="password" name="password" autocomplete="current-password"></label></p>
              <p><label>Two-step code (only when two-step sign-in is on) <input id="otp" name="otp" inputmode="numeric" autocomplete="one-time-code"></label></p>
              <p><button type="submit" id="sign-in">Sign in</button></p>
            </form>
            <p><a id="register" href="{WebUtility.HtmlEncode(register)}">Create an account</a></p>
            """;
        return Page("Sign in to GalroRix", body);
    }

    static async Task<IResult> Register(HttpContext context, Store store, Tokens tokens)
    {
        var p = await Parameters(context.Request);
        lock (store.Sync)
        {
            if (string.IsNullOrEmpty(p.Get("origin")))
            {
                var referrer = context.Request.Headers.Referer.ToString();
                p["origin"] = Uri.TryCreate(referrer, UriKind.Absolute, out var r) && store.Data.Client.Origins.Contains(r.GetLeftPart(UriPartial.Authority), StringComparer.OrdinalIgnoreCase)
                    ? r.GetLeftPart(UriPartial.Authority) : store.Data.Client.Origins.First();
            }

            string? error = null;
            if (HttpMethods.IsPost(context.Request.Method))
            {
                var email = p.Get("email").Trim();
                error = string.IsNullOrWhiteSpace(p.Get("given_name")) || string.IsNullOrWhiteSpace(p.Get("family_name")) ? "Enter your first and last name."
                    : !email.Contains('@') || email.StartsWith('@') || email.EndsWith('@') ? "Enter a valid e-mail address."
                    : store.FindUser(email) is not null ? "An account with this e-mail address already exists."
                    : p.Get("password").Length < 8 ? "The password needs at least 8 characters."
                    : p.Get("password") != p.Get("password2") ? "The passwords don't match."
                    : null;
                if (error is null)
                {
                    var user = new UserRecord
                    {
                        UserGuid = Guid.NewGuid(),
                        Email = email,
                        Password = p.Get("password"),
                        FirstName = p.Get("given_name").Trim(),
                        LastName = p.Get("family_name").Trim(),
                        MfaOptions = ["SOFTWARE_TOKEN_MFA"]
                    };
                    store.Data.Users.Add(user);
                    store.Send(email, "Welcome to GalroRix", $"Your account {email} was created.");
                    var sessionId = Store.NewKey();
                    tokens.Sessions[sessionId] = new BrowserSession(user.UserGuid, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                    context.Response.Cookies.Append(Tokens.SessionCookie, sessionId, new CookieOptions { HttpOnly = true, SameSite = SameSiteMode.Lax, Path = "/" });

                    if (!string.IsNullOrEmpty(p.Get("client_id")) && !string.IsNullOrEmpty(p.Get("redirect_uri")))
                    {
                        return Results.Redirect("/connect/authorize" + QueryString.Create(AuthorizeParameters.Where(k => !string.IsNullOrEmpty(p.Get(k)) && k != "prompt").Select(k => KeyValuePair.Create(k, (string?)p.Get(k)))));
                    }

                    var returnUrl = p.Get("returnUrl");
                    return Results.Redirect(AllowedRedirect(store, returnUrl, []) ? returnUrl
                        : p.Get("origin").TrimEnd('/') + (returnUrl.StartsWith('/') ? returnUrl : "/authentication/login"));
                }
            }

            var body = $"""
                {(error is null ? "" : $"<p id=\"error\" role=\"alert\">{WebUtility.HtmlEncode(error)}</p>")}
                <form method="post" action="/connect/register">
                  {Hidden(p, AuthorizeParameters.Append("returnUrl").Append("origin"))}
                  <p><label>First name <input id="given_name" name="given_name" value="{WebUtility.HtmlEncode(p.Get("given_name"))}"></label></p>
                  <p><label>Last name <input id="family_name" name="family_name" value="{WebUtility.HtmlEncode(p.Get("family_name"))}"></label></p>
                  <p><label>E-mail <input type="email" id="email" name="email" value="{WebUtility.HtmlEncode(p.Get("email"))}"></label></p>
                  <p><label>Password <input type="password" id="password" name="password" autocomplete="new-password"></label></p>
                  <p><label>Repeat password <input type="password" id="password2" name="password2" autocomplete="new-password"></label></p>
                  <p><button type="submit" id="register">Create account</button></p>
                </form>
                """;
            return Page("Create a GalroRix account", body);
        }
    }

    static IResult TokenError(string error, string description) =>
        Results.Json(new { error, error_description = description }, statusCode: StatusCodes.Status400BadRequest);

    static async Task<IResult> Token(HttpContext context, Store store, Tokens tokens)
    {
        context.Response.Headers.CacheControl = "no-store";
        if (!context.Request.HasFormContentType)
        {
            return TokenError("invalid_request", "Send the parameters as a form.");
        }

        var p = await Parameters(context.Request);
        var issuer = Tokens.Issuer(context.Request);
        lock (store.Sync)
        {
            switch (p.Get("grant_type"))
            {
                case "authorization_code":
                {
                    // The code is removed before the remaining checks, so a failed exchange still
                    // uses it up. RFC 6749 also asks a server to revoke tokens already issued from
                    // a code that is presented twice, and this stub keeps no record for doing
                    // that.
                    if (!tokens.Codes.Remove(p.Get("code"), out var code) || code.Expires < DateTime.UtcNow)
                    {
                        return TokenError("invalid_grant", "The code is unknown, used or expired.");
                    }

                    if (code.ClientId != p.Get("client_id") || code.RedirectUri != p.Get("redirect_uri"))
                    {
                        return TokenError("invalid_grant", "client_id or redirect_uri differ from the authorization request.");
                    }

                    if (!Tokens.PkceMatches(p.Get("code_verifier"), code.CodeChallenge))
                    {
                        return TokenError("invalid_grant", "The code_verifier does not match the code_challenge.");
                    }

                    var user = store.User(code.UserGuid);
                    return user is null ? TokenError("invalid_grant", "The user no longer exists.")
                        : Results.Json(tokens.Issue(issuer, code.ClientId, user, code.Scope, code.AuthTime, code.Nonce, code.SessionId));
                }
                case "refresh_token":
                {
                    if (!tokens.Refreshes.Remove(p.Get("refresh_token"), out var grant) || grant.Expires < DateTime.UtcNow)
                    {
                        return TokenError("invalid_grant", "The refresh token is unknown, used or expired.");
                    }

                    if (!string.IsNullOrEmpty(p.Get("client_id")) && p.Get("client_id") != grant.ClientId)
                    {
                        return TokenError("invalid_client", "The refresh token belongs to another client.");
                    }

                    var user = store.User(grant.UserGuid);
                    return user is null ? TokenError("invalid_grant", "The user no longer exists.")
                        : Results.Json(tokens.Issue(issuer, grant.ClientId, user, grant.Scope, grant.AuthTime, null, grant.SessionId));
                }
                default:
                    return TokenError("unsupported_grant_type", "Use authorization_code or refresh_token.");
            }
        }
    }

    static async Task<IResult> UserInfo(HttpContext context, Store store, Tokens tokens)
    {
        var authorization = context.Request.Headers.Authorization.ToString();
        var sub = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
            ? await tokens.ValidateAsync(authorization[7..].Trim(), Tokens.Issuer(context.Request), store.Data.Client.ClientId)
            : null;
        lock (store.Sync)
        {
            if (sub is Guid id && store.User(id) is { } user)
            {
                return Results.Json(Tokens.IdentityClaims(user));
            }
        }

        // This header carries invalid_token even when no token was sent at all, whereas RFC 6750
        // leaves the error code out of the challenge for a request with no credentials.
        context.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
        return Results.Unauthorized();
    }

    static async Task<IResult> EndSession(HttpContext context, Store store, Tokens tokens)
    {
        var p = await Parameters(context.Request);
        lock (store.Sync)
        {
            if (context.Request.Cookies.TryGetValue(Tokens.SessionCookie, out var sessionId))
            {
                tokens.EndSession(sessionId);
            }

            context.Response.Cookies.Delete(Tokens.SessionCookie, new CookieOptions { Path = "/" });
            var client = store.Data.Client;
            // Besides OpenID's post_logout_redirect_uri, logout_uri and redirect_uri are also
            // accepted, and the first allowed one wins. id_token_hint and client_id, which
            // RP-Initiated Logout uses to tie the request to a client, are not read, so any listed
            // URI, or one under a client origin, is followed.
            foreach (var (key, exact) in new[] { ("post_logout_redirect_uri", client.PostLogoutRedirectUris), ("logout_uri", client.PostLogoutRedirectUris), ("redirect_uri", client.PostLogoutRedirectUris) })
            {
                if (AllowedRedirect(store, p.Get(key), exact))
                {
                    return Results.Redirect(string.IsNullOrEmpty(p.Get("state")) ? p.Get(key) : QueryHelpers.AddQueryString(p.Get(key), "state", p.Get("state")));
                }
            }

            return Page("Signed out", "<p>You are signed out of GalroRix.</p>");
        }
    }

    static IResult Confirm(string email, string code, Store store)
    {
        lock (store.Sync)
        {
            var user = store.FindUser(email);
            if (user is null || user.ConfirmationCode is null || user.ConfirmationCode != code)
            {
                return Page("E-mail confirmation", "<p id=\"error\">This confirmation link is not valid.</p>", StatusCodes.Status400BadRequest);
            }

            user.Confirmed = true;
            user.ConfirmationCode = null;
            return Page("E-mail confirmation", $"<p id=\"confirmed\">{WebUtility.HtmlEncode(user.Email)} is confirmed. You can sign in now.</p>");
        }
    }

    static IResult Outbox(string? to, Store store)
    {
        lock (store.Sync)
        {
            var mails = store.Outbox.Where(m => string.IsNullOrEmpty(to) || m.To.Equals(to, StringComparison.OrdinalIgnoreCase)).Reverse()
                .Select(m => $"<li><b>{WebUtility.HtmlEncode(m.Subject)}</b> to {WebUtility.HtmlEncode(m.To)} at {m.Sent:u}<br>{LinkOrText(m.Body)}</li>");
            return Page("Outbox (e-mails the stand-in sent)", $"<ul id=\"mails\">{string.Concat(mails)}</ul>");
        }
    }

    static string LinkOrText(string body) =>
        body.StartsWith("/connect/", StringComparison.Ordinal) ? $"<a href=\"{WebUtility.HtmlEncode(body)}\">{WebUtility.HtmlEncode(body)}</a>" : WebUtility.HtmlEncode(body);

    static IResult Page(string title, string body, int status = StatusCodes.Status200OK) =>
        Results.Content($"<!DOCTYPE html><html lang=\"en\"><head><meta charset=\"utf-8\"><title>{title}</title></head><body><h1>{title}</h1>{body}</body></html>",
            "text/html; charset=utf-8", Encoding.UTF8, status);
}
