/*
 * Holds a located address with street parts defaulting to empty, a score, and both X and Y and
 * latitude and longitude coordinates.
 */
namespace GalroRix.Models;

public class LocatedAddress
{
    public string Address { get; set; } = string.Empty;
    public string StreetName { get; set; } = string.Empty;
    public string SuffixType { get; set; } = string.Empty;
    public double Score { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public double Latitude { get; set; }
    public double Longitude { get; set; }
}
