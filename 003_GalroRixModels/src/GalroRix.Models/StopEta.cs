namespace GalroRix.Models;

/// <summary>
/// Eta Uniqiue Id.
/// </summary>
public class StopEta
{
    /// <summary>
    /// Primary key.
    /// </summary>
    public Guid EtaUniqueId { get; set; }

    /// <summary>
    /// Run Id for this stop, only needed when dealing with enrollment stops.
    /// </summary>
    public int RunId { get; set; }

    /// <summary>
    /// Run Name the stop is associated with.
    /// </summary>
    public string RunName { get;set; }

    /// <summary>
    /// Stop Id.
    /// </summary>
    public int StopId { get; set; }

    /// <summary>
    /// Stop name.
    /// </summary>
    public string StopName { get; set; }

    /// <summary>
    /// Student Ids.
    /// </summary>
    public List<int> StudentIds { get; set; } = new();

    /// <summary>
    /// Vehicle Id.
    /// </summary>
    public string VehicleUniqueId { get; set; }

    /// <summary>
    /// Initial Planned Time.
    /// </summary>
    public DateTime PlannedTime { get; set; }

    /// <summary>
    /// Eta as of Creation.
    /// </summary>
    public DateTime Eta { get; set; }

    /// <summary>
    /// Created Date and Time.
    /// </summary>
    public DateTime CreatedTime { get; set; }

    /// <summary>
    /// Arrival status default none
    /// </summary>
    public ArrivalStatus ArrivalStatus { get; set; }

    /// <summary>
    /// Can Prompt for Review
    /// </summary>
    public bool CanPromptForReview {get; set; }
}
