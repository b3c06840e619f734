/*
 * Holds a line geometry to animate, an integer position, and last update time.
 */
using NetTopologySuite.Geometries;

namespace GalroRix.Shared.Models;

public class BusAnimationState
{
    public LineString? CurrentLineStringToAnimate { get; set; }

    public int LastPosition { get; set; }

    public DateTime? BusPositionLastUpdate { get; set; }
}
