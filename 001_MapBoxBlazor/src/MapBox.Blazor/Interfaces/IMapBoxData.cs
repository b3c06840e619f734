namespace MapBox.Blazor.Interfaces;

/// <summary>
/// GeoJSON data a source holds (a feature or a feature collection).
/// </summary>
public interface IMapBoxData
{
}
