/*
 * Arrival states with explicit values; NormalArrival is zero, so it is the default value.
 */
namespace GalroRix.Models
{
    public enum ArrivalStatus
    {
        NormalArrival = 0,
        ForcedArrival = 1,
        ImplicitArrival = 2,
        NotArrived = 3,
        AtStop = 4,
    };
}
