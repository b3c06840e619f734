/*
 * Stop type codes; Unknown is zero and is therefore the default for unset fields.
 */
namespace GalroRix.Models
{
    public enum TransportationSearchStopType
    {
        Unknown = 0,
        Student = 1,
        School = 2,
        TransferPickup = 3,
        TransferDropoff = 4
    }
}
