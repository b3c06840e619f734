/*
 * Links a run and a location to a list of untyped transfer entries.
 */
namespace GalroRix.Models;

public class TransportationSearchTransfer
{
    public int RunId { get; set; }
    public int LocationId { get; set; }
    public List<dynamic> Transfers { get; set; } = [];
}
