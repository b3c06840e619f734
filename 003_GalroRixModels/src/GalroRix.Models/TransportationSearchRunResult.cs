namespace GalroRix.Models;

/// <summary>
/// Transportation Search Run Result containing <see cref="RunInfo"/> and additional properties.
/// </summary>
public class TransportationSearchRunResult : RunInfo
{
    /// <summary>
    /// Run Id.
    /// </summary>
    public int Id { get; set; }
    /// <summary>
    /// Run Stop Time.
    /// </summary>
    public DateTime StopTime { get; set; }
    /// <summary>
    /// Vehicle Ids available that run.
    /// </summary>
    public List<string>? Vehicles { get; set; } = new();
    /// <summary>
    /// Vehicle Id.
    /// </summary>
    public int? VehicleId { get; set; }
    /// <summary>
    /// Total Duration of the run.
    /// </summary>
    public string TotalDuration { get; set; } = string.Empty;
    /// <summary>
    /// Run has transfers.
    /// </summary>
    public bool HasTransfer { get; set; }
    /// <summary>
    /// Walking distance from the Location to this run in ft.
    /// </summary>
    public decimal? Distance { get; set; }
    /// <summary>
    /// List of <see cref="TransportationSearchStopResult"/>.
    /// </summary>
    public List<TransportationSearchStopResult> Stops { get; set; } = new();
    /// <summary>
    /// Run Direction
    /// </summary>
    public TransportationSearchRunDirection RunDirection { get; set; }
    /// <summary>
    /// GEOJson Geometries.
    /// </summary>
    public List<TransportationSearchGeometry> Geometries { get; set; } = [];
}
