/*
 * Holds a minutes value and a status code for a run, plus flags for updating its first and last
 * stop.
 */
namespace GalroRix.Models;

public class EtaCache
{
    public int RunId { get; set; }
    public int EtaStatus { get; set; }
    public int Minutes { get; set; }
    public bool UpdateFirstStop { get; set; }
    public bool UpdateLastStop { get; set; }
}
