using Refit;

namespace GalroRix.Shared.Extensions;
/// <summary>
/// Extensions specifically for working with IApiResponse
/// </summary>
public static class ApiResponseExtensions
{
    /// <summary>
    /// Gets a deserialized ErrorCode at ApiResponse.Error.Content if possible.
    /// Returns default (0) otherwise.
    /// </summary>
    /// <param name="apiResponse"></param>
    public static ErrorCodes GetErrorCode(this IApiResponse apiResponse)
    {
        // Only an ApiException carries Content, so any other error type leaves responseString null
        // and returns default below.
        var responseString = (apiResponse.Error as ApiException)?.Content;
        if (apiResponse is not null && apiResponse.IsSuccessStatusCode && apiResponse.Error is null || string.IsNullOrEmpty(responseString))
        {
            return default;
        }

        // A failed parse leaves code at 0, so non-numeric content such as a JSON body also yields
        // default.
        int.TryParse(responseString, out int code);

        return (ErrorCodes)code;
    }

    /// <summary>
    /// Returns true when ApiResponse.Error.Content deserializes to the specified ErrorCode.
    /// Returns false otherwise.
    /// </summary>
    /// <param name="apiResponse"></param>
    /// <param name="errorCode"></param>
    public static bool IsErrorCode(this IApiResponse apiResponse, ErrorCodes errorCode)
    {
        return apiResponse.GetErrorCode() == errorCode;
    }
}
