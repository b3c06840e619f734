namespace MapBox.Blazor.Interfaces;

/// <summary>
/// The layout properties of a layer (icon or line layout).
/// </summary>
public interface IMapBoxLayerLayout
{
}
