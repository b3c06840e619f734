/*
 * Run direction codes; Unknown is zero, so it is the default value.
 */
namespace GalroRix.Models
{
    public enum TransportationSearchRunDirection
    {
        Unknown = 0,
        Inbound = 1,
        Outbound = 2
    }
}
