namespace MapBox.Blazor.Interfaces;

/// <summary>
/// A GeoJSON geometry (point, line string...).
/// </summary>
public interface IMapBoxGeoJsonType
{
}
