namespace GalroRix.Shared.Interfaces;

using GalroRix.Shared.Services;

/// <summary>
/// Interface to Browser related calls.
/// </summary>
public interface IBrowserService {
    /// <summary>
    /// Get the browser dimensions.
    /// </summary>
    ValueTask<BrowserDimension> GetDimensions ();
}
