// Stands in for the GalroRix API's district, lookup and app-information endpoints: district information (public and
// signed-in), finding districts by keyword, joining and leaving one, map settings, API version, grades, programs,
// terms and release notes; the third party cookie check page.
using GalroRix.Models;

namespace GalroRix.Api;

/// <summary>
/// Adds district, lookup and app-information handlers to the given route group; each finds the
/// caller's user and district through context.Caller(), and the district, join and leave handlers
/// read or change the shared Store under store.Sync. A join is checked in order: the district
/// exists (404), the user is not already in it (409), it is visible in search and not internal
/// (403), the user has fewer than MaxDistricts districts; only then is its GUID added. Leaving
/// removes the membership and the user's student links in that district. The term handlers set
/// Default on the stored Term objects, true only for the one matching
/// store.DefaultTerm(Store.Today).
/// </summary>
public static class Districts
{
    const int MaxDistricts = 5;

    public static void Map(RouteGroupBuilder api)
    {
        api.MapGet("/district/find", (string? keyword, Store store) =>
        {
            var words = (keyword ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (words.Sum(w => w.Length) < 3)
            {
                return Answers.Error(ErrorCodes.NO_SEARCH_PROVIDED);
            }

            lock (store.Sync)
            {
                var found = store.Data.Districts.Where(d => d.Info.IsVisibleInSearch).Where(d =>
                {
                    var text = $"{d.Info.DistrictName} {d.Info.DistrictDescription} {d.Info.Address?.City} {d.Info.Address?.State} {d.Info.Address?.Zip}";
                    return words.All(w => text.Contains(w, StringComparison.OrdinalIgnoreCase));
                }).OrderBy(d => d.Info.DistrictName).Select(d => Store.Licensed(d.Info)).ToList();
                return Results.Json(found);
            }
        });

        api.MapGet("/district/public/{districtId?}", (string? districtId, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var district = string.IsNullOrEmpty(districtId) ? context.Caller().District : store.District(districtId);
                return district is null ? Answers.Error(ErrorCodes.TENANT_NOT_FOUND, StatusCodes.Status404NotFound) : Results.Json(Store.Licensed(district.Info));
            }
        }).AllowAnonymous();

        api.MapGet("/district/{districtId}", (string districtId, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                var district = store.District(districtId);
                if (district is null)
                {
                    return Answers.Error(ErrorCodes.TENANT_NOT_FOUND, StatusCodes.Status404NotFound);
                }

                return user.Districts.Contains(district.Guid, StringComparer.OrdinalIgnoreCase)
                    ? Results.Json(Store.Licensed(district.Info))
                    : Answers.Error(ErrorCodes.NO_ACCESS_TO_DISTRICT, StatusCodes.Status403Forbidden);
            }
        });

        // SelectDistrict shows the body of a failed join (other than 409) to the user: those answers are sentences.
        api.MapPost("/district", (DistrictInformation request, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                var district = store.District(request.DistrictGuid);
                if (district is null)
                {
                    return Answers.Error("That district could not be found.", StatusCodes.Status404NotFound);
                }

                if (user.Districts.Contains(district.Guid, StringComparer.OrdinalIgnoreCase))
                {
                    return Answers.Error(ErrorCodes.ALREADY_ACCESS_DISTRICT, StatusCodes.Status409Conflict);
                }

                if (!district.Info.IsVisibleInSearch || district.Info.IsInternal)
                {
                    return Answers.Error($"{district.Info.DistrictName} is a private district and can't be joined from the app.", StatusCodes.Status403Forbidden);
                }

                if (user.Districts.Count >= MaxDistricts)
                {
                    return Answers.Error($"You can't join more than {MaxDistricts} districts.");
                }

                user.Districts.Add(district.Guid);
                return Answers.Text(district.Guid);
            }
        });

        api.MapDelete("/district/{districtId}", (string districtId, HttpContext context, Store store) =>
        {
            lock (store.Sync)
            {
                var user = context.Caller().User!;
                var guid = user.Districts.FirstOrDefault(d => d.Equals(districtId, StringComparison.OrdinalIgnoreCase));
                if (guid is null)
                {
                    return Answers.Error(ErrorCodes.UNABLE_TO_REMOVE_USER_FROM_DISTRICT);
                }

                user.Districts.Remove(guid);
                store.Data.Links.RemoveAll(l => l.UserGuid == user.UserGuid && store.Student(l.StudentId)?.District == guid);
                return Answers.Text(guid);
            }
        });

        api.MapGet("/map", (Store store) => Results.Json(new MapSettings
        {
            ApiKey = store.Data.Map.ApiKey,
            MapBoxKey = store.Data.Map.MapBoxKey,
            Expires = DateTimeOffset.UtcNow.AddHours(1)
        })).AllowAnonymous();

        api.MapGet("/version", (Store store) => Answers.Text(store.Data.ApiVersion)).AllowAnonymous();

        // The page ThirdPartyCookieCheck opens in a hidden frame: it sets a cookie, reads it back and posts to the app whether it could.
        api.MapGet("/CookieCheck", () => Results.Content("<!DOCTYPE html><script>document.cookie = 'cookie_check=1; path=/';" +
            "parent.postMessage(document.cookie.includes('cookie_check=1'), '*');</script>", "text/html")).AllowAnonymous();

        api.MapGet("/grade", (HttpContext context, Store store) =>
            context.Caller().District is null ? Answers.NoDistrict() : Results.Json(store.Data.Grades.OrderBy(g => g.Seq))).AllowAnonymous();

        api.MapGet("/program", (HttpContext context, Store store) =>
            context.Caller().District is null ? Answers.NoDistrict() : Results.Json(store.Data.Programs)).AllowAnonymous();

        api.MapGet("/term", (HttpContext context, Store store) =>
        {
            if (context.Caller().District is null)
            {
                return Answers.NoDistrict();
            }

            var current = store.DefaultTerm(Store.Today);
            return Results.Json(store.Data.Terms.Where(t => t.Active).Select(t => WithDefault(t, current)));
        }).AllowAnonymous();

        api.MapGet("/term/default", (HttpContext context, Store store) =>
        {
            if (context.Caller().District is null)
            {
                return Answers.NoDistrict();
            }

            var current = store.DefaultTerm(Store.Today);
            return current is null ? Answers.Error(ErrorCodes.DISTRICT_DEFAULT_TERM_NOT_FOUND, StatusCodes.Status404NotFound) : Results.Json(WithDefault(current, current));
        });

        // Release notes in the browser's language (Accept-Language), else English; newest version first.
        api.MapGet("/releasenote", (HttpContext context, Store store) =>
        {
            var languages = context.Request.GetTypedHeaders().AcceptLanguage.OrderByDescending(l => l.Quality ?? 1)
                .Select(l => l.Value.ToString().Split('-')[0].ToLowerInvariant()).Append("en");
            var language = languages.First(l => store.Data.ReleaseNotes.Any(n => n.Language == l));
            return Results.Json(store.Data.ReleaseNotes.Where(n => n.Language == language)
                .OrderByDescending(n => Version.TryParse(n.Version, out var v) ? v : new Version()));
        });
    }

    static Term WithDefault(Term term, Term? current)
    {
        term.Default = term.TermId == current?.TermId;
        return term;
    }
}
