namespace GalroRix.Shared.Interfaces;

using System.Threading.Tasks;

using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

using GalroRix.Models;

/// <summary>
/// Provides access to DistrictInformation.
/// </summary>
public interface IDistrictInformationService {
    /// <summary>
    /// District information.
    /// </summary>
    DistrictInformation DistrictInformation { get; }
    /// <summary>
    /// District configuration.
    /// </summary>
    DistrictConfiguration DistrictConfiguration { get; }
    /// <summary>
    /// Url of the proxy.
    /// </summary>
    string ProxyLocation { get; }
    /// <summary>
    /// Get current DistrictInformation.
    /// </summary>
    /// <param name="tokenProvider">Token provider.</param>
    ValueTask GetCurrentDistrictInformationAsync (IAccessTokenProvider tokenProvider);
    /// <summary>
    /// DistrictInformationChanged event.
    /// </summary>
    event EventHandler DistrictInformationChanged;
    /// <summary>
    /// Clear district information.
    /// </summary>
    ValueTask ClearDistrictInformationAsync ();
    /// <summary>
    /// Checks whether map features are enabled or not.
    /// </summary>
    bool IsMapFeaturesEnabled ();
    /// <summary>
    /// Checks whether bus should be visible on the map or not.
    /// </summary>
    bool ShouldBusBeVisible ();
    /// <summary>
    /// Whether forms are enabled or not.
    /// </summary>
    bool IsFormsEnabled ();
    /// <summary>
    /// Whether map is enabled or not at the district level.
    /// </summary>
    bool IsMapEnabled ();
    /// <summary>
    /// Whether OptOut (back) is enabled or not at the district level.
    /// </summary>
    bool IsOptOutEnabled ();
    /// <summary>
    /// Whether school search is enabled or not at the district level.
    /// </summary>
    bool IsSchoolSearchEnabled ();
    /// <summary>
    /// Whether Transportation search is enabled or not at the district level.
    /// </summary>
    bool IsTransportationSearchEnabled();
    /// <summary>
    /// Gets whether we want real-time AVL updates or not, based on district information.
    /// </summary>
    bool ShouldWeGetLiveAvlUpdates ();
    /// <summary>
    /// Gets whether whether to show the STOP or ETA feature.
    /// </summary>
    bool ShouldStopEtaBeVisible ();
    /// <summary>
    /// Gets whether ETA notifications are enabled or not.
    /// </summary>
    bool AreEtaNotificationsEnabled ();
}
