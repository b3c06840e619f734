// Stands in for the GalroRix API host and its sign-in provider: one ASP.NET Core app, CORS open to the web client,
// reading the headers the client's AuthHandler sends: bearer token, x-tenant-id, x-proxy-location, x-cache-flag.
using GalroRix.Models;
using Microsoft.AspNetCore.Authorization;

namespace GalroRix.Api;

public partial class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
        {
            builder.WebHost.UseUrls("http://127.0.0.1:5100");
        }

        builder.Services.ConfigureHttpJsonOptions(o => Json.Configure(o.SerializerOptions));
        builder.Services.AddSingleton<Store>();
        builder.Services.AddSingleton<Tokens>();
        builder.Services.AddCors();

        var app = builder.Build();
        Build(app);
        app.Run();
    }

    public static void Build(WebApplication app)
    {
        var store = app.Services.GetRequiredService<Store>();
        app.UseCors(p => p
            .SetIsOriginAllowed(origin => store.Data.Client.Origins.Contains(origin.TrimEnd('/'), StringComparer.OrdinalIgnoreCase))
            .AllowAnyHeader()
            .AllowAnyMethod());
        app.UseRouting();
        app.Use(ReadCallerAsync);
        Oidc.Map(app);
        var api = app.MapGroup("/api");
        Districts.Map(api);
        Students.Map(api);
        Messages.Map(api);
        Forms.Map(api);
        Searches.Map(api);
        Users.Map(api);
    }

    static readonly string[] SkipCacheFlags = ["SkipCache", "NoCache", "NoStore", "BypassCache", "ForceRefresh", "Refresh", "DontUseCache", "skipAllCache"];

    /// <summary>
    /// Reads the bearer token (signature, issuer, expiry) and the tenant header into a Caller; answers 401 to a call
    /// without a valid token unless its endpoint allows anonymous calls; sets Cache-Control from x-cache-flag.
    /// </summary>
    static async Task ReadCallerAsync(HttpContext context, RequestDelegate next)
    {
        if (!context.Request.Path.StartsWithSegments("/api"))
        {
            await next(context);
            return;
        }

        var store = context.RequestServices.GetRequiredService<Store>();
        var tokens = context.RequestServices.GetRequiredService<Tokens>();
        var anonymous = context.GetEndpoint()?.Metadata.GetMetadata<IAllowAnonymous>() is not null;
        UserRecord? user = null;
        var authorization = context.Request.Headers.Authorization.ToString();
        if (authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
        {
            var sub = await tokens.ValidateAsync(authorization[7..].Trim(), Tokens.Issuer(context.Request), store.Data.Client.ClientId);
            lock (store.Sync)
            {
                user = sub is Guid id ? store.User(id) : null;
            }
        }

        var flag = context.Request.Headers["x-cache-flag"].ToString();
        var skip = flag.Split(',', StringSplitOptions.TrimEntries).Any(f => SkipCacheFlags.Contains(f, StringComparer.OrdinalIgnoreCase));
        context.Response.Headers.CacheControl = skip ? "no-store" : "private, max-age=60";
        // The answer depends on who calls, for which district and with which flag: a cached one is reused only for the same.
        context.Response.Headers.Append("Vary", "Authorization, x-tenant-id, x-cache-flag");

        if (user is null && !anonymous && context.GetEndpoint() is not null)
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            context.Response.Headers.WWWAuthenticate = "Bearer";
            await context.Response.WriteAsync(((int)(string.IsNullOrEmpty(authorization) ? ErrorCodes.NO_TOKEN : ErrorCodes.INVALID_TOKEN_FOR_OPERATION)).ToString());
            return;
        }

        var tenant = context.Request.Headers["x-tenant-id"].ToString();
        DistrictRecord? district;
        lock (store.Sync)
        {
            district = user is not null && user.Districts.Contains(tenant, StringComparer.OrdinalIgnoreCase) ? store.District(tenant)
                : anonymous && store.District(tenant) is { } any ? any
                : store.District(user?.Districts.FirstOrDefault());
        }

        context.Items[nameof(Caller)] = new Caller(user, district);
        Log(context).LogInformation("{Method} {Path} user={User} district={District} proxy={Proxy} cache={Flag}",
            context.Request.Method, context.Request.Path, user?.Email, district?.Info.DistrictName, context.Request.Headers["x-proxy-location"].ToString(), flag);
        await next(context);
    }

    static ILogger Log(HttpContext context) => context.RequestServices.GetRequiredService<ILoggerFactory>().CreateLogger("GalroRix.Api");
}

/// <summary>Who calls and for which district: x-tenant-id when it is one of the user's districts, or any district on an anonymous call; else the user's first.</summary>
public sealed record Caller(UserRecord? User, DistrictRecord? District);

public static class Answers
{
    public static Caller Caller(this HttpContext context) => (Caller)context.Items[nameof(Api.Caller)]!;

    /// <summary>An error the way the client reads it (ApiResponseExtensions.GetErrorCode): the ErrorCodes number as the body.</summary>
    public static IResult Error(ErrorCodes code, int status = StatusCodes.Status400BadRequest) =>
        Results.Text(((int)code).ToString(), "text/plain", statusCode: status);

    /// <summary>An error whose body the client reads as text (names or messages it compares or shows).</summary>
    public static IResult Error(string text, int status = StatusCodes.Status400BadRequest) =>
        Results.Text(text, "text/plain", statusCode: status);

    /// <summary>A string answer: Refit hands a string return type the body as it is, so it goes out as plain text.</summary>
    public static IResult Text(object value) => Results.Text(value.ToString(), "text/plain");

    public static IResult NoDistrict() => Error(ErrorCodes.NO_DISTRICT_PROVIDED);
}

