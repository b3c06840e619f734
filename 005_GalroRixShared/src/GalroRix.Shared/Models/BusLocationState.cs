using GalroRix.Shared.Extensions;

namespace GalroRix.Models;

/// <summary>
/// The last known state of a vehicle shown on the map.
/// </summary>
public class BusLocationState
{
    public BusLocationState()
    {
    }

    public BusLocationState(BusStatus busStatus)
    {
        VehicleId = busStatus.AssetUniqueId;
        VisibleRunName = busStatus.VisibleRunName;
        Location = new CoordinateEntity((double)busStatus.Latitude.GetValueOrDefault(), (double)busStatus.Longitude.GetValueOrDefault());
        Heading = busStatus.Heading.GetValueOrDefault();
        Speed = busStatus.Speed;
        AvlTimeStamp = busStatus.LogTime.GetValueOrDefault();
        LastUpdate = DateTime.UtcNow;
    }

    public string VehicleId { get; set; } = string.Empty;

    public string? VisibleRunName { get; set; }

    public CoordinateEntity Location { get; set; }

    public double Heading { get; set; }

    public short? Speed { get; set; }

    /// <summary>
    /// Time the district's AVL recorded the location.
    /// </summary>
    public DateTime AvlTimeStamp { get; set; }

    /// <summary>
    /// Time the app received the location.
    /// </summary>
    public DateTime LastUpdate { get; set; }

    public BusStatus ToBusStatus() => new()
    {
        AssetUniqueId = VehicleId,
        VisibleRunName = VisibleRunName,
        Latitude = (decimal)Location.Latitude,
        Longitude = (decimal)Location.Longitude,
        Heading = (short)Heading,
        Speed = Speed,
        LogTime = AvlTimeStamp,
    };
}
