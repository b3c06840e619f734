namespace GalroRix.Shared.Interfaces;

using GalroRix.Models;

/// <summary>
/// Provides forms related services.
/// </summary>
public interface IFormService {
    /// <summary>
    /// Gets forms.
    /// </summary>
    /// <param name="skipCache">Whether cache will be skipped</param>
    /// <returns>List of forms</returns>
    ValueTask<IList<Form>> GetFormsAsync (bool skipCache = false);

    /// <summary>
    /// Gets form responses.
    /// </summary>
    /// <param name="skipCache">Whether cache will be skipped</param>
    /// <returns>List of form responses</returns>
    ValueTask<IList<FormResponse>> GetFormResponsesAsync (bool skipCache = false);

    /// <summary>
    /// Sends form response.
    /// </summary>
    /// <param name="formResponse">FormResponse data.</param>
    /// <returns>True if successful, false otherwise.</returns>
    ValueTask<bool> SendFormResponseAsync (FormResponse formResponse);

    /// <summary>
    /// Sends a public form response.
    /// </summary>
    /// <param name="publicGuid">Public form GUID.</param>
    /// <param name="formResponse">FormResponse data.</param>
    /// <param name="userAuthenticated">Whether the user is authenticated.</param>
    /// <param name="districtGuid">District GUID (required when user is not authenticated).</param>
    /// <returns>True if successful, false otherwise.</returns>
    ValueTask<bool> SendPublicFormResponseAsync (Guid publicGuid, FormResponse formResponse, bool userAuthenticated = false, string districtGuid = "");

    /// <summary>
    /// Checks if a form is public by attempting to get it with its district GUID.
    /// </summary>
    /// <param name="publicGuid">Public form GUID.</param>
    /// <param name="districtGuid">District GUID.</param>
    /// <returns>True if form is public, false otherwise.</returns>
    ValueTask<bool> IsFormPublicAsync (Guid publicGuid, string districtGuid = "");

    /// <summary>
    /// Clears form cache.
    /// </summary>
    /// <returns>Awaitable task.</returns>
    Task ClearFormsAsync ();

    /// <summary>
    /// Clears form response cache.
    /// </summary>
    /// <returns>Awaitable task.</returns>
    Task ClearFormResponsesAsync ();
}
