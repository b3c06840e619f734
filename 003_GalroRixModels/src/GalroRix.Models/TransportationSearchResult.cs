/*
 * One location's search result, holding its runs and distance.
 */
namespace GalroRix.Models;

public class TransportationSearchResult : ICloneable
{
    public List<TransportationSearchRunResult> Runs { get; set; } = new();
    public int LocationId { get; set; }
    public string LocationName { get; set; }
    public string LocationAddress { get; set; }
    public decimal? Distance { get; set; }

    /// <summary>
    /// Shallow copy: the clone shares the same Runs list object with the source.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
