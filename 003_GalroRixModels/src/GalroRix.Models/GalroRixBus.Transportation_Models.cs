/*
 * Defines the transportation search exchange. A request names a student by local or external ID
 * and gives a date, a minimum distance and an optional dry-run flag. A result nests run results,
 * each holding its direction and an ordered list of stop results with times and distances, plus a
 * bounding box. Point and path geometry types map to lowercase JSON names (x, y, paths,
 * spatialReference). The path geometry type defines its own value equality, and its == operator
 * and Equals overloads all lead to the typed Equals.
 */
namespace GalroRix.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

public partial class TransportationSearchResult
{
	public required bool GetSearchRunsByAddress { get; set; } = false;

	public required long ResultID { get; set; }

	public required long StudentID { get; set; }

	public required DateOnly NextScheduledDistributionDate { get; set; }

	public required IReadOnlyList<TransportationSearchRunResult> TransportationSearchRunResults { get; set; }
	public required bool IsAccurate { get; set; } = true;
	public required BoundingBox BoundingBox { get; set; }
}

public partial class TransportationSearchRunResult
{
	public required long RunId { get; set; }

	public required string RouteName { get; set; }

	public required string ProviderName { get; set; }

	public required bool Inbound { get; set; }

	public required long? ActualBusID { get; set; }

	public required IReadOnlyList<TransportationSearchStopResult> TransportationSearchStopResults { get; set; }

	public required TransportationSearchRunDirection InboundOrOutbound { get; set; }
}

public partial class TransportationSearchStopResult
{
	public required long StopNumStart { get; set; }
	public required string StopTypeStart { get; set; }

	public required string StopTypeDescriptionStart { get; set; }

	public required string? StopNameStart { get; set; }

	public required string? StopAddrStart { get; set; }

	public required string? StopStartMinuteStr { get; set; }

	public required int? StopTimeStartMin { get; set; }
	public required int? StopTimeInMin { get; set; }

	public required int? StopTimeOut { get; set; }
	public required double DistanceFromStop { get; set; }

	public required int? SortIndex { get; set; }
	public required long? ActualStaticStopId { get; set; }
}

public partial class TransportationSearchRequest
{
	public long? StudentId { get; set; }

	public long? ExternalStudentId { get; set; }
	public DateOnly InputDate { get; set; }
	public bool ReturningAll { get; set; }

	/// <summary>
	/// When the caller does not set it, the minimum distance defaults to 483 meters.
	/// </summary>
	public int? MinDistanceMeters { get; set; } = 483;

	/// Flag on whether is should call the endpoint or be a dry run
	public bool? DryRun { get; set; }
}

public partial class TransportationSearchRunDirection
{
	public required TransportationSearchStopType TransportationSearchStopTypeStart { get; set; }
	public required TransportationSearchStopType TransportationSearchStopTypeEnd { get; set; }
}

/// <summary>
/// Every member has an explicit number, so reordering members leaves stored and serialized values
/// unchanged; Unknown sits apart at 99.
/// </summary>
public enum TransportationSearchStopType
{
	PController = 1,
	Home = 2,
	SamePick = 3,
	SameDrop = 4,
	School = 5,
	ProximityPick = 6,
	ProximityDrop = 7,
	Center = 8,
	Depot = 9,
	Param = 10,
	HomeStop = 11,
	FiftyFeet = 12,
	Wings = 13,
	ChestNut = 14,
	Parent = 15,
	ProximityHome = 16,
	ProximityWings = 17,
	Unknown = 99
}

public partial class TransportationSearchPoint
{
	[JsonPropertyName("x")]
	public double X { get; set; }

	[JsonPropertyName("y")]
	public double Y { get; set; }

	[JsonPropertyName("spatialReference")]
	public TransportationSearchSpatialReference? SpatialReference { get; set; }
}

public partial class TransportationSearchSpatialReference
{
	/// <summary>
	/// The WKID, or Well-Known ID, of the spatial reference for client feature geometry.
	/// </summary>
	public long? Wkid { get; set; }
}

public partial class TransportationSearchPointGeometry
{
	[JsonPropertyName("geometry")]
	public TransportationSearchPoint? Geometry { get; set; }
}

public partial class TransportationSearchPathGeometry
{
	[JsonPropertyName("geometry")]
	public TransportationSearchGeometry? Geometry { get; set; }
}

public partial class TransportationSearchGeometry : IEquatable<TransportationSearchGeometry?>
{
	[JsonPropertyName("paths")]
	public List<List<List<double>>>? Paths { get; set; }

	[JsonPropertyName("spatialReference")]
	public TransportationSearchSpatialReference? SpatialReference { get; set; }

	/// <summary>
	/// Null is never equal and the same instance always is. If either side has an empty, non-null
	/// path list, the result is true whatever the other side holds. A null Paths does not count as
	/// empty, because null == 0 is false. Otherwise the paths must match element by element, and
	/// this side's SpatialReference must be non-null and equal to the other's through its Equals.
	/// As a result, two distinct instances that both have null Paths compare unequal.
	/// </summary>
	public bool Equals(TransportationSearchGeometry? other)
	{
		if (other is null)
		{
			return false;
		}

		if (ReferenceEquals(this, other))
		{
			return true;
		}

		return Paths?.Count == 0 || other.Paths?.Count == 0
			? true
			: PathsEqual(Paths, other.Paths) && SpatialReference?.Equals(other.SpatialReference) == true;
	}

	/// <summary>
	/// Paths are nested as path, then point, then coordinate values. Counts must match at the first
	/// two levels, and each point is compared with SequenceEqual using exact double equality. For
	/// example, [[[1,2]]] matches [[[1,2]]] but not [[[1,2.0000001]]] or [[[1,2,0]]].
	/// </summary>
	private static bool PathsEqual(List<List<List<double>>>? left, List<List<List<double>>>? right)
	{
		if (left is null || right is null)
		{
			return false;
		}

		return left.Count == right.Count
			&& left.Zip(right).All(p => p.First.Count == p.Second.Count
				&& p.First.Zip(p.Second).All(q => q.First.SequenceEqual(q.Second)));
	}

	public override bool Equals(object? obj)
	{
		return Equals(obj as TransportationSearchGeometry);
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(Paths, SpatialReference);
	}

	public static bool operator ==(TransportationSearchGeometry? left, TransportationSearchGeometry? right)
	{
		// The default comparer returns true when both sides are null and false when only one is;
		// otherwise it calls the typed Equals.
		return EqualityComparer<TransportationSearchGeometry>.Default.Equals(left, right);
	}

	public static bool operator !=(TransportationSearchGeometry? left, TransportationSearchGeometry? right)
	{
		return !(left == right);
	}
}
