namespace GalroRix.Shared.Interfaces;

using GalroRix.Models;

/// <summary>
/// Provides access to Grade Service.
/// </summary>
public interface IGradeServiceRemove {
    /// <summary>
    /// Gets the list of grades.
    /// </summary>
    /// <returns>Returns the list of grades or errors.</returns>
    ValueTask<(ErrorCodes ErrorCode, List<Grade>? Data)> GetGradesAsync ();
}
