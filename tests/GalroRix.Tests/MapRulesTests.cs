using System.Text.Json;
using GalroRix.Models;
using GalroRix.Shared.Extensions;
using NetTopologySuite.Geometries;

namespace GalroRix.Tests;

// The map rules the bus location and the transportation search rest on (RunInfoExtensions, MyExtent, CommonExtensions).
public class MapRulesTests
{
    private const double MetersPerDegreeOfLatitude = 6371000 * Math.PI / 180; // ≈ 111.2 km
    /// <summary>
    /// This is the base point from which the feet helpers offset.
    /// </summary>
    private const double Lat = 39.70, Lon = -89.60;

    /// <summary>The latitude the given number of feet north of <see cref="Lat"/>.</summary>
    private static double FeetNorth(double feet) => Lat + (feet * 0.3048 / MetersPerDegreeOfLatitude);

    /// <summary>The longitude the given number of feet east of <see cref="Lon"/> (at latitude <paramref name="latitude"/>).</summary>
    private static double FeetEast(double feet, double latitude) => Lon + (feet * 0.3048 / (MetersPerDegreeOfLatitude * Math.Cos(latitude * Math.PI / 180)));

    [Theory] // points are (x: longitude, y: latitude)
    [InlineData(0, 60, 1, 60, 55_597)]    // one degree of longitude shrinks with the latitude
    public void DistanceInMeters_IsTheGreatCircleDistance(double lon1, double lat1, double lon2, double lat2, double meters)
        => Assert.Equal(meters, new Point(lon1, lat1).DistanceInMeters(new Point(lon2, lat2)), 1.0);

    [Theory]
    [InlineData(-1, 0, 270)]  // west: in [0, 360), not -90
    public void HeadingBetweenPoints_IsTheBearingClockwiseFromNorth(double lon, double lat, double heading)
        => Assert.Equal(heading, new Coordinate(0, 0).HeadingBetweenPoints(new Coordinate(lon, lat)), 6);

    [Theory]
    [InlineData("", 140, true)]      // a stop: within 150 ft
    [InlineData("", 160, false)]
    [InlineData("Cedar Creek Elementary", 900, true)]  // a school: within 1000 ft
    [InlineData(null, 0, false)]     // a run without stops
    public void IsNearAStop_IsWithin150FeetOfAStopOr1000FeetOfASchool(string? stopName, double feet, bool near)
    {
        // A null name builds a run with no stops at all.
        var run = new RunInfo { StopsInfo = stopName is null ? [] : [new StopInfo { StopLat = Lat, StopLong = Lon, LocationName = stopName }] };

        // The point is due north of the stop, on the same longitude.
        Assert.Equal(near, run.IsNearAStop(Lon, FeetNorth(feet)));
    }

    [Fact]
    public void BuildPath_JoinsTheDirectionLinesByStopThenDirectionSequence()
    {
        // The details are given out of order on purpose. BuildPath must sort by RunStopSeq and
        // then by DirectionSeq.
        var run = new RunInfo
        {
            RunDetail =
            [
                new RunDetail { RunStopSeq = 2, DirectionSeq = 1, DirectionGeomLine = "LINESTRING (5 50, 6 60)" },
                new RunDetail { RunStopSeq = 1, DirectionSeq = 2, DirectionGeomLine = "LINESTRING (3 30, 4 40)" },
                new RunDetail { RunStopSeq = 1, DirectionSeq = 1, DirectionGeomLine = "LINESTRING (1 10, 2 20)" }
            ]
        };

        // Each point is WKT "x y", kept as [longitude, latitude].
        Assert.Equal([[1, 10], [2, 20], [3, 30], [4, 40], [5, 50], [6, 60]], run.BuildPath()); // [longitude, latitude]
        Assert.True(run.HasPath());
    }

    [Theory]
    [InlineData(100, 350.0, 2, 0)]     // heading nearly north, as the line runs (350 and 0 are 10 degrees apart)
    [InlineData(100, 180.0, null, -1)] // heading against the line
    [InlineData(200, null, null, -1)]  // beyond 150 ft
    public void GetClosestDirection_IsTheDirectionWithin150FeetHeadingTheBusesWay(double feetEast, double? heading, int? directionId, int index)
    {
        // Two directions running north; the bus is east of the end of the second one.
        var end = FeetNorth(400);
        var run = new RunInfo
        {
            RunDetail =
            [
                new RunDetail { DirectionId = 1, DirectionGeomLine = FormattableString.Invariant($"LINESTRING ({Lon} {Lat}, {Lon} {FeetNorth(200)})") },
                new RunDetail { DirectionId = 2, DirectionGeomLine = FormattableString.Invariant($"LINESTRING ({Lon} {FeetNorth(200)}, {Lon} {end})") }
            ]
        };

        var (detail, directionIndex, _) = run.GetClosestDirection(FeetEast(feetEast, end), end, heading);

        Assert.Equal(directionId, detail?.DirectionId);
        // An index of -1 means no direction qualified, with a null detail.
        Assert.Equal(index, directionIndex);
    }

    [Fact]
    public void GetRunColor_IsGreyWhenRunPathsAreHiddenAndTheSameForTheSameRun()
    {
        // When paths are hidden, every run is grey whatever its id.
        Assert.Equal("#b2b2b2", new RunInfo { RunId = 987_001 }.GetRunColor(new DistrictConfiguration { RunPathVisible = false }));

        var shown = new DistrictConfiguration { RunPathVisible = true };
        // The colour depends only on the run, so two objects with the same RunId get the same
        // colour.
        Assert.Equal(new RunInfo { RunId = 987_002 }.GetRunColor(shown), new RunInfo { RunId = 987_002 }.GetRunColor(shown));
    }

    [Fact]
    public void MyExtent_WidensOverItsPointsLeavingOutMissingOnesAndSurvivesItsJsonStore()
    {
        var extent = new MyExtent();
        extent.ReadLatLon(39.70, -89.61);
        extent.ReadLatLon(0, 0); // a stop without coordinates
        // ReadLonLat takes the longitude first.
        extent.ReadLonLat(-89.59, 39.72);

        Assert.Equal((39.70, -89.61, 39.72, -89.59), (extent.MinLatitude, extent.MinLongitude, extent.MaxLatitude, extent.MaxLongitude));
        // The centre is the midpoint of the extent: (39.70 + 39.72) / 2 = 39.71 and (-89.61 +
        // -89.59) / 2 = -89.60.
        Assert.Equal(39.71, extent.GetCenter().Latitude, 9);
        Assert.Equal(-89.60, extent.GetCenter().Longitude, 9);
        Assert.Equivalent(extent, JsonSerializer.Deserialize<MyExtent>(JsonSerializer.Serialize(extent)), strict: true); // saved as MAP_LAST_EXTENT
    }

    [Theory]
    [InlineData(90, 0, 0.011689)]       // 1000 m east: more degrees of longitude at 39.7° north
    public void GetOffsetPoint_MovesTheDistanceAlongTheBearing(double bearing, double latitudeChange, double longitudeChange)
    {
        var offset = new CoordinateEntity(Lat, Lon).GetOffsetPoint(bearing, 1000);

        // A tolerance of 1e-6 degrees is about 0.11 m.
        Assert.Equal(Lat + latitudeChange, offset.Latitude, 1e-6);
        Assert.Equal(Lon + longitudeChange, offset.Longitude, 1e-6);
    }
}
