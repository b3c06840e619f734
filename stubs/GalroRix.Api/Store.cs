// Stands in for the GalroRix API's databases: an in-memory store seeded from seed.json beside this file,
// with the records the API keeps (districts, users, students, runs, forms, messages...) and the answers built from them.
using System.Security.Cryptography;
using System.Text.Json;
using GalroRix.Models;
using ProgramDto = GalroRix.Models.Program;

namespace GalroRix.Api;

public sealed class Seed
{
    public string ApiVersion { get; set; } = "";
    public MapSettings Map { get; set; }
    public OidcClient Client { get; set; } = new();
    public List<DistrictRecord> Districts { get; set; } = [];
    public List<Grade> Grades { get; set; } = [];
    public List<ProgramDto> Programs { get; set; } = [];
    public List<Term> Terms { get; set; } = [];
    public List<ReleaseNote> ReleaseNotes { get; set; } = [];
    public List<MessageCategory> MessageCategories { get; set; } = [];
    public List<MessageType> MessageTypes { get; set; } = [];
    public List<UserRecord> Users { get; set; } = [];
    public List<StudentRecord> Students { get; set; } = [];
    public List<LinkRecord> Links { get; set; } = [];
    public List<ShareRecord> Shares { get; set; } = [];
    public List<ScanSeed> Scans { get; set; } = [];
    public List<MessageSeed> Messages { get; set; } = [];
    public List<AddressRecord> Addresses { get; set; } = [];
    public List<FormResponseSeed> FormResponses { get; set; } = [];
}

public sealed class OidcClient
{
    public string ClientId { get; set; } = "";
    public List<string> Origins { get; set; } = [];
    public List<string> RedirectUris { get; set; } = [];
    public List<string> PostLogoutRedirectUris { get; set; } = [];
}

public sealed class DistrictRecord
{
    public DistrictInformation Info { get; set; } = new();
    public List<AssociationRule> Rules { get; set; } = [];
    public List<SchoolRecord> Schools { get; set; } = [];
    public List<RunRecord> Runs { get; set; } = [];
    public List<FormSeed> Forms { get; set; } = [];
    public string Guid => Info.DistrictGuid!;
    public DistrictConfiguration Config => Info.DistrictConfiguration!;
}

public sealed class SchoolRecord
{
    public int LocationId { get; set; }
    public string LocationName { get; set; } = "";
    public Address Address { get; set; }
    public List<int> GradeIds { get; set; } = [];
    public List<string> Programs { get; set; } = [];
    public string Boundary { get; set; } = "";
    public double BoundaryMiles { get; set; }
}

public sealed class RunRecord
{
    public int RunId { get; set; }
    public string RunName { get; set; } = "";
    public string Description { get; set; } = "";
    public string BusNumber { get; set; } = "";
    public string DriverName { get; set; } = "";
    public string Days { get; set; } = "MTWRF";
    public string? RoutePackage { get; set; }
    public int SchoolId { get; set; }
    public string Direction { get; set; } = "Inbound";
    public List<string> Programs { get; set; } = [];
    public List<StopRecord> Stops { get; set; } = [];
    public bool Inbound => Direction.Equals("Inbound", StringComparison.OrdinalIgnoreCase);
}

public sealed class StopRecord
{
    public int StopId { get; set; }
    public string Description { get; set; } = "";
    public string Address { get; set; } = "";
    public string City { get; set; } = "";
    public string State { get; set; } = "";
    public string Zip { get; set; } = "";
    public string Time { get; set; } = "00:00";
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public bool IsSchool { get; set; }
}

public sealed class UserRecord
{
    public Guid UserGuid { get; set; }
    public string Email { get; set; } = "";
    public string Password { get; set; } = "";
    public string FirstName { get; set; } = "";
    public string LastName { get; set; } = "";
    public string? PhoneNumber { get; set; }
    public bool Confirmed { get; set; } = true;
    public bool IsBetaUser { get; set; }
    public List<string> Districts { get; set; } = [];
    public List<string> MfaOptions { get; set; } = [];
    public string SelectedMfa { get; set; } = "none";
    public string? TotpSecret { get; set; }
    public string? PendingTotpSecret { get; set; }
    public string? PendingEmail { get; set; }
    public string? PendingEmailCode { get; set; }
    public DateTime PendingEmailExpires { get; set; }
    public int PendingEmailAttempts { get; set; }
    public string? ConfirmationCode { get; set; }
    public List<DateTime> ConfirmationSends { get; } = [];
    public List<DateTime> RuleFailures { get; } = [];
    public string Name => $"{FirstName} {LastName}".Trim();
}

public sealed class StudentRecord
{
    public int StudentId { get; set; }
    public string District { get; set; } = "";
    public string UniqueId { get; set; } = "";
    public string FirstName { get; set; } = "";
    public string LastName { get; set; } = "";
    public DateTime BirthDate { get; set; }
    public int GradeId { get; set; }
    public string ProgramCode { get; set; } = "";
    public int SchoolId { get; set; }
    public bool Active { get; set; } = true;
    public Address Address { get; set; }
    public List<StudentStop> Stops { get; set; } = [];
}

public sealed class StudentStop
{
    public int RunId { get; set; }
    public int StopId { get; set; }
}

public sealed class LinkRecord
{
    public Guid UserGuid { get; set; }
    public int StudentId { get; set; }
}

public sealed class ShareRecord
{
    public int StudentId { get; set; }
    public Guid FromUser { get; set; }
    public string Email { get; set; } = "";
}

public sealed class ScanSeed
{
    public int StudentId { get; set; }
    public int StopId { get; set; }
    public int DaysAgo { get; set; }
    public string Time { get; set; } = "00:00";
}

public sealed class MessageSeed
{
    public int Id { get; set; }
    public string District { get; set; } = "";
    public string User { get; set; } = "";
    public string Direction { get; set; } = "";
    public int TypeId { get; set; }
    public int? CategoryId { get; set; }
    public int? StudentId { get; set; }
    public string Subject { get; set; } = "";
    public string Content { get; set; } = "";
    public double HoursAgo { get; set; }
}

public sealed class AddressRecord
{
    public string Address { get; set; } = "";
    public string StreetName { get; set; } = "";
    public string SuffixType { get; set; } = "";
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}

public sealed class FormSeed
{
    public int FormId { get; set; }
    public int FormCategoryId { get; set; }
    public string FormName { get; set; } = "";
    public string FormDescription { get; set; } = "";
    public DateTime? EffectiveStart { get; set; }
    public DateTime? EffectiveEnd { get; set; }
    public bool Active { get; set; } = true;
    public bool IsMultiResponse { get; set; }
    public bool ShouldStudentBeIncluded { get; set; }
    public bool IsPublic { get; set; }
    public bool IsAnonymous { get; set; }
    public string? CustomSuccessMessage { get; set; }
    public Guid PublicId { get; set; }
    public JsonElement Structure { get; set; }
}

public sealed class FormResponseSeed
{
    public int FormResponseId { get; set; }
    public int FormId { get; set; }
    public string User { get; set; } = "";
    public int? StudentId { get; set; }
    public int DaysAgo { get; set; }
    public JsonElement Response { get; set; }
}

/// <summary>A stored form response: the DTO and the district it was sent in.</summary>
public sealed record StoredResponse(string District, FormResponse Response);

public sealed record Feedback(Guid UserGuid, string District, FeedbackSubmission Submission, DateTime Received);

public sealed record Mail(string To, string Subject, string Body, DateTime Sent);

public sealed record RuleSession(Guid UserGuid, int StudentId, DateTime Expires);

public sealed class Store
{
    /// <summary>StudentOptOutStatusCode's two values (OptIn or OptedIn, OptOut or OptedOut).</summary>
    public const StudentOptOutStatusCode OptInCode = StudentOptOutStatusCode.OptIn, OptOutCode = StudentOptOutStatusCode.OptOut;

    public object Sync { get; } = new();
    public Seed Data { get; }
    public List<StoredResponse> Responses { get; } = [];
    public List<Message> Messages { get; } = [];
    public List<StudentOptOut> OptOuts { get; } = [];
    public List<Feedback> Feedback { get; } = [];
    public List<Mail> Outbox { get; } = [];
    public Dictionary<string, RuleSession> RuleSessions { get; } = [];
    readonly ILogger<Store> _logger;
    int _nextId = 5000;

    public Store(IHostEnvironment environment, ILogger<Store> logger)
    {
        _logger = logger;
        var path = Path.Combine(environment.ContentRootPath, "seed.json");
        if (!File.Exists(path))
        {
            path = Path.Combine(AppContext.BaseDirectory, "seed.json");
        }

        Data = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), Json.Options)!;
        foreach (var district in Data.Districts)
        {
            Licensed(district.Info);
        }

        var today = Today;
        foreach (var message in Data.Messages)
        {
            var user = FindUser(message.User);
            var category = Data.MessageCategories.FirstOrDefault(c => c.PortalMsgCategoryId == message.CategoryId);
            var type = Data.MessageTypes.FirstOrDefault(t => t.PortalTypeId == message.TypeId);
            Messages.Add(new Message
            {
                PortalMsgLogId = message.Id,
                FromAddress = message.Direction == "InboundEmail" ? user?.Email : District(message.District)?.Info.Contact?.Email,
                FromUserGuid = message.Direction == "InboundEmail" ? user?.UserGuid ?? Guid.Empty : Guid.Empty,
                ToAddresses = message.Direction == "InboundEmail" ? District(message.District)?.Info.Contact?.Email : user?.Email,
                Subject = message.Subject,
                Content = message.Content,
                Language = "en",
                PortalMsgDirection = message.Direction,
                PortalTypeId = message.TypeId,
                PortalMsgCategoryId = message.CategoryId,
                CategoryName = category?.CategoryName ?? type?.DisplayName,
                ParentPortalDistrictGuid = Guid.Parse(message.District),
                StudentId = message.StudentId,
                AddDate = DateTime.UtcNow.AddHours(-message.HoursAgo)
            });
        }

        foreach (var seeded in Data.FormResponses)
        {
            var user = FindUser(seeded.User)!;
            var (district, form) = FindForm(seeded.FormId);
            var student = seeded.StudentId is int id ? Student(id) : null;
            Responses.Add(new StoredResponse(district.Guid, new FormResponse
            {
                FormResponseId = seeded.FormResponseId,
                FormId = seeded.FormId,
                Response = seeded.Response.GetRawText(),
                StudentId = seeded.StudentId,
                ExtUserGuid = user.UserGuid,
                ResponderEmail = user.Email,
                Submitted = today.AddDays(-seeded.DaysAgo).AddHours(9),
                Form = BuildForm(form),
                Student = student is null ? null : BuildStudent(student, user, district, false),
                Students = []
            }));
        }
    }

    public int NextId() => Interlocked.Increment(ref _nextId);

    /// <summary>Wall-clock times (stop times, running days, scans) go out without an offset, as the client reads them: local times.</summary>
    public static DateTime Now => DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

    public static DateTime Today => Now.Date;

    /// <summary>The licence checks: bus location and ridership stay off for every district, whatever the data says.</summary>
    public static DistrictInformation Licensed(DistrictInformation info)
    {
        info.DistrictConfiguration ??= new DistrictConfiguration();
        info.DistrictConfiguration.StopEnabled = false;
        info.DistrictConfiguration.RidershipEnabled = false;
        return info;
    }

    public DistrictRecord? District(string? guid) =>
        string.IsNullOrEmpty(guid) ? null : Data.Districts.FirstOrDefault(d => d.Guid.Equals(guid, StringComparison.OrdinalIgnoreCase));

    public UserRecord? FindUser(string? email) =>
        string.IsNullOrEmpty(email) ? null : Data.Users.FirstOrDefault(u => u.Email.Equals(email.Trim(), StringComparison.OrdinalIgnoreCase));

    public UserRecord? User(Guid userGuid) => Data.Users.FirstOrDefault(u => u.UserGuid == userGuid);

    public StudentRecord? Student(int studentId) => Data.Students.FirstOrDefault(s => s.StudentId == studentId);

    public (DistrictRecord District, FormSeed Form) FindForm(int formId) =>
        Data.Districts.SelectMany(d => d.Forms.Select(f => (d, f))).First(x => x.f.FormId == formId);

    public SchoolRecord? School(DistrictRecord district, int locationId) => district.Schools.FirstOrDefault(s => s.LocationId == locationId);

    public Grade? Grade(int gradeId) => Data.Grades.FirstOrDefault(g => g.GradeId == gradeId);

    /// <summary>"Sends" an e-mail: kept in the outbox (GET /connect/outbox shows it) and written to the log.</summary>
    public void Send(string to, string subject, string body)
    {
        Outbox.Add(new Mail(to, subject, body, DateTime.UtcNow));
        _logger.LogInformation("E-mail to {To}: {Subject} - {Body}", to, subject, body);
    }

    public static string NewCode() => RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");

    public static string NewKey() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();

    /// <summary>Students the user sees in a district: the ones linked to the user and the ones shared with the user's e-mail.</summary>
    public List<(StudentRecord Student, bool Shared)> StudentsOf(UserRecord user, DistrictRecord district)
    {
        var owned = Data.Links.Where(l => l.UserGuid == user.UserGuid).Select(l => Student(l.StudentId))
            .Where(s => s is not null && s.District == district.Guid).Select(s => (s!, false));
        var shared = Data.Shares.Where(s => s.Email.Equals(user.Email, StringComparison.OrdinalIgnoreCase))
            .Select(s => Student(s.StudentId)).Where(s => s is not null && s.District == district.Guid).Select(s => (s!, true));
        return owned.Concat(shared).DistinctBy(s => s.Item1.StudentId).ToList();
    }

    public bool Owns(UserRecord user, int studentId) => Data.Links.Any(l => l.UserGuid == user.UserGuid && l.StudentId == studentId);

    public bool SharedWith(UserRecord user, int studentId) =>
        Data.Shares.Any(s => s.StudentId == studentId && s.Email.Equals(user.Email, StringComparison.OrdinalIgnoreCase));

    public MyRideStudent BuildStudent(StudentRecord record, UserRecord user, DistrictRecord district, bool shared)
    {
        var today = Today;
        var school = School(district, record.SchoolId);
        var program = Data.Programs.FirstOrDefault(p => p.ProgramCode == record.ProgramCode);
        var optOuts = OptOuts.Where(o => o.StudentId == record.StudentId).OrderBy(o => o.CreatedDate).ThenBy(o => o.StudentOptOutId).ToList();
        var latest = optOuts.LastOrDefault();
        var status = latest?.StudentOptOutStatusId == (int)OptOutCode ? OptOutCode : OptInCode;
        var runs = district.Config.UseTransportation
            ? record.Stops.Select(s => BuildRun(district, s.RunId, s.StopId, record.StudentId, today)).Where(r => r is not null).Select(r => r!).ToList()
            : [];
        var scans = ScansOf(record, district);
        var sharedBy = shared
            ? Data.Shares.Where(s => s.StudentId == record.StudentId && s.Email.Equals(user.Email, StringComparison.OrdinalIgnoreCase))
                .Select(s => User(s.FromUser)?.Name).FirstOrDefault()
            : null;

        return new MyRideStudent
        {
            StudentId = record.StudentId,
            UniqueId = record.UniqueId,
            FirstName = record.FirstName,
            LastName = record.LastName,
            ProgramName = program?.ProgramName,
            GradeName = Grade(record.GradeId)?.GradeName,
            LocationName = school?.LocationName,
            AddrLine1 = record.Address.AddrLine1,
            AddrLine2 = record.Address.AddrLine2,
            City = record.Address.City,
            StateAbbr = record.Address.State,
            Zip = record.Address.Zip,
            FullAddress = $"{record.Address.AddrLine1}, {record.Address.City}, {record.Address.State} {record.Address.Zip}",
            IsShared = shared,
            StudentOptOutStartDate = latest?.StartDate,
            StudentOptOutEndDate = latest?.EndDate,
            StudentOptOutStatusCode = latest is null ? null : status,
            StudentOptOutStatusDescription = latest is null ? null : status == OptOutCode ? "Opt Out" : "Opt In",
            OptOutIndefinitely = latest is null || latest.EndDate == StudentOptOut.SqlSafeDateTimeMaxValue,
            IsOptedOut = status == OptOutCode && latest!.StartDate <= today && (latest.EndDate ?? DateTime.MaxValue) >= today,
            IsTransportationInfoVisible = district.Config.UseTransportation,
            RunInfo = runs,
            StudentOptOuts = optOuts,
            NewStudentShareFrom = sharedBy,
            HasRunToday = runs.Any(r => r.RunningDays.Any(d => d?.Date == today)),
            HasRunsAssigned = runs.Count > 0,
            HomeAddress = record.Address,
            LastScan = scans.FirstOrDefault()
        };
    }

    public List<Scan> ScansOf(StudentRecord record, DistrictRecord district)
    {
        var today = Today;
        return Data.Scans.Where(s => s.StudentId == record.StudentId).Select(s =>
        {
            var run = district.Runs.FirstOrDefault(r => r.Stops.Any(p => p.StopId == s.StopId));
            var stop = run?.Stops.First(p => p.StopId == s.StopId);
            return new Scan
            {
                StudentId = s.StudentId,
                ScanLocation = stop?.Description ?? "",
                StopLatitude = (decimal)(stop?.Latitude ?? 0),
                StopLongitude = (decimal)(stop?.Longitude ?? 0),
                AssetUniqueId = run is null ? "" : $"BUS-{run.BusNumber}",
                ScanDateTime = today.AddDays(-s.DaysAgo).Add(TimeSpan.Parse(s.Time))
            };
        }).OrderByDescending(s => s.ScanDateTime).ToList();
    }

    /// <summary>The days a run runs, from yesterday to a week ahead (letters M T W R F S U in RunRecord.Days).</summary>
    public static List<DateTime?> RunningDays(RunRecord run, DateTime today) =>
        Enumerable.Range(-1, 9).Select(i => today.AddDays(i))
            .Where(d => run.Days.Contains("UMTWRFS"[(int)d.DayOfWeek])).Select(d => (DateTime?)d).ToList();

    static string DaysText(string days) =>
        days == "MTWRFSU" ? "Every day" : days == "MTWRF" ? "Mon-Fri" :
        string.Join(", ", days.Select(c => c switch { 'M' => "Mon", 'T' => "Tue", 'W' => "Wed", 'R' => "Thu", 'F' => "Fri", 'S' => "Sat", _ => "Sun" }));

    /// <summary>A student's run: the stops from the student's stop to the school (inbound) or back (outbound).</summary>
    public RunInfo? BuildRun(DistrictRecord district, int runId, int stopId, int? studentId, DateTime today)
    {
        var run = district.Runs.FirstOrDefault(r => r.RunId == runId);
        if (run is null)
        {
            return null;
        }

        var from = run.Stops.FindIndex(s => s.StopId == stopId);
        var school = run.Stops.FindIndex(s => s.IsSchool);
        if (from < 0 || school < 0)
        {
            return null;
        }

        var segment = run.Stops.GetRange(Math.Min(from, school), Math.Abs(school - from) + 1);
        var info = new RunInfo();
        FillRun(info, district, run, segment, stopId, studentId, today);
        return info;
    }

    public void FillRun(RunInfo info, DistrictRecord district, RunRecord run, List<StopRecord> segment, int studentStopId, int? studentId, DateTime today)
    {
        var term = DefaultTerm(today);
        var schoolRecord = School(district, run.SchoolId);
        var stops = segment.Select((s, i) => BuildStop(s, i, run, schoolRecord, studentStopId, today)).ToList();
        var now = DateTime.Now;

        info.RunName = run.RunName;
        info.RunId = run.RunId;
        info.RunDescription = run.Description;
        info.EffectiveDateFrom = term?.StartDate;
        info.EffectiveDateTo = term?.EndDate;
        info.Days = DaysText(run.Days);
        info.BusNumber = run.BusNumber;
        info.AssetUniqueId = $"BUS-{run.BusNumber}";
        info.DriverName = run.DriverName;
        info.IsCurrentRun = stops.Count > 0 && stops[0].StopTime <= now && stops[^1].StopTime >= now;
        info.TimeZoneString = TimeZoneInfo.Local.Id;
        info.RunType = run.Inbound ? 1 : 2;
        info.TripUniqueId = $"{run.RunId}-{today:yyyyMMdd}";
        info.StudentId = studentId;
        info.RoutePackage = district.Config.ShowRoutePackage ? run.RoutePackage : null;
        info.RunningDays = RunningDays(run, today);
        info.ShowStopTimes = true;
        info.StopsInfo = stops;
        info.RunDetail = segment.Zip(segment.Skip(1), (a, b) => (a, b)).Select((pair, i) => new RunDetail
        {
            DirectionId = run.RunId * 100 + i,
            Directions = $"Continue to {pair.b.Description}",
            Distance = (decimal)Math.Round(Geo.Miles(pair.a.Latitude, pair.a.Longitude, pair.b.Latitude, pair.b.Longitude), 2),
            Time = (decimal)(TimeSpan.Parse(pair.b.Time) - TimeSpan.Parse(pair.a.Time)).TotalMinutes,
            DirectionGeomLine = FormattableString.Invariant($"LINESTRING ({pair.a.Longitude} {pair.a.Latitude}, {pair.b.Longitude} {pair.b.Latitude})"),
            StopTime = today.Add(TimeSpan.Parse(pair.a.Time)),
            StopId = pair.b.StopId,
            RunStopId = pair.a.StopId,
            RunStopSeq = i + 1,
            DirectionSeq = 1,
            TripGroupId = run.RunId
        }).ToList();
    }

    static StopInfo BuildStop(StopRecord stop, int index, RunRecord run, SchoolRecord? school, int studentStopId, DateTime today)
    {
        var time = today.Add(TimeSpan.Parse(stop.Time));
        var action = stop.StopId == studentStopId ? (run.Inbound ? "Pickup" : "Dropoff")
            : stop.IsSchool ? (run.Inbound ? "Dropoff" : "Pickup") : "Stop";
        return new StopInfo
        {
            StopAddress = stop.Address,
            StopAddressFull = $"{stop.Address}, {stop.City}, {stop.State} {stop.Zip}",
            StopCity = stop.City,
            StopState = stop.State,
            StopZip = stop.Zip,
            ActionType = action,
            StopDescription = stop.Description,
            StopTime = time,
            StopTimeShifted = time,
            LocationTypeCode = (short)(stop.IsSchool ? 1 : 2),
            LocationId = stop.IsSchool ? school?.LocationId : null,
            LocationName = stop.IsSchool ? school?.LocationName : null,
            StopId = stop.StopId,
            StopLat = stop.Latitude,
            StopLong = stop.Longitude,
            TimeZoneString = TimeZoneInfo.Local.Id,
            Seq = index + 1
        };
    }

    /// <summary>The term running today, else the one the data marks as default.</summary>
    public Term? DefaultTerm(DateTime today) =>
        Data.Terms.FirstOrDefault(t => t.Active && t.StartDate <= today && t.EndDate >= today) ?? Data.Terms.FirstOrDefault(t => t.Default);

    public Form BuildForm(FormSeed seed, IList<MyRideStudent>? students = null) => new()
    {
        FormId = seed.FormId,
        FormCategoryId = seed.FormCategoryId,
        FormName = seed.FormName,
        FormDescription = seed.FormDescription,
        EffectiveStart = seed.EffectiveStart,
        EffectiveEnd = seed.EffectiveEnd,
        FormStructure = seed.Structure.GetRawText(),
        Active = seed.Active,
        AddUser = "district",
        AddDate = seed.EffectiveStart ?? Today,
        IsMultiResponse = seed.IsMultiResponse,
        ShouldStudentBeIncluded = seed.ShouldStudentBeIncluded,
        IsPublic = seed.IsPublic,
        IsAnonymous = seed.IsAnonymous,
        CustomSuccessMessage = seed.CustomSuccessMessage,
        PublicId = seed.PublicId,
        FormResponses = [],
        Students = students ?? []
    };
}

public static class Geo
{
    /// <summary>Great-circle distance in miles.</summary>
    public static double Miles(double lat1, double lon1, double lat2, double lon2)
    {
        const double radius = 3958.8;
        double Rad(double d) => d * Math.PI / 180;
        var dLat = Rad(lat2 - lat1);
        var dLon = Rad(lon2 - lon1);
        var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return radius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
    }
}
