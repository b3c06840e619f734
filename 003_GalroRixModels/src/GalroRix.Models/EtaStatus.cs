/*
 * ETA status codes with explicit values; NoStatus is zero, so an unset field reads as NoStatus.
 */
namespace GalroRix.Models
{
    public enum EtaStatus
    {
        NoStatus = 0,
        NotActive = 1,
        NoVehicleLocation = 2,
        NoStopLocation = 3,
        VehiclePastStop = 4,
        VehicleOffRun = 5,
        Early = 6,
        Late = 7,
        OnTime = 8,
        Completed = 9
    }
}
