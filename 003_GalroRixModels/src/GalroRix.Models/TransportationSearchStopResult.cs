namespace GalroRix.Models;

/// <summary>
/// Summary of a run used to populate Transportation Search Visualization.
/// </summary>
public class TransportationSearchStopResult : StopInfo
{
    /// <summary>
    /// Run Id.
    /// </summary>
    public int RunId { get; set; }
    /// <summary>
    /// Name of the run.
    /// </summary>
    public string RunName { get; set; } = string.Empty;
    /// <summary>
    /// Driver Name.
    /// </summary>
    public string Driver { get; set; } = string.Empty;
    /// <summary>
    /// Stop Duration.
    /// </summary>
    public string Duration { get; set; } = string.Empty;
    /// <summary>
    /// Run Duration for student.
    /// </summary>
    public string RunDurationForStudent { get; set; } = string.Empty;
    /// <summary>
    /// Formatted Duration for student.
    /// </summary>
    public string FormattedDurationForStudent { get; set; } = string.Empty;
    /// <summary>
    /// Wait Duration for student.
    /// </summary>
    public string WaitDurationForStudent { get; set; } = string.Empty;
    /// <summary>
    /// Is Student Stop.
    /// </summary>
    public bool IsStudentStop { get; set; }
    /// <summary>
    /// Transfer number.
    /// </summary>
    public int TransferNumber { get; set; }
    /// <summary>
    /// Transportation Search Stop Type.
    /// </summary>
    public TransportationSearchStopType StopType { get; set; }
}
