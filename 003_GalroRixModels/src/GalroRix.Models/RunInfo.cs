using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;


namespace GalroRix.Models;

/// <summary>
/// RunInfo is an object that brings back information about a run for a student.
/// Includes properties to account for Advanced Run Stops and showing the Last stop for Normal Runs.
/// </summary>
public class RunInfo
{
    /// <summary>
    /// RunName is the Name of the run for the student. 
    /// </summary>
    public string RunName { get; set; }

    /// <summary>
    /// Fallback order is RunName, BusNumber, RunDescription, RoutePackage, then "Unavailable".
    /// Empty strings count as missing.
    /// </summary>
    public string VisibleRunName =>
        !string.IsNullOrEmpty(RunName) ? RunName :
        (!string.IsNullOrEmpty(BusNumber) ? BusNumber : 
        (!string.IsNullOrEmpty(RunDescription) ? RunDescription : 
            (!string.IsNullOrEmpty(RoutePackage) ? RoutePackage : "Unavailable")));

    /// <summary>
    /// RunId is the Id of this run.
    /// </summary>
    public int? RunId { get; set; }

    /// <summary>
    /// Boolean if the stops are presented in an AdvancedStopsInfo format (2.4).
    /// </summary>
    public bool IsAdvanced { get; set; }

    /// <summary>
    /// RunDescription is the description of this run for the student.  
    /// </summary>
    public string RunDescription { get; set; }

    /// <summary>
    /// Date that run will be assigned from.
    /// </summary>
    public DateTime? EffectiveDateFrom { get; set; }

    /// <summary>
    /// Date that run will be assigned to.
    /// </summary>
    public DateTime? EffectiveDateTo { get; set; }

    /// <summary>
    /// What days of the week will this run be active.
    /// </summary>
    public string Days { get; set; }

    /// <summary>
    /// The number of the bus for this run 
    /// </summary>
    public string BusNumber { get; set; }

    /// <summary>
    /// Active rollout bus number used for runroster/current rollout compression.
    /// </summary>
    public string RolloutBusNumber { get; set; }

    /// <summary>
    /// AssetUniqueId identifies the vehicle/device assigned to this run, when available.
    /// </summary>
    public string AssetUniqueId { get; set; }

    /// <summary>
    /// Only null falls through to AssetUniqueId; an empty RolloutBusNumber is returned as is.
    /// </summary>
    public string ActiveVehicle => RolloutBusNumber ?? AssetUniqueId;

    /// <summary>
    /// Driver Name
    /// </summary>
    public string DriverName { get; set; }

    /// <summary>
    /// Active rollout driver name used for compressed runroster display.
    /// </summary>
    public string RolloutDriverName { get; set; }

    /// <summary>
    /// Whether this is the current run.
    /// </summary>
    public bool IsCurrentRun { get; set; }

    public string RunTileHeaderText { get; set; }

    public string NewRunTileHeaderText { get; set; }
    
    /// <summary>
    /// TimeZoneString.
    /// </summary>
    public string TimeZoneString { get; set; }

    public int? RunType { get; set; }

    public string TripUniqueId { get; set; }
    public int? StudentId { get; set; }
    public string RoutePackage { get; set; }
    public string RunPath { get; set; }

    public EtaStatus VehicleStatus { get; private set; }

    private readonly object _vehicleStatusLock = new object();
    /// <summary>
    /// The 3 is only an initial capacity. SetVehicleStatus trims the queue to the latest three.
    /// </summary>
    private readonly Queue<EtaStatus> _statusStack = new Queue<EtaStatus>(3);

    /// <summary>
    /// Updates the cached eta for the run.
    /// Keeps 3 statuses in queue to reduce noise.
    /// </summary>
    /// <param name="vehicleStatus"></param>
    public void SetVehicleStatus(EtaStatus vehicleStatus)
    {
        lock (_vehicleStatusLock)
        {
            _statusStack.Enqueue(vehicleStatus);
            if (_statusStack.Count > 3)
                _statusStack.Dequeue();

            // These statuses apply at once. Any other status must be the last three reported in a
            // row before it replaces VehicleStatus. For example, OnTime, X, X leaves OnTime in
            // place; a third X switches to X.
            if (vehicleStatus == EtaStatus.Completed || vehicleStatus == EtaStatus.NotActive || vehicleStatus == EtaStatus.Early || vehicleStatus == EtaStatus.Late || vehicleStatus == EtaStatus.OnTime)
            {
                VehicleStatus = vehicleStatus;
            }
            else
            {
                if (_statusStack.Count == 3)
                {
                    var allSame = _statusStack.All(e => e == vehicleStatus);
                    if (allSame)
                    {
                        VehicleStatus = vehicleStatus;
                    }
                }
            }
        }
    }

    public string CachedMapColor { get; set; }
    /// <summary>
    /// Excluded from JSON serialization.
    /// </summary>
    [JsonIgnore]
    public object[] CachedMapPath { get; set; }
    public (double xmin, double ymin, double xmax, double ymax)? CachedExtent { get; set; }

    public List<DateTime?> RunningDays { get; set; } = new List<DateTime?>();

    public List<RunDetail> RunDetail { get; set; } = new List<RunDetail>();

    public bool ShowStopTimes { get; set; } = true;

    public List<StopInfo> StopsInfo { get; set; } = new List<StopInfo>();

    [JsonIgnore]
    public StopInfo FirstStop => StopsInfo?.FirstOrDefault();

    [JsonIgnore]
    public StopInfo LastStop => StopsInfo?.LastOrDefault();

    /// <summary>
    /// For advanced runs whose first stop was shifted, the shift is taken back off. For example,
    /// 08:10 with StopTimeShiftedMinutes 10 gives 08:00. An empty RunDetail makes Min return null,
    /// and the first stop's time is used instead.
    /// </summary>
    [JsonIgnore]
    public DateTime? RunStartTime
    {
        get
        {
            if (IsAdvanced && FirstStop != null && FirstStop.StopTime != FirstStop.PlannedStopTime)
            {
                DateTime? firstLocationStopTime = RunDetail.Min(r => r.StopTime);

                // If both times are null, the result is built from default(DateTime), not null.
                return (firstLocationStopTime ?? FirstStop.StopTime).GetValueOrDefault().AddMinutes(FirstStop.StopTimeShiftedMinutes * -1);
            }

            return RunDetail.Min(r => r.StopTime) ?? FirstStop?.StopTime;
        }
    }

    /// <summary>
    /// Mirrors RunStartTime for non-advanced runs, adding the shift instead. For example, 08:00
    /// with 10 minutes gives 08:10.
    /// </summary>
    [JsonIgnore]
    public DateTime? RunStartTimeShifted
    {
        get
        {
            if (!IsAdvanced && FirstStop != null && FirstStop.StopTime != FirstStop.PlannedStopTime)
            {
                DateTime? firstLocationStopTime = RunDetail.Min(r => r.StopTime);

                return (firstLocationStopTime ?? FirstStop.StopTime).GetValueOrDefault().AddMinutes(FirstStop.StopTimeShiftedMinutes);
            }

            return RunDetail.Min(r => r.StopTime) ?? FirstStop?.StopTime;
        }
    }

    /// <summary>
    /// Same rule as RunStartTime, using the latest RunDetail time and the last stop.
    /// </summary>
    [JsonIgnore]
    public DateTime? RunEndTime
    {
        get
        {
            if (IsAdvanced && LastStop != null && LastStop.StopTime != LastStop.PlannedStopTime)
            {
                DateTime? lastLocationStopTime = RunDetail.Max(r => r.StopTime);
            
                return (lastLocationStopTime ?? LastStop.StopTime).GetValueOrDefault().AddMinutes(LastStop.StopTimeShiftedMinutes * -1);
            }

            return RunDetail.Max(r => r.StopTime) ?? LastStop?.StopTime;
        }
    }

    /// <summary>
    /// Same rule as RunStartTimeShifted, using the latest RunDetail time and the last stop.
    /// </summary>
    [JsonIgnore]
    public DateTime? RunEndTimeShifted
    {
        get
        {
            if (!IsAdvanced && LastStop != null && LastStop.StopTime != LastStop.PlannedStopTime)
            {
                DateTime? lastLocationStopTime = RunDetail.Max(r => r.StopTime);

                return (lastLocationStopTime ?? LastStop.StopTime).GetValueOrDefault().AddMinutes(LastStop.StopTimeShiftedMinutes);
            }

            return RunDetail.Max(r => r.StopTime) ?? LastStop?.StopTime;
        }
    }
}
