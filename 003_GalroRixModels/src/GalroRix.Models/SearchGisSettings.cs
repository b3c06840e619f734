using System.Text.Json.Serialization;

namespace GalroRix.Models;

/// <summary>
/// Search GIS Settings.
/// </summary>
public class SearchGisSettings
{
    /// <summary>
    /// Search radius for address search.
    /// </summary>
    public int SearchRadius { get; set; }

    /// <summary>
    /// Geo Coder Uris for address search.
    /// </summary>
    public List<string> GeoCoderUris { get; set; } = [];
}
