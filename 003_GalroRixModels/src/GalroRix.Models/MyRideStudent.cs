/*
 * Holds one student's record for the rider view: identity, school placement, photo, address,
 * opt-out state, assigned runs, custom fields, sharing and the last scan. Lists start as empty
 * collections, so callers can add to them or loop over them without null checks. Properties marked
 * JsonIgnore are left out of System.Text.Json payloads.
 */
using System.Text.Json.Serialization;

namespace GalroRix.Models;

public class MyRideStudent
{
    public int StudentId { get; set; }
    public string? UniqueId { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    /// <summary>
    /// FullName is computed and never serialized; null names become empty text, so FirstName "Ana"
    /// with a null LastName gives "Ana " with a trailing space.
    /// </summary>
    [JsonIgnore]
    public string FullName => $"{FirstName} {LastName}";
    public string? ProgramName { get; set; }
    public string? GradeName { get; set; }
    public string? LocationName { get; set; }
    public string? Photo { get; set; }
    public string? AddrLine1 { get; set; }
    public string? AddrLine2 { get; set; }
    public string? City { get; set; }
    public string? StateAbbr { get; set; }
    public string? Zip { get; set; }
    public string? FullAddress { get; set; }
    public bool? IsShared { get; set; }
    public DateTime? StudentOptOutStartDate { get; set; } = null;
    public DateTime? StudentOptOutEndDate { get; set; } = null;
    public StudentOptOutStatusCode? StudentOptOutStatusCode { get; set; } = null;
    public string? StudentOptOutStatusDescription { get; set; }
    /// <summary>
    /// Defaults to true, so a new student counts as opted out indefinitely until a deserialized
    /// payload or the caller sets it to false.
    /// </summary>
    public bool OptOutIndefinitely { get; set; } = true;
    public bool IsOptedOut { get; set; }
    public bool IsTransportationInfoVisible { get; set; }
    public bool OptOutDateInvalid { get; set; }
    public IList<RunInfo> RunInfo { get; set; } = new List<RunInfo>();
    public IList<CustomField> CustomFields { get; set; } = new List<CustomField>();
    public IList<StudentOptOut> StudentOptOuts { get; set; } = new List<StudentOptOut>();
    public string? NewStudentShareFrom { get; set; }
    public bool HasRunToday { get; set; }
    public bool HasRunsAssigned { get; set; }
    /// <summary>
    /// Selected, CanShare and IsDirty are excluded from serialization, so they never travel in JSON
    /// and come back at their defaults after deserializing.
    /// </summary>
    [JsonIgnore]
    public bool Selected { get; set; }
    [JsonIgnore]
    public bool CanShare { get; set; } = false;
    [JsonIgnore]
    public bool IsDirty { get; set; }
    public string? RuleLookupSessionKey { get; set; }
    public Address? HomeAddress { get; set; }
    public Scan? LastScan { get; set; }
}
