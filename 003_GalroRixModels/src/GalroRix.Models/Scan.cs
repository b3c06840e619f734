namespace GalroRix.Models;

/// <summary>
/// Student Scan Data.
/// </summary>
public class Scan
{
    /// <summary>
    /// Scan Student Id.
    /// </summary>
    public int StudentId { get; set; }

    /// <summary>
    /// Id of where the scan occurred.
    /// </summary>
    public string ScanLocation { get; set; }

    /// <summary>
    /// Scan Stop Latitude.
    /// </summary>
    public decimal StopLatitude { get; set; }

    /// <summary>
    /// Scan Stop Longitude.
    /// </summary>
    public decimal StopLongitude { get; set; }

    /// <summary>
    /// Scan Asset Unique ID.
    /// </summary>
    public string AssetUniqueId { get; set; }

    /// <summary>
    /// Scan Date and Time.
    /// </summary>
    public DateTime ScanDateTime { get; set; }
}
