// Stands in for the GalroRix API host and its sign-in provider: one ASP.NET Core app, CORS open to the web client,
// reading the headers the client's AuthHandler sends (contract.md): bearer token, x-tenant-id, x-proxy-location, x-cache-flag.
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
            await context.Response.WriteAsync(((int)(string.IsNullOrEmpty(authorization) ? ApiError.NO_TOKEN : ApiError.INVALID_TOKEN_FOR_OPERATION)).ToString());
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

/// <summary>Who calls and for which district (contract.md: x-tenant-id when it is one of the user's districts, or any district on an anonymous call; else the user's first).</summary>
public sealed record Caller(UserRecord? User, DistrictRecord? District);

public static class Answers
{
    public static Caller Caller(this HttpContext context) => (Caller)context.Items[nameof(Api.Caller)]!;

    /// <summary>An error the way the client reads it (ApiResponseExtensions.GetErrorCode): the ErrorCodes number as the body.</summary>
    public static IResult Error(ApiError code, int status = StatusCodes.Status400BadRequest) =>
        Results.Text(((int)code).ToString(), "text/plain", statusCode: status);

    /// <summary>An error whose body the client reads as text (names or messages it compares or shows).</summary>
    public static IResult Error(string text, int status = StatusCodes.Status400BadRequest) =>
        Results.Text(text, "text/plain", statusCode: status);

    /// <summary>A string answer: Refit hands a string return type the body as it is, so it goes out as plain text.</summary>
    public static IResult Text(object value) => Results.Text(value.ToString(), "text/plain");

    public static IResult NoDistrict() => Error(ApiError.NO_DISTRICT_PROVIDED);
}

/// <summary>
/// The error numbers the API answers: the values of GalroRix.ErrorCodes (003), named as first committed. The client
/// reads the number (ApiResponseExtensions) whatever its members are called now, so the stand-in keeps its own names.
/// </summary>
public enum ApiError
{
    NONE = 0,
    NO_ACCESS_TO_DISTRICT = 100,
    ALREADY_ACCESS_DISTRICT = 104,
    UNABLE_TO_REMOVE_USER_FROM_DISTRICT = 109,
    TENANT_NOT_FOUND = 110,
    UNABLE_TO_GET_DISTRICT_CONFIGURATION = 111,
    NO_DISTRICT_PROVIDED = 112,
    SCHOOL_SEARCH_DISABLED = 113,
    NO_USER_EMAIL_PROVIDED = 114,
    UNABLE_TO_UPDATE_USER = 117,
    TOO_MANY_REQUESTS = 123,
    INVALID_MFA_TYPE = 126,
    UNABLE_TO_GENERATE_TOTP_SECRET = 127,
    TOTP_NOT_ENABLED = 128,
    NO_RULES_SETUP = 300,
    NO_RULES_PROVIDED = 301,
    RULE_HAS_NO_ANSWER = 302,
    STUDENT_DOES_NOT_EXIST = 304,
    MORE_THAN_ONE_STUDENT_FOUND = 306,
    INVALID_ANSWER_FOR_RULE = 308,
    STUDENT_MAX_ASSOCIATION = 310,
    NO_EMAILS_PROVIDED = 313,
    STUDENT_SESSION_NOT_VERIFIED = 314,
    STUDENT_NOT_ASSOCIATED_TO_USER = 315,
    STUDENT_ALREADY_ASSOCIATED_TO_USER = 316,
    NO_STUDENTS_OPT_OUTS_PROVIDED = 319,
    INVALID_OPT_OUT_DATES = 320,
    INVALID_OPT_OUT_PERIOD = 321,
    FAILED_RULE_LIMIT_REACHED = 322,
    STUDENT_ALREADY_SHARED_TO_USER = 323,
    STUDENT_INACTIVE = 324,
    NO_STUDENT_PROVIDED = 326,
    INVALID_EMAIL_PROVIDED = 328,
    SHARING_DISABLED = 329,
    NO_MESSAGE_BODY = 502,
    MESSAGE_CATEGORY_NOT_FOUND = 503,
    NO_HANDLE = 601,
    NO_DEVICE_REGISTRATION = 602,
    INVALID_DEVICE_PLATFORM = 603,
    FORM_RESPONSE_IS_NULL = 802,
    DISTRICT_FORM_NOT_FOUND = 803,
    FORM_ALREADY_SUBMITTED = 804,
    FORM_INACTIVE = 806,
    FORM_EXPIRED = 807,
    FORM_NOT_YET_AVAILABLE = 808,
    FORM_RESPONSE_NOT_FOUND = 809,
    DISTRICT_DEFAULT_TERM_NOT_FOUND = 901,
    NO_TOKEN = 1101,
    NO_PREVIOUS_PASSWORD = 1102,
    NO_NEW_PASSWORD = 1103,
    UNABLE_TO_CHANGE_PASSWORD = 1104,
    INVALID_PASSWORD = 1105,
    USER_NOT_FOUND = 1108,
    INVALID_TOKEN_FOR_OPERATION = 1111,
    NO_INFO_TO_UPDATE = 1112,
    UNABLE_TO_RESEND_CONFIRMATION_EMAIL = 1113,
    CONFIRMATION_EMAIL_LIMIT_EXCEEDED = 1114,
    NO_ADDRESS_PROVIDED = 1201,
    NO_SEARCH_PROVIDED = 1202,
    NO_GRADE_PROVIDED = 1203,
    NO_PROGRAM_PROVIDED = 1204
}
