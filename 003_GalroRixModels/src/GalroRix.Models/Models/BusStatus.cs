/*
 * Records one position report for a vehicle: its location, heading and speed at LogTime, and its
 * distances to a closest direction and to start and end points.
 */
using System;

namespace GalroRix.Models;

public class BusStatus
{
    public int? AssetId { get; set; }

    public string AssetUniqueId { get; set; }

    public DateTime? LogTime { get; set; }

    public decimal? Latitude { get; set; }

    public decimal? Longitude { get; set; }

    public short? Heading { get; set; }

    public short? Speed { get; set; }

    public int? VendorId { get; set; }

    public string VisibleRunName { get; set; }

    public int? ClosestDirectionId { get; set; }

    public double? DistanceToClosestDirection { get; set; }

    public double? DistanceToStartPoint { get; set; }

    public double? DistanceToEndPoint { get; set; }

    /// <summary>
    /// Two reports are equal when AssetUniqueId, Heading, Latitude, Longitude and LogTime all
    /// match. Speed, the ids and the distances are ignored.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is BusStatus b
         && b.AssetUniqueId == this.AssetUniqueId
         && b.Heading == this.Heading
         && b.Latitude == this.Latitude
         && b.Longitude == this.Longitude
         && b.LogTime.Equals(this.LogTime))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Hashes the same five values that Equals compares, so equal reports hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode
            .Combine(this.AssetUniqueId,
                     this.Heading,
                     this.Latitude,
                     this.Longitude,
                     this.LogTime);
    }
}
