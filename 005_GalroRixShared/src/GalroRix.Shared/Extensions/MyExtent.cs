namespace GalroRix.Shared.Extensions;

/// <summary>
/// The bounds of the points read into it (a missing point, 0,0, is left out); all zero while empty.
/// </summary>
public class MyExtent
{
    public MyExtent()
    {
    }

    public MyExtent(double latitude, double longitude)
    {
        ReadLatLon(latitude, longitude);
    }

    public MyExtent(double latitude1, double longitude1, double latitude2, double longitude2)
    {
        ReadLatLon(latitude1, longitude1);
        ReadLatLon(latitude2, longitude2);
    }

    public double MinLatitude { get; set; }

    public double MinLongitude { get; set; }

    public double MaxLatitude { get; set; }

    public double MaxLongitude { get; set; }

    private bool IsEmpty => MinLatitude == 0.0 && MinLongitude == 0.0 && MaxLatitude == 0.0 && MaxLongitude == 0.0;

    public void ReadLatLon(double latitude, double longitude)
    {
        // Callers read missing coordinates as 0,0 (GetValueOrDefault): no such point widens the extent.
        if (latitude == 0.0 && longitude == 0.0)
        {
            return;
        }

        if (IsEmpty)
        {
            MinLatitude = MaxLatitude = latitude;
            MinLongitude = MaxLongitude = longitude;
            return;
        }

        MinLatitude = Math.Min(MinLatitude, latitude);
        MaxLatitude = Math.Max(MaxLatitude, latitude);
        MinLongitude = Math.Min(MinLongitude, longitude);
        MaxLongitude = Math.Max(MaxLongitude, longitude);
    }

    public void ReadLonLat(double longitude, double latitude) => ReadLatLon(latitude, longitude);

    public CoordinateEntity GetCenter()
        => new CoordinateEntity((MinLatitude + MaxLatitude) / 2, (MinLongitude + MaxLongitude) / 2);
}
