namespace GalroRix.Models;

/// <summary>
/// Map Run Graphic.
/// </summary>
public class RunVehicleGraphic
{
    /// <summary>
    /// Run Id.
    /// </summary>
    public int RunId { get; set; }

    /// <summary>
    /// Vehicle Id the run is assigned to.
    /// </summary>
    public string VehicleId { get; set; } = string.Empty;

    /// <summary>
    /// Graphic Id that represents the route path being drawn on the map.
    /// </summary>
    public Guid GraphicId { get; set; }

    /// <summary>
    /// Hash point of location data.
    /// </summary>
    public int LocationHash { get; set; }

    /// <summary>
    /// Bus marker to display on map.
    /// </summary>
    public string MarkerName { get; set; } = string.Empty;

    /// <summary>
    /// Allows to specify data to purge from cache.
    /// </summary>
    public bool KeepCached { get; set; } = true;
}
