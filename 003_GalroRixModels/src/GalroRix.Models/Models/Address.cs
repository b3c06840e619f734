/*
 * Holds a postal address with optional coordinates. Equality and hashing use only the six text
 * parts, so two addresses that differ only in Latitude or Longitude count as equal.
 */
#nullable enable
namespace GalroRix.Models;

public struct Address
{
    public string? AddrLine1 { get; set; }
    public string? AddrLine2 { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Zip { get; set; }
    public string? Country { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }

    /// <summary>
    /// Null parts print as empty text but keep their separating space, so a sparse address has
    /// leading, doubled or trailing spaces.
    /// </summary>
    public override string ToString() => $"{AddrLine1} {AddrLine2} {City} {State} {Zip} {Country}";

    public override int GetHashCode() =>
        HashCode.Combine(AddrLine1, AddrLine2, City, State, Zip, Country);

    public override bool Equals(object? obj) => obj is Address a
                                              && AddrLine1 == a.AddrLine1
                                              && AddrLine2 == a.AddrLine2
                                              && City == a.City
                                              && State == a.State
                                              && Zip == a.Zip
                                              && Country == a.Country;
}
