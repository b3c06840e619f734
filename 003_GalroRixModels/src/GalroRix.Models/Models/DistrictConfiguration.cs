/*
 * Holds a district's switches and settings for forms, transportation, stops, maps, route shifts,
 * notifications and opt-out rules. CovidFormValidToday reads a seven-character day mask to decide
 * whether the form applies on a given day. Equals and GetHashCode cover a fixed subset of the
 * settings. Properties outside that subset, such as Allow3DMap, UseV2Map and the ETA notification
 * switches, do not affect equality or hashing.
 */
#nullable enable
namespace GalroRix.Models;

public class DistrictConfiguration
{
    /// <summary>
    /// Holds one character per day, from Monday to Sunday, where '1' means the form applies. The
    /// default of seven zeros enables no day.
    /// </summary>
    public string CovidFormDays { get; set; } = "0000000";

    public bool CovidFormValidToday(DayOfWeek? dayOfWeek = null)
    {
        // With no argument the current UTC day is used, which can differ from the local day near
        // midnight.
        dayOfWeek ??= DateTime.UtcNow.DayOfWeek;

        // A mask of any other length, including an empty one, returns false for every day and so
        // avoids an out-of-range index.
        if (CovidFormDays.Length != 7)
        {
            return false;
        }

        // Shifts the enum so that Monday maps to 0 and Sunday (0) wraps to 6. With "1111100",
        // Friday (5) reads index 4 and returns true, while Saturday (6) reads index 5 and returns
        // false.
        return CovidFormDays[((int)dayOfWeek + 6) % 7] == '1';
    }

    public bool CovidFormRequired { get; set; }

    public bool CovidFormNotification { get; set; }

    public bool UseTransportation { get; set; } = true;

    /// <summary>
    /// These lists start empty, and Equals and GetHashCode enumerate them directly.
    /// </summary>
    public List<string> StudentFields { get; set; } = new();

    public List<string> TransportationFields { get; set; } = new();

    public List<string> CustomFields { get; set; } = new();

    public int LookAheadDaysRoutingInfo { get; set; }

    public bool StopEnabled { get; set; }

    public bool StopMapVisible { get; set; }

    public bool IxroliaHideMap { get; set; }

    public bool StopEtaVisible { get; set; }

    public int StopRouteMatchBuffer { get; set; }

    public bool VehicleNotRunning { get; set; }

    public bool VehicleOnAlternateRoute { get; set; }

    public bool StopBusLocationVisible { get; set; }

    public bool RunPathVisible { get; set; }

    public DateTime? RouteShiftStartDate { get; set; }

    public DateTime? RouteShiftEndDate { get; set; }

    public double? RouteShiftHours { get; set; }

    public TimeSpan? RouteShiftEarlyDismissalTime { get; set; }

    public TimeSpan? RouteShiftDelayTime { get; set; }

    public bool ShowRoutePackage { get; set; }

    public bool FormsEnabled { get; set; }

    public bool RidershipEnabled { get; set; }

    public bool ETANotificationsEnabled { get; set; }

    public bool ETAEarlyLateNotificationsEnabled { get; set; }

    public bool ETARemindersNotificationsEnabled { get; set; }

    public bool ScanNotificationsEnabled { get; set; }

    public bool ShowProgramInSchoolSearch { get; set; }

    public bool ShowWalkerWarningInSchoolSearch { get; set; }

    public bool AllowTransportationSearchAnonymously { get; set; }

    public bool StudentOptOutEnabled { get; set; }

    public int MinLengthOptOutPeriod { get; set; }

    public int MinNumberDaysNoticeOptIn { get; set; }

    public string DefaultProgramCodeInSchoolSearch { get; set; } = string.Empty;

    public string ProxyLocation { get; set; }

    public bool TermEnabled { get; set; }

    public bool Allow3DMap { get; set; }

    public bool AnimateBusPath { get; set; }

    public bool AllowEmailChange { get; set; }

    public bool AllowPhoneChange { get; set; }

    public bool AllowMapReuse { get; set; }

    public bool AllowFormsCustomSuccessMessage { get; set; }

    public bool AllowPublicForms { get; set; }

    public bool AllowAnonymousForms { get; set; }

    public double MaxShareEmails { get; set; }

    public int DefaultCovidForm { get; set; }

    public bool UseV2Map { get; set; } = true;

    /// <summary>
    /// A null argument returns false; any other argument is compared by the private overload below.
    /// </summary>
    public override bool Equals(object? obj)
    {
        if (obj == null)
        {
            return false;
        }

        return Equals((DistrictConfiguration)obj);
    }

    /// <summary>
    /// Every listed value must match, and the three field lists must hold the same strings in the
    /// same order. Properties not listed here are ignored.
    /// </summary>
    private bool Equals(DistrictConfiguration other)
    {
        if (CovidFormDays == other.CovidFormDays
            && CovidFormRequired == other.CovidFormRequired
            && CovidFormNotification == other.CovidFormNotification
            && UseTransportation == other.UseTransportation
            && StudentFields.SequenceEqual(other.StudentFields)
            && TransportationFields.SequenceEqual(other.TransportationFields)
            && CustomFields.SequenceEqual(other.CustomFields)
            && LookAheadDaysRoutingInfo == other.LookAheadDaysRoutingInfo
            && StopEnabled == other.StopEnabled
            && StopMapVisible == other.StopMapVisible
            && StopEtaVisible == other.StopEtaVisible
            && StopBusLocationVisible == other.StopBusLocationVisible
            && RouteShiftStartDate == other.RouteShiftStartDate
            && RouteShiftEndDate == other.RouteShiftEndDate
            && RouteShiftHours == other.RouteShiftHours
            && RouteShiftEarlyDismissalTime == other.RouteShiftEarlyDismissalTime
            && RouteShiftDelayTime == other.RouteShiftDelayTime
            && ShowRoutePackage == other.ShowRoutePackage
            && FormsEnabled == other.FormsEnabled
            && RidershipEnabled == other.RidershipEnabled
            && ProxyLocation == other.ProxyLocation
            && AllowTransportationSearchAnonymously == other.AllowTransportationSearchAnonymously)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Feeds in exactly the values that Equals compares, so configurations that compare equal hash
    /// alike.
    /// </summary>
    public override int GetHashCode()
    {
        var hc = new HashCode();
        hc.Add(CovidFormDays);
        hc.Add(CovidFormRequired);
        hc.Add(CovidFormNotification);
        hc.Add(UseTransportation);
        // Adds each list element in order, so equal sequences hash alike and reordering a list
        // changes the hash.
        foreach (var field in StudentFields) { hc.Add(field); }
        foreach (var field in TransportationFields) { hc.Add(field); }
        foreach (var field in CustomFields) { hc.Add(field); }
        hc.Add(LookAheadDaysRoutingInfo);
        hc.Add(StopEnabled);
        hc.Add(StopMapVisible);
        hc.Add(StopEtaVisible);
        hc.Add(StopBusLocationVisible);
        hc.Add(RouteShiftStartDate);
        hc.Add(RouteShiftEndDate);
        hc.Add(RouteShiftHours);
        hc.Add(RouteShiftEarlyDismissalTime);
        hc.Add(RouteShiftDelayTime);
        hc.Add(ShowRoutePackage);
        hc.Add(FormsEnabled);
        hc.Add(RidershipEnabled);
        hc.Add(ProxyLocation);
        hc.Add(AllowTransportationSearchAnonymously);
        return hc.ToHashCode();
    }
}
