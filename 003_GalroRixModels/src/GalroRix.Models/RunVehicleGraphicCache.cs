namespace GalroRix.Models;

/// <summary>
/// Cache of Run Vehicle Graphics.
/// </summary>
public class RunVehicleGraphicCache
{
    /// <summary>
    /// List of <see cref="RunVehicleGraphic"/>.
    /// </summary>
    public List<RunVehicleGraphic> Cache { get; private set; } = new();

    /// <summary>
    /// Purges stale items from cache.
    /// </summary>
    public void PurgeStaleItems()
    {
        // Removes every entry whose KeepCached is false, meaning entries not re-flagged since the
        // last FlagAllCached(false).
        Cache.RemoveAll(x => !x.KeepCached);
    }

    /// <summary>
    /// Bulk updates KeepCached value for all graphincs.
    /// </summary>
    /// <param name="value"></param>
    public void FlagAllCached(bool value)
    {
        // Setting false before a round of AddOrUpdate calls lets PurgeStaleItems drop every
        // vehicle that round did not touch.
        for (var i = 0; i < Cache.Count; i++)
            Cache[i].KeepCached = value;
    }

    /// <summary>
    /// Gets all cached <see cref="RunVehicleGraphic"/>.
    /// </summary>
    /// <returns></returns>
    public List<Guid> GetCachedGraphics()
    {
        return Cache.Where(x => x.KeepCached == true).Select(x => x.GraphicId).ToList();
    }

    /// <summary>
    /// Finds <see cref="RunVehicleGraphic"/> by VehicleId.
    /// </summary>
    /// <param name="VehicleId"></param>
    /// <returns></returns>
    public RunVehicleGraphic FindByRunVehicle(string VehicleId)
    {
        foreach (RunVehicleGraphic runVehicleGraphic in Cache)
        {
            if (runVehicleGraphic.VehicleId == VehicleId)
                return runVehicleGraphic;
        }

        // Null when no entry matches, so callers must check before use.
        return null;
    }

    /// <summary>
    /// Returns the index of the first match, or -1 when no entry has this VehicleId.
    /// </summary>
    public int FindIndexByRunVehicle(string VehicleId)
    {
        int index = -1;
        for (var i = 0; i < Cache.Count; i++)
        {
            if (Cache[i].VehicleId == VehicleId)
            {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// An existing entry keeps its original GraphicId, and the passed one is ignored. A new entry
    /// starts with KeepCached true by default.
    /// </summary>
    public void AddOrUpdate(string VehicleId, Guid GraphicId, int LocationHash, string MarkerName)
    {
        //see if vehicle id matches
        int runVehicleIdIndex = FindIndexByRunVehicle(VehicleId);

        //we found matching vehicle, update hash and marker
        if (runVehicleIdIndex >= 0)
        {
            Cache[runVehicleIdIndex].LocationHash = LocationHash;
            Cache[runVehicleIdIndex].MarkerName = MarkerName;
            Cache[runVehicleIdIndex].KeepCached = true;
        }
        else
        {
            Cache.Add(new RunVehicleGraphic { VehicleId = VehicleId, GraphicId = GraphicId, LocationHash = LocationHash, MarkerName = MarkerName });
        }
    }
}
