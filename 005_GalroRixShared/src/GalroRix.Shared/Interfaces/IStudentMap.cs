/*
 * Declares a map component that loads students and optional runs, filters what is shown by run
 * name, vehicle and student id, and adds, updates or removes buses individually.
 * ViewRenderedCallback gives the host a hook for rendering, and Latitude, Longitude and
 * ShowRunPathOverride are read-write.
 */
using Microsoft.AspNetCore.Components;
using GalroRix.Models;

namespace GalroRix.Shared.Interfaces;

public interface IStudentMap
{
    EventCallback ViewRenderedCallback { get; set; }
    double Latitude { get; set; }
    double Longitude { get; set; }
    bool ShowRunPathOverride { get; set; }
    void RefreshMap();
    ValueTask InitializeDataAsync(IList<MyRideStudent> students, IList<RunInfo>? runs = null, bool useLastExtent = true);
    ValueTask FilterDataAsync(List<string> visibleRunNames, List<string> vehicleIds, List<int> studentIds);
    ValueTask RemoveBusAsync(BusLocationState bus);
    ValueTask RemoveAllBusesAsync();
    ValueTask AddOrUpdateBusAsync(BusLocationState bus);
    ValueTask AddPointToMapAsync(double latitude, double longitude, string name, string extraDebugData = "");
}
