using GalroRix.Models;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Models;

namespace GalroRix.Shared.Interfaces;

/// <summary>
/// Implements bus state service.
/// </summary>
public interface IAvlStateService {
    /// <summary>
    /// Determines whether there are any updates.
    /// </summary>
    bool HasUpdate ();
    /// <summary>
    /// Determines whether there are any updates.
    /// </summary>
    /// <param name="someTime">A Timestamp to compare against.</param>
    bool HasUpdate (DateTime someTime);
    /// <summary>
    /// Get last known location for a vehicle.
    /// </summary>
    /// <param name="busNumber">Vehicle identifier.</param>
    /// <param name="IsRunning">If the bus is running then last known stop IDS are ignored </param>
    BusLocationState GetLastLocation (string busNumber, bool IsRunning);

    /// <summary>
    /// Refresh AVL data using the specified busNumber.
    /// </summary>
    ValueTask<List<BusLocationState>> RefreshBusLocationList (IEnumerable<string> busNumbers);
    /// <summary>
    /// Get current bus states.
    /// </summary>
    IList<BusLocationState> GetBusLocationStates ();
}
