namespace GalroRix.Shared.Extensions;

/// <summary>
/// A point on the map in degrees.
/// </summary>
public struct CoordinateEntity
{
    public CoordinateEntity(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public double Latitude { get; set; }

    public double Longitude { get; set; }
}
