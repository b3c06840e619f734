/*
 * Declares a Refit client for the HTTP API, with one route and verb per method; Refit generates
 * the implementation, and every call returns an ApiResponse wrapper, so HTTP error statuses come
 * back in that wrapper instead of being thrown. Braced placeholders in routes are filled from the
 * parameters of the same name, and [Body] arguments are serialized into the request body.
 * [Property] arguments are never sent to the server. They are attached to the outgoing request's
 * options under the given key, for message handlers in the pipeline to read. The keys in use are
 * proxyLocation, tenantOverride, cacheFlag and allowAnonymous, so any handler must match those
 * exact strings.
 */
using GalroRix.Models;
using Refit;
using System.Collections;

namespace GalroRix.Shared.Interfaces;

/// <summary>
/// Refit adds this header to every request built from the interface, alongside any method-level
/// header.
/// </summary>
[Headers("user-agent: galrorix")]
public interface INetworkService
{
    /// <summary>
    /// proxyLocation has no default, so every caller must pass it; tenantOverride and
    /// allowAnonymous take their defaults when omitted.
    /// </summary>
    [Post("/api/addresssearch")]
    Task<ApiResponse<IEnumerable<LocatedAddress>>> FindAddressCandidateAsync([Body] FindAddressCandidateRequest request, [Property("proxyLocation")] string proxyLocation, [Property("tenantOverride")] string tenantOverride = "", [Property("allowAnonymous")] bool allowAnonymous = true);

    /// <summary>
    /// The parameter is named cacheFlags, but its property key is cacheFlag, the same key the other
    /// methods use, so handlers see one key.
    /// </summary>
    [Get("/api/bus")]
    Task<ApiResponse<IEnumerable<BusStatus>>> GetBusStatusesAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlags = CacheFlags.FromCache);

    /// <summary>
    /// Unlike the public route below, no tenantOverride or allowAnonymous property is declared, so
    /// neither key is present on this request.
    /// </summary>
    [Get("/api/district/{districtId}")]
    Task<ApiResponse<DistrictInformation>> GetDistrictInformationAsync(string districtId, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Get("/api/district/public/{districtId}")]
    Task<ApiResponse<DistrictInformation>> GetPublicDistrictInformationAsync(string districtId, [Property("tenantOverride")] string tenantOverride = "", [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache, [Property("allowAnonymous")] bool allowAnonymous = true);

    /// <summary>
    /// keyword is placed in the query string and escaped by Refit. No properties are declared, so
    /// handlers find no proxyLocation or cacheFlag entry for this call.
    /// </summary>
    [Get("/api/district/find?keyword={keyword}")]
    Task<ApiResponse<IEnumerable<DistrictInformation>>> FindDistrictAsync(string keyword);

    [Post("/api/district")]
    Task<ApiResponse<string>> JoinDistrict([Body] DistrictInformation districtInformation, [Property("proxyLocation")] string proxyLocation);

    /// <summary>
    /// Joining and leaving share one resource. A join is a POST with a body; a leave is a DELETE
    /// with districtId in the path.
    /// </summary>
    [Delete("/api/district/{districtId}")]
    Task<ApiResponse<string>> LeaveDistrict(string districtId, [Property("proxyLocation")] string proxyLocation);

    [Post("/api/feedback")]
    Task<ApiResponse<string>> SubmitFeedbackAsync([Body] FeedbackSubmission feedbackSubmission, [Property("proxyLocation")] string proxyLocation);

    /// <summary>
    /// The nullable Form lets a successful response still carry null content, so callers must check
    /// both the status and the content.
    /// </summary>
    [Get("/api/form/{id}")]
    Task<ApiResponse<Form?>> GetFormByPublicGuidAsync(Guid id, [Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache, [Property("allowAnonymous")] bool allowAnonymous = true, [Property("tenantOverride")] string tenantOverride = "");

    [Get("/api/form")]
    Task<ApiResponse<List<Form>>> GetFormsForUserAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Get("/api/formResponse/{id}")]
    Task<ApiResponse<FormResponse?>> GetFormResponseAsync(int id, [Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    /// <summary>
    /// proxyLocation comes before the body here, unlike most methods. Refit binds by attribute, so
    /// only positional callers are affected.
    /// </summary>
    [Post("/api/formResponse")]
    Task<ApiResponse<bool>> SendFormResponseAsync([Property("proxyLocation")] string proxyLocation, [Body] FormResponse formResponse);

    /// <summary>
    /// Uses the same route as SendFormResponseAsync, plus the form Guid in the path. allowAnonymous
    /// defaults to true, so the property is attached unless a caller passes false.
    /// </summary>
    [Post("/api/formResponse/{id}")]
    Task<ApiResponse<bool>> SendPublicFormResponseAsync(Guid id, [Body] FormResponse formResponse, [Property("proxyLocation")] string proxyLocation, [Property("allowAnonymous")] bool allowAnonymous = true, [Property("tenantOverride")] string tenantOverride = "");

    [Get("/api/formResponse")]
    Task<ApiResponse<List<FormResponse>>> GetFormResponsesForUsersAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Get("/api/form/ispublic/{id}")]
    Task<ApiResponse<bool>> IsFormPublicAsync(Guid id, [Property("proxyLocation")] string proxyLocation, [Property("tenantOverride")] string tenantOverride = "", [Property("allowAnonymous")] bool allowAnonymous = true);

    [Get("/api/grade")]
    Task<ApiResponse<List<Grade>>> GetGradesAsync([Property("proxyLocation")] string proxyLocation, [Property("tenantOverride")] string tenantOverride = "", [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache, [Property("allowAnonymous")] bool allowAnonymous = true);

    /// <summary>
    /// No proxyLocation parameter, so that key is absent from this request's options.
    /// </summary>
    [Get("/api/map")]
    Task<ApiResponse<MapSettings>> GetMapSettingsAsync([Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache, [Property("allowAnonymous")] bool allowAnonymous = true);

    /// <summary>
    /// This x-version header is sent together with the interface-wide user-agent header. The other
    /// routes carry only the interface header.
    /// </summary>
    [Get("/api/message/categories")]
    [Headers("x-version: 2.0")]
    Task<ApiResponse<IEnumerable<MessageCategory>>> GetMessageCategoriesAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    /// <summary>
    /// The filter travels in a POST body rather than the query string, yet a cacheFlag property is
    /// still attached, so cache handling is not limited to GET calls.
    /// </summary>
    [Post("/api/message/filter")]
    Task<ApiResponse<List<Message>>> GetMessagesAsync([Body] MessageFilter messageFilter, [Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Post("/api/message")]
    Task<ApiResponse<string>> SendMessageAsync([Body] Message message, [Property("proxyLocation")] string proxyLocation);

    [Get("/api/message/types")]
    Task<ApiResponse<IEnumerable<MessageType>>> GetMessageTypesAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Post("/api/notification")]
    Task<ApiResponse<string>> RegisterDeviceAsync([Body] DeviceRegistration deviceRegistration, [Property("proxyLocation")] string proxyLocation);

    /// <summary>
    /// idOrHandle fills the path and type fills the query string. Refit escapes both, so a handle
    /// containing reserved characters still forms a valid URL.
    /// </summary>
    [Delete("/api/notification/{idOrHandle}?type={type}")]
    Task<ApiResponse<string>> UnregisterDeviceAsync(string idOrHandle, string type, [Property("proxyLocation")] string proxyLocation);

    [Get("/api/program")]
    Task<ApiResponse<List<Program>>> GetProgramsAsync([Property("proxyLocation")] string proxyLocation, [Property("tenantOverride")] string tenantOverride = "", [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache, [Property("allowAnonymous")] bool allowAnonymous = true);

    [Get("/api/releasenote")]
    Task<ApiResponse<IEnumerable<ReleaseNote>>> GetReleaseNotesAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Get("/api/rule")]
    Task<ApiResponse<IEnumerable<AssociationRule>>> GetRulesAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    /// <summary>
    /// Posts to the same route that GetRulesAsync reads, and the reply is typed as a single
    /// MyRideStudent rather than a list of rules.
    /// </summary>
    [Post("/api/rule")]
    Task<ApiResponse<MyRideStudent>> AnswerRulesAsync(IEnumerable<AssociationRule> rules, [Property("proxyLocation")] string proxyLocation);

    [Get("/api/scan")]
    Task<ApiResponse<List<Scan>>> GetStudentScansAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    /// <summary>
    /// Adds studentId to the path of the route GetStudentScansAsync uses without an id.
    /// </summary>
    [Get("/api/scan/{studentId}")]
    Task<ApiResponse<List<Scan>>> GetScansForStudentAsync(int studentId, [Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Post("/api/schoolsearch")]
    Task<ApiResponse<IEnumerable<SchoolSearchResult>>> FindNearbySchoolsForGradeAndAddressAsync([Body] SchoolSearchRequest request, [Property("proxyLocation")] string proxyLocation, [Property("tenantOverride")] string tenantOverride = "", [Property("allowAnonymous")] bool allowAnonymous = true);

    [Get("/api/share/{studentId}")]
    Task<ApiResponse<IList<string>>> GetAllSharesForStudentAsync(int studentId, [Property("proxyLocation")] string proxyLocation);

    /// <summary>
    /// PUT and DELETE on this path both send the email list as the body, so adding and removing
    /// shares differ only by verb.
    /// </summary>
    [Put("/api/share/{studentId}")]
    Task<ApiResponse<string>> ShareStudentAsync(int studentId, [Body] List<string> emails, [Property("proxyLocation")] string proxyLocation);

    /// <summary>
    /// A DELETE that carries a body; the whole pipeline must pass request content through on DELETE
    /// for the list to arrive.
    /// </summary>
    [Delete("/api/share/{studentId}")]
    Task<ApiResponse<string>> DeleteSharesFromStudentAsync(int studentId, [Body] List<string> emails, [Property("proxyLocation")] string proxyLocation);

    [Get("/api/student")]
    Task<ApiResponse<IList<MyRideStudent>>> GetStudentsAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Delete("/api/student/{studentId}")]
    Task<ApiResponse<string>> RemoveStudentsAsync(int studentId, [Property("proxyLocation")] string proxyLocation);

    [Post("/api/student")]
    Task<ApiResponse<string>> AddStudentToUserAsync([Body] MyRideStudent student, [Property("proxyLocation")] string proxyLocation);

    /// <summary>
    /// POST on this route sends a list of opt-outs, while the PUT below sends a single one.
    /// </summary>
    [Post("/api/optout")]
    Task<ApiResponse<string>> OptOutStudentsAsync([Body] IList<StudentOptOut> studentOptOuts, [Property("proxyLocation")] string proxyLocation);

    [Put("/api/optout")]
    Task<ApiResponse<string>> OptOutStudentAsync([Body] StudentOptOut studentOptOut, [Property("proxyLocation")] string proxyLocation);

    [Get("/api/term")]
    Task<ApiResponse<IEnumerable<Term>>> GetScheduledTermsAsync([Property("proxyLocation")] string proxyLocation, [Property("tenantOverride")] string tenantOverride = "", [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache, [Property("allowAnonymous")] bool allowAnonymous = true);

    [Get("/api/term/default")]
    Task<ApiResponse<Term>> GetDefaultTermAsync([Property("proxyLocation")] string proxyLocation, [Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Post("/api/transportationsearch")]
    Task<ApiResponse<IEnumerable<TransportationSearchResult>>> GetRunsByLocationAsync([Body] TransportationSearchRequest request, [Property("proxyLocation")] string proxyLocation, [Property("tenantOverride")] string tenantOverride = "", [Property("allowAnonymous")] bool allowAnonymous = true);

    /// <summary>
    /// From this method through UpdateUserMfaPreferenceAsync, no method declares proxyLocation, so
    /// that key is absent on every current-user call.
    /// </summary>
    [Get("/api/user")]
    Task<ApiResponse<MyRideUser>> GetCurrentUserAsync([Property("cacheFlag")] CacheFlags cacheFlag = CacheFlags.FromCache);

    [Post("/api/user")]
    Task<ApiResponse<string>> ChangeCurrentUserPasswordAsync([Body] ResetPassword resetPassword);

    [Post("/api/user/resend-confirmation/{username}")]
    Task<ApiResponse<string>> ResendConfirmationEmailAsync(string username, [Property("allowAnonymous")] bool allowAnonymous = true);

    /// <summary>
    /// Refit hands the CancellationToken to the HTTP send instead of serializing it, so cancelling
    /// it aborts the request.
    /// </summary>
    [Get("/api/user/resend-verification-code")]
    Task<ApiResponse<string>> ResendVerificationCodeAsync(CancellationToken cancellationToken);

    [Put("/api/user")]
    Task<ApiResponse<string>> UpdateCurrentUserAsync([Body] MyRideUser user, CancellationToken cancellationToken);

    /// <summary>
    /// Takes no arguments, so no property keys at all are attached to this request.
    /// </summary>
    [Delete("/api/user")]
    Task<ApiResponse<string>> DeleteCurrentUserAsync();

    [Put("/api/user/verify")]
    Task<ApiResponse<string>> VerifyAndUpdateUsername([Body] EmailChangeVerificationRequest request, CancellationToken cancellationToken);

    [Get("/api/user/generate-totp-token")]
    Task<ApiResponse<string>> GenerateTotpMfaTokenAsync();

    /// <summary>
    /// The code string is the whole request body, and the reply is typed as bool.
    /// </summary>
    [Post("/api/user/verify-totp-token")]
    Task<ApiResponse<bool>> VerifyTotpMfaTokenAsync([Body] string code);

    [Put("/api/user/update-mfa-preference")]
    Task<ApiResponse<string>> UpdateUserMfaPreferenceAsync([Body] string mfaType);

    /// <summary>
    /// Declares proxyLocation with allowAnonymous defaulting to true but no cacheFlag, so the
    /// cacheFlag key is absent.
    /// </summary>
    [Get("/api/version")]
    Task<ApiResponse<string>> GetApiVersion([Property("proxyLocation")] string proxyLocation, [Property("allowAnonymous")] bool allowAnonymous = true);
}
