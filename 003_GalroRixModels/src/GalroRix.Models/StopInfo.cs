using System.Text.Json.Serialization;

namespace GalroRix.Models;

/// <summary>
/// Data for a stop in the RunInfo Class
/// </summary>
public class StopInfo
{
    /// <summary>
    /// Stop Address
    /// </summary>
    public string StopAddress { get; set; }

    /// <summary>
    ///  Full address of the stop
    /// </summary>
    public string StopAddressFull { get; set; }

    /// <summary>
    /// City of the Stop
    /// </summary>
    public string StopCity { get; set; }

    /// <summary>
    /// State of the Stop
    /// </summary>
    public string StopState { get; set; }

    /// <summary>
    /// Zip code of the stop
    /// </summary>
    public string StopZip { get; set; }

    public string ActionType { get; set; }

    /// <summary>
    /// Stop description.
    /// </summary>
    public string StopDescription { get; set; }

    /// <summary>
    /// Date and time of the stop
    /// </summary>
    public DateTime? StopTime { get; set; }

    /// <summary>
    /// Shifted date and time of the stop
    /// </summary>
    public DateTime? StopTimeShifted { get; set; }

    /// <summary>
    /// Computed values are marked JsonIgnore so they are left out of JSON. Uses the shifted time
    /// only when it is set and differs, otherwise StopTime, which may be null.
    /// </summary>
    [JsonIgnore]
    public DateTime? PlannedStopTime => (StopTimeShifted != null && StopTimeShifted != StopTime) ? StopTimeShifted : StopTime;

    /// <summary>
    /// Example: StopTime 08:00 and StopTimeShifted 08:15 give 15. Missing times or equal times give
    /// 0.
    /// </summary>
    [JsonIgnore]
    public double StopTimeShiftedMinutes => StopTime != PlannedStopTime && PlannedStopTime != null && StopTime != null ? ((TimeSpan)(PlannedStopTime - StopTime)).TotalMinutes : 0;

    /// <summary>
    /// Null when both times are missing. Example: planned 08:15 with EtaMinutes 5 gives 08:20.
    /// </summary>
    [JsonIgnore]
    public DateTime? ActualStopTime => PlannedStopTime?.AddMinutes(EtaMinutes);

    /// <summary>
    /// Falls back from location name to description to full address. Empty strings are skipped the
    /// same way as null.
    /// </summary>
    [JsonIgnore]
    public string VisibleStopName =>
        !string.IsNullOrEmpty(LocationName) ? LocationName :
            (!string.IsNullOrEmpty(StopDescription) ? StopDescription : StopAddressFull);

    /// <summary>
    ///  original location type code
    /// </summary>
    public short? LocationTypeCode { get; set; }

    /// <summary>
    /// The location ID of this stop
    /// </summary>
    public int? LocationId { get; set; }

    public string LocationName { get; set; }

    /// <summary>
    /// Stop Id
    /// </summary>
    public int? StopId { get; set; }

    /// <summary>
    /// Latitude of the Stop
    /// </summary>
    public double? StopLat { get; set; }

    /// <summary>
    /// Longitude of the Stop
    /// </summary>
    public double? StopLong { get; set; }

    /// <summary>
    /// The time zone of the stop
    /// </summary>
    public string TimeZoneString { get; set; }

    public int? Seq { get; set; }

    /// <summary>
    /// Minutes added to the planned stop time to give the actual stop time.
    /// </summary>
    public int EtaMinutes { get; set; }
}
