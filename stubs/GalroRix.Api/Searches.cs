// Stands in for the GalroRix API's geocoder and searches: address candidates for a typed address, the schools whose
// attendance boundary holds a point, and the runs with a stop near a point (distances in miles, great-circle).
using GalroRix.Models;

namespace GalroRix.Api;

public static class Searches
{
    const double DefaultStopRadiusMiles = 0.5;

    public static void Map(RouteGroupBuilder api)
    {
        // Every word of the query must start a word of the address; the score is the share of the address's words matched.
        api.MapPost("/addresssearch", (FindAddressCandidateRequest request, HttpContext context, Store store) =>
        {
            var words = Words(request.Query);
            if (words.Length == 0)
            {
                return Answers.Error(ErrorCodes.NO_ADDRESS_PROVIDED);
            }

            if (context.Caller().District is null)
            {
                return Answers.NoDistrict();
            }

            var found = store.Data.Addresses.Select(a => (Address: a, Words: Words(a.Address)))
                .Where(a => words.All(w => a.Words.Any(x => x.StartsWith(w, StringComparison.OrdinalIgnoreCase))))
                .Select(a => new LocatedAddress
                {
                    Address = a.Address.Address,
                    StreetName = a.Address.StreetName,
                    SuffixType = a.Address.SuffixType,
                    Score = Math.Round(100.0 * words.Length / Math.Max(words.Length, a.Words.Length), 1),
                    X = a.Address.Longitude,
                    Y = a.Address.Latitude,
                    Latitude = a.Address.Latitude,
                    Longitude = a.Address.Longitude
                })
                .OrderByDescending(a => a.Score).ThenBy(a => a.Address).Take(10).ToList();
            return Results.Json(found);
        }).AllowAnonymous();

        api.MapPost("/schoolsearch", (SchoolSearchRequest request, HttpContext context, Store store) =>
        {
            var district = context.Caller().District;
            if (district is null)
            {
                return Answers.NoDistrict();
            }

            if (!district.Info.EnableSchoolSearch)
            {
                return Answers.Error(ErrorCodes.SCHOOL_SEARCH_DISABLED, StatusCodes.Status403Forbidden);
            }

            if (request.X == 0 || request.Y == 0)
            {
                return Answers.Error(ErrorCodes.NO_ADDRESS_PROVIDED);
            }

            if (request.GradeId < 0 || (request.GradeId > 0 && store.Grade(request.GradeId) is null))
            {
                return Answers.Error(ErrorCodes.NO_GRADE_PROVIDED);
            }

            var program = store.Data.Programs.FirstOrDefault(p => p.ProgramId == request.ProgramId);
            var grade = store.Grade(request.GradeId);
            var results = district.Schools
                .Where(s => request.GradeId == 0 || s.GradeIds.Contains(request.GradeId))
                .Where(s => program is null || s.Programs.Count == 0 || s.Programs.Contains(program.ProgramCode))
                .Select(s => (School: s, Miles: Geo.Miles(request.Y, request.X, s.Address.Latitude ?? 0, s.Address.Longitude ?? 0)))
                .Where(s => s.Miles <= s.School.BoundaryMiles)
                .OrderBy(s => s.Miles)
                .Select(s => new SchoolSearchResult
                {
                    LocationId = s.School.LocationId,
                    LocationName = s.School.LocationName,
                    GradeNames = store.Data.Grades.Where(g => s.School.GradeIds.Contains(g.GradeId)).OrderBy(g => g.Seq).Select(g => g.GradeName).ToList(),
                    Address = s.School.Address,
                    EnrollmentBoundary = s.School.Boundary,
                    Walker = grade?.WalkLimit is decimal limit && s.Miles <= (double)limit
                }).ToList();
            return Results.Json(results);
        }).AllowAnonymous();

        // Runs of the district's schools serving the grade and program with a stop within Distance miles of the point;
        // grouped by school. No run: 404 "NoRunsFound", which TransportationSearch reads.
        api.MapPost("/transportationsearch", (TransportationSearchRequest request, HttpContext context, Store store) =>
        {
            var caller = context.Caller();
            var district = caller.District;
            if (district is null)
            {
                return Answers.NoDistrict();
            }

            if (!district.Info.EnableTransSearch || (caller.User is null && !district.Config.AllowTransportationSearchAnonymously))
            {
                return Answers.Error(ErrorCodes.NO_ACCESS_TO_DISTRICT, StatusCodes.Status403Forbidden);
            }

            if (request.X == 0 || request.Y == 0)
            {
                return Answers.Error(ErrorCodes.NO_ADDRESS_PROVIDED);
            }

            if (request.GradeId <= 0)
            {
                return Answers.Error(ErrorCodes.NO_GRADE_PROVIDED);
            }

            var program = store.Data.Programs.FirstOrDefault(p => p.ProgramId == request.ProgramId);
            if (program is null)
            {
                return Answers.Error(ErrorCodes.NO_PROGRAM_PROVIDED);
            }

            var radius = request.Distance > 0 ? request.Distance : DefaultStopRadiusMiles;
            var day = request.RunDate == default ? Store.Today : request.RunDate.Date;
            var results = new List<TransportationSearchResult>();
            lock (store.Sync)
            {
                foreach (var school in district.Schools.Where(s => s.GradeIds.Contains(request.GradeId)))
                {
                    var runs = new List<TransportationSearchRunResult>();
                    foreach (var run in district.Runs.Where(r => r.SchoolId == school.LocationId && (r.Programs.Count == 0 || r.Programs.Contains(program.ProgramCode))))
                    {
                        var nearest = run.Stops.Where(s => !s.IsSchool)
                            .Select(s => (Stop: s, Miles: Geo.Miles(request.Y, request.X, s.Latitude, s.Longitude)))
                            .Where(s => s.Miles <= radius).OrderBy(s => s.Miles).FirstOrDefault();
                        if (nearest.Stop is not null && Store.RunningDays(run, day).Contains(day))
                        {
                            runs.Add(RunResult(store, district, run, nearest.Stop, nearest.Miles, day));
                        }
                    }

                    if (runs.Count > 0)
                    {
                        results.Add(new TransportationSearchResult
                        {
                            LocationId = school.LocationId,
                            LocationName = school.LocationName,
                            LocationAddress = $"{school.Address.AddrLine1}, {school.Address.City}, {school.Address.State} {school.Address.Zip}",
                            Distance = (decimal)Math.Round(Geo.Miles(request.Y, request.X, school.Address.Latitude ?? 0, school.Address.Longitude ?? 0), 2),
                            Runs = runs.OrderBy(r => r.StopTime).ToList()
                        });
                    }
                }
            }

            return results.Count == 0 ? Answers.Error("NoRunsFound", StatusCodes.Status404NotFound) : Results.Json(results.OrderBy(r => r.Distance).ToList());
        }).AllowAnonymous();
    }

    static string[] Words(string? text) =>
        (text ?? "").Split([' ', ',', '.'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    static TransportationSearchRunResult RunResult(Store store, DistrictRecord district, RunRecord run, StopRecord stop, double miles, DateTime day)
    {
        var from = run.Stops.IndexOf(stop);
        var school = run.Stops.FindIndex(s => s.IsSchool);
        var segment = run.Stops.GetRange(Math.Min(from, school), Math.Abs(school - from) + 1);
        var result = new TransportationSearchRunResult();
        store.FillRun(result, district, run, segment, stop.StopId, null, day);

        var minutes = (TimeSpan.Parse(segment[^1].Time) - TimeSpan.Parse(segment[0].Time)).TotalMinutes;
        var duration = $"{minutes:0} min";
        result.Id = run.RunId;
        result.StopTime = day.Add(TimeSpan.Parse(stop.Time));
        result.Vehicles = [run.BusNumber];
        result.TotalDuration = duration;
        result.HasTransfer = false;
        result.Distance = (decimal)Math.Round(miles, 2);
        result.RunDirection = run.Inbound ? TransportationSearchRunDirection.Inbound : TransportationSearchRunDirection.Outbound;
        result.Stops = result.StopsInfo.Select(s => new TransportationSearchStopResult
        {
            StopAddress = s.StopAddress,
            StopAddressFull = s.StopAddressFull,
            StopCity = s.StopCity,
            StopState = s.StopState,
            StopZip = s.StopZip,
            ActionType = s.ActionType,
            StopDescription = s.StopDescription,
            StopTime = s.StopTime,
            StopTimeShifted = s.StopTimeShifted,
            LocationTypeCode = s.LocationTypeCode,
            LocationId = s.LocationId,
            LocationName = s.LocationName,
            StopId = s.StopId,
            StopLat = s.StopLat,
            StopLong = s.StopLong,
            TimeZoneString = s.TimeZoneString,
            Seq = s.Seq,
            RunId = run.RunId,
            RunName = run.RunName,
            Driver = run.DriverName,
            Duration = duration,
            RunDurationForStudent = duration,
            FormattedDurationForStudent = duration,
            WaitDurationForStudent = "0 min",
            IsStudentStop = s.StopId == stop.StopId,
            StopType = s.StopId == stop.StopId ? TransportationSearchStopType.Student : s.LocationId is not null ? TransportationSearchStopType.School : TransportationSearchStopType.Unknown
        }).ToList();
        result.Geometries =
        [
            new TransportationSearchGeometry
            {
                SpatialReference = new TransportationSearchSpatialReference { Wkid = 4326 },
                Paths = [segment.Select(s => new List<double> { s.Longitude, s.Latitude }).ToList()]
            }
        ];
        return result;
    }
}
