/*
 * Pairs a stop id with an optional sequence number, which the constructor sets together.
 */
namespace GalroRix.Models;

public struct EtaStopMap
{
    public int StopId { get; set; }
    public int? Seq { get; set; }

    public EtaStopMap(int stopId, int? seq)
    {
        this.StopId = stopId;
        this.Seq = seq;
    }
}
