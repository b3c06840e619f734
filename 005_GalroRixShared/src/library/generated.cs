/*
 * Implements the INetworkService interface as an HTTP client by handing every call to a Refit
 * IRequestBuilder. Each method packs its arguments into a fresh object array and asks the builder
 * for a request function, keyed by the interface method's name and a static array of parameter
 * types. It calls that function with the shared HttpClient, casts the object it returns to the
 * expected Task of ApiResponse and awaits it. The class holds only the HttpClient and the builder,
 * both set once in the constructor, so an instance carries no per-call state between requests.
 * Every interface method appears twice, once as a public method and once as an explicit
 * implementation, and each copy has its own type array.
 */
namespace Refit.Implementation
{
    /// <summary>
    /// These attributes keep the holder type out of coverage reports, make the debugger treat its
    /// code as non-user code so stepping passes over it, and hide it from editor completion lists.
    /// None of them changes run-time behaviour.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage, global::System.Diagnostics.DebuggerNonUserCode, GalroRix.SharedRefitInternalGenerated.Preserve, global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static class Generated
    {
        /// <summary>
        /// ModuleInitializer makes the runtime run Initialize once when this module is loaded, so
        /// the method is always reachable. DynamicDependency with All then tells a trimmer that
        /// honours it to keep every member of Generated whenever Initialize is kept. All includes
        /// nested types, which is what keeps the client class below from being trimmed away.
        /// </summary>
        [
        global::System.Runtime.CompilerServices.ModuleInitializer,
        global::System.Diagnostics.CodeAnalysis.DynamicDependency(
            global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All,
            typeof(global::Refit.Implementation.Generated)
        )
        ]
        public static void Initialize() {}
        /// <summary>
        /// The class has no access modifier, so it is private to Generated. Code outside can use an
        /// instance only through the INetworkService interface it implements, once something has
        /// created that instance.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage, global::System.Diagnostics.DebuggerNonUserCode, GalroRix.SharedRefitInternalGenerated.Preserve, global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        class GalroRixSharedInterfacesINetworkService : global::GalroRix.Shared.Interfaces.INetworkService
        {
            /// <summary>
            /// Parameter type lists, one per method, each giving the method's parameter types in
            /// declared order. The builder uses the method name together with this list to identify
            /// the interface method. A list that drifts from the signature stops identifying its
            /// method, and that affects only the method that uses it. This first list serves the
            /// public FindAddressCandidateAsync: request model, two strings, then the bool.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters = new global::System.Type[] { typeof(global::GalroRix.Models.FindAddressCandidateRequest), typeof(string), typeof(string), typeof(bool) };
            /// <summary>
            /// Used by the public GetBusStatusesAsync. Arrays with the same contents appear again
            /// (1, 8, 12, 16 and more), but each method keeps its own, so changing one signature
            /// means editing only that method's field.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters0 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters1 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            /// <summary>
            /// Four entries for GetPublicDistrictInformationAsync. The two strings are told apart
            /// only by position, so the list cannot catch swapped string arguments.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters2 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters3 = new global::System.Type[] { typeof(string) };
            static readonly global::System.Type[] ______typeParameters4 = new global::System.Type[] { typeof(global::GalroRix.Models.DistrictInformation), typeof(string) };
            static readonly global::System.Type[] ______typeParameters5 = new global::System.Type[] { typeof(string), typeof(string) };
            static readonly global::System.Type[] ______typeParameters6 = new global::System.Type[] { typeof(global::GalroRix.Models.FeedbackSubmission), typeof(string) };
            /// <summary>
            /// Five entries for GetFormByPublicGuidAsync. Here the bool comes before the trailing
            /// string, the reverse of the order in ______typeParameters13, so copying one list into
            /// the other method would break the match.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters7 = new global::System.Type[] { typeof(global::System.Guid), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool), typeof(string) };
            static readonly global::System.Type[] ______typeParameters8 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters9 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            /// <summary>
            /// SendFormResponseAsync declares the string first and the FormResponse second, unlike
            /// most methods here, where the model comes first.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters10 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.FormResponse) };
            static readonly global::System.Type[] ______typeParameters11 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::GalroRix.Models.FormResponse), typeof(string), typeof(bool), typeof(string) };
            static readonly global::System.Type[] ______typeParameters12 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters13 = new global::System.Type[] { typeof(global::System.Guid), typeof(string), typeof(string), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters14 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            /// <summary>
            /// Only CacheFlags and bool for GetMapSettingsAsync. This is one of the few lists with
            /// no leading string.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters15 = new global::System.Type[] { typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters16 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters17 = new global::System.Type[] { typeof(global::GalroRix.Models.MessageFilter), typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters18 = new global::System.Type[] { typeof(global::GalroRix.Models.Message), typeof(string) };
            static readonly global::System.Type[] ______typeParameters19 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters20 = new global::System.Type[] { typeof(global::GalroRix.Models.DeviceRegistration), typeof(string) };
            /// <summary>
            /// Three strings for UnregisterDeviceAsync. Only their order distinguishes them.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters21 = new global::System.Type[] { typeof(string), typeof(string), typeof(string) };
            static readonly global::System.Type[] ______typeParameters22 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters23 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters24 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            /// <summary>
            /// The declared generic type, IEnumerable of AssociationRule, must appear here exactly.
            /// Listing the concrete collection type a caller happens to pass would not match the
            /// interface parameter.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters25 = new global::System.Type[] { typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>), typeof(string) };
            static readonly global::System.Type[] ______typeParameters26 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters27 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters28 = new global::System.Type[] { typeof(global::GalroRix.Models.SchoolSearchRequest), typeof(string), typeof(string), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters29 = new global::System.Type[] { typeof(int), typeof(string) };
            /// <summary>
            /// ShareStudentAsync and DeleteSharesFromStudentAsync (next field) have identical
            /// lists, so only the name string passed with them tells the two methods apart.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters30 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.List<string>), typeof(string) };
            static readonly global::System.Type[] ______typeParameters31 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.List<string>), typeof(string) };
            static readonly global::System.Type[] ______typeParameters32 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters33 = new global::System.Type[] { typeof(int), typeof(string) };
            static readonly global::System.Type[] ______typeParameters34 = new global::System.Type[] { typeof(global::GalroRix.Models.MyRideStudent), typeof(string) };
            static readonly global::System.Type[] ______typeParameters35 = new global::System.Type[] { typeof(global::System.Collections.Generic.IList<global::GalroRix.Models.StudentOptOut>), typeof(string) };
            static readonly global::System.Type[] ______typeParameters36 = new global::System.Type[] { typeof(global::GalroRix.Models.StudentOptOut), typeof(string) };
            static readonly global::System.Type[] ______typeParameters37 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters38 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters39 = new global::System.Type[] { typeof(global::GalroRix.Models.TransportationSearchRequest), typeof(string), typeof(string), typeof(bool) };
            /// <summary>
            /// A single CacheFlags entry for GetCurrentUserAsync.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters40 = new global::System.Type[] { typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters41 = new global::System.Type[] { typeof(global::GalroRix.Models.ResetPassword) };
            static readonly global::System.Type[] ______typeParameters42 = new global::System.Type[] { typeof(string), typeof(bool) };
            /// <summary>
            /// A CancellationToken is listed like any other parameter, because the lookup matches
            /// the full signature, including the token.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters43 = new global::System.Type[] { typeof(global::System.Threading.CancellationToken) };
            static readonly global::System.Type[] ______typeParameters44 = new global::System.Type[] { typeof(global::GalroRix.Models.MyRideUser), typeof(global::System.Threading.CancellationToken) };
            static readonly global::System.Type[] ______typeParameters45 = new global::System.Type[] { typeof(global::GalroRix.Models.EmailChangeVerificationRequest), typeof(global::System.Threading.CancellationToken) };
            /// <summary>
            /// Two single-string lists in a row (46 and 47) serve two different MFA-related
            /// methods; again, the names alone separate them.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters46 = new global::System.Type[] { typeof(string) };
            static readonly global::System.Type[] ______typeParameters47 = new global::System.Type[] { typeof(string) };
            static readonly global::System.Type[] ______typeParameters48 = new global::System.Type[] { typeof(string), typeof(bool) };
            /// <summary>
            /// From here on, fields 49 to 98 mirror the first set entry for entry and are used only
            /// by the explicit interface implementations. A field with suffix k in the first set
            /// pairs with suffix k plus 50 here; for example, 0 pairs with 50. This one pairs with
            /// the unsuffixed first field.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters49 = new global::System.Type[] { typeof(global::GalroRix.Models.FindAddressCandidateRequest), typeof(string), typeof(string), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters50 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters51 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters52 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters53 = new global::System.Type[] { typeof(string) };
            static readonly global::System.Type[] ______typeParameters54 = new global::System.Type[] { typeof(global::GalroRix.Models.DistrictInformation), typeof(string) };
            static readonly global::System.Type[] ______typeParameters55 = new global::System.Type[] { typeof(string), typeof(string) };
            static readonly global::System.Type[] ______typeParameters56 = new global::System.Type[] { typeof(global::GalroRix.Models.FeedbackSubmission), typeof(string) };
            /// <summary>
            /// Twin of ______typeParameters7, with the same bool-before-string order for the
            /// explicit GetFormByPublicGuidAsync.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters57 = new global::System.Type[] { typeof(global::System.Guid), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool), typeof(string) };
            static readonly global::System.Type[] ______typeParameters58 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters59 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters60 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.FormResponse) };
            static readonly global::System.Type[] ______typeParameters61 = new global::System.Type[] { typeof(global::System.Guid), typeof(global::GalroRix.Models.FormResponse), typeof(string), typeof(bool), typeof(string) };
            static readonly global::System.Type[] ______typeParameters62 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters63 = new global::System.Type[] { typeof(global::System.Guid), typeof(string), typeof(string), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters64 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters65 = new global::System.Type[] { typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters66 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters67 = new global::System.Type[] { typeof(global::GalroRix.Models.MessageFilter), typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters68 = new global::System.Type[] { typeof(global::GalroRix.Models.Message), typeof(string) };
            static readonly global::System.Type[] ______typeParameters69 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters70 = new global::System.Type[] { typeof(global::GalroRix.Models.DeviceRegistration), typeof(string) };
            static readonly global::System.Type[] ______typeParameters71 = new global::System.Type[] { typeof(string), typeof(string), typeof(string) };
            static readonly global::System.Type[] ______typeParameters72 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters73 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters74 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            /// <summary>
            /// Twin of ______typeParameters25 for the explicit AnswerRulesAsync, again naming the
            /// declared IEnumerable type.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters75 = new global::System.Type[] { typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>), typeof(string) };
            static readonly global::System.Type[] ______typeParameters76 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters77 = new global::System.Type[] { typeof(int), typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters78 = new global::System.Type[] { typeof(global::GalroRix.Models.SchoolSearchRequest), typeof(string), typeof(string), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters79 = new global::System.Type[] { typeof(int), typeof(string) };
            static readonly global::System.Type[] ______typeParameters80 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.List<string>), typeof(string) };
            static readonly global::System.Type[] ______typeParameters81 = new global::System.Type[] { typeof(int), typeof(global::System.Collections.Generic.List<string>), typeof(string) };
            static readonly global::System.Type[] ______typeParameters82 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters83 = new global::System.Type[] { typeof(int), typeof(string) };
            static readonly global::System.Type[] ______typeParameters84 = new global::System.Type[] { typeof(global::GalroRix.Models.MyRideStudent), typeof(string) };
            static readonly global::System.Type[] ______typeParameters85 = new global::System.Type[] { typeof(global::System.Collections.Generic.IList<global::GalroRix.Models.StudentOptOut>), typeof(string) };
            static readonly global::System.Type[] ______typeParameters86 = new global::System.Type[] { typeof(global::GalroRix.Models.StudentOptOut), typeof(string) };
            static readonly global::System.Type[] ______typeParameters87 = new global::System.Type[] { typeof(string), typeof(string), typeof(global::GalroRix.Models.CacheFlags), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters88 = new global::System.Type[] { typeof(string), typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters89 = new global::System.Type[] { typeof(global::GalroRix.Models.TransportationSearchRequest), typeof(string), typeof(string), typeof(bool) };
            static readonly global::System.Type[] ______typeParameters90 = new global::System.Type[] { typeof(global::GalroRix.Models.CacheFlags) };
            static readonly global::System.Type[] ______typeParameters91 = new global::System.Type[] { typeof(global::GalroRix.Models.ResetPassword) };
            static readonly global::System.Type[] ______typeParameters92 = new global::System.Type[] { typeof(string), typeof(bool) };
            /// <summary>
            /// Twin of ______typeParameters43 for the explicit ResendVerificationCodeAsync; the
            /// token type is listed here too.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters93 = new global::System.Type[] { typeof(global::System.Threading.CancellationToken) };
            static readonly global::System.Type[] ______typeParameters94 = new global::System.Type[] { typeof(global::GalroRix.Models.MyRideUser), typeof(global::System.Threading.CancellationToken) };
            static readonly global::System.Type[] ______typeParameters95 = new global::System.Type[] { typeof(global::GalroRix.Models.EmailChangeVerificationRequest), typeof(global::System.Threading.CancellationToken) };
            static readonly global::System.Type[] ______typeParameters96 = new global::System.Type[] { typeof(string) };
            static readonly global::System.Type[] ______typeParameters97 = new global::System.Type[] { typeof(string) };
            /// <summary>
            /// Last twin, matching ______typeParameters48 for the explicit GetApiVersion.
            /// </summary>
            static readonly global::System.Type[] ______typeParameters98 = new global::System.Type[] { typeof(string), typeof(bool) };
            /// <summary>
            /// For a method name and type list, the builder supplies a function that takes the
            /// HttpClient and the argument array and returns the request task as object. The field
            /// is read-only after construction and shared by every call on the instance.
            /// </summary>
            private readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Neither argument is checked. A null builder fails with NullReferenceException on the
            /// first method call, and a null client is handed unchanged to the builder's function.
            /// </summary>
            public GalroRixSharedInterfacesINetworkService(global::System.Net.Http.HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <summary>
            /// Set once, then passed to every request function, so all concurrent calls on this
            /// instance share one HttpClient, whose send methods allow concurrent use.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }

            /// <summary>
            /// Packs request, proxyLocation, tenantOverride and allowAnonymous in declared order to
            /// match ______typeParameters. The bool is boxed into the array. Through an
            /// INetworkService reference the explicit twin further down runs instead; this body
            /// runs only when called on the class type itself.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LocatedAddress>>> FindAddressCandidateAsync(global::GalroRix.Models.FindAddressCandidateRequest request, string proxyLocation, string tenantOverride, bool allowAnonymous)
            {
                var arguments = new object[] { request, proxyLocation, tenantOverride, allowAnonymous };
                // Builds the request function and calls it at once with Client and arguments, then
                // casts the object result and awaits it. If the builder's task had another result
                // type, the cast would throw InvalidCastException here. ConfigureAwait(false) lets
                // the continuation run off the caller's synchronization context, so a caller
                // blocking on this task from a UI thread does not deadlock at this await.
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LocatedAddress>>>)requestBuilder.BuildRestResultFuncForMethod("FindAddressCandidateAsync", ______typeParameters)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// String then CacheFlags. For example, a call with ("loc", flags) yields arguments
            /// ["loc", flags] checked against [string, CacheFlags] from ______typeParameters0. The
            /// result is an ApiResponse wrapping an IEnumerable of BusStatus.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>>> GetBusStatusesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlags)
            {
                var arguments = new object[] { proxyLocation, cacheFlags };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>>>)requestBuilder.BuildRestResultFuncForMethod("GetBusStatusesAsync", ______typeParameters0)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Same argument shape as GetBusStatusesAsync but a single DistrictInformation result.
            /// ______typeParameters1 has the same contents as ______typeParameters0, and the name
            /// string is what selects this method.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.DistrictInformation>> GetDistrictInformationAsync(string districtId, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { districtId, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.DistrictInformation>>)requestBuilder.BuildRestResultFuncForMethod("GetDistrictInformationAsync", ______typeParameters1)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Four arguments in the order districtId, tenantOverride, cacheFlag, allowAnonymous.
            /// The name differs from GetDistrictInformationAsync by a prefix, and that prefix picks
            /// a different interface method with a different list.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.DistrictInformation>> GetPublicDistrictInformationAsync(string districtId, string tenantOverride, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { districtId, tenantOverride, cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.DistrictInformation>>)requestBuilder.BuildRestResultFuncForMethod("GetPublicDistrictInformationAsync", ______typeParameters2)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// One string argument. A null keyword goes into the array as null, since nothing here
            /// checks it.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.DistrictInformation>>> FindDistrictAsync(string keyword)
            {
                var arguments = new object[] { keyword };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.DistrictInformation>>>)requestBuilder.BuildRestResultFuncForMethod("FindDistrictAsync", ______typeParameters3)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The name has no Async suffix, and the string passed to the builder must be exactly
            /// JoinDistrict. Adding the suffix there would stop the lookup from finding this
            /// interface method.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> JoinDistrict(global::GalroRix.Models.DistrictInformation districtInformation, string proxyLocation)
            {
                var arguments = new object[] { districtInformation, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("JoinDistrict", ______typeParameters4)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Two strings. Swapping districtId and proxyLocation in the array would still match
            /// the type list yet send each value in the other's place, so keep the declared order.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> LeaveDistrict(string districtId, string proxyLocation)
            {
                var arguments = new object[] { districtId, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("LeaveDistrict", ______typeParameters5)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The model reference goes into the array first and proxyLocation second. The builder
            /// reads the model when its function runs, which happens before this method awaits.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> SubmitFeedbackAsync(global::GalroRix.Models.FeedbackSubmission feedbackSubmission, string proxyLocation)
            {
                var arguments = new object[] { feedbackSubmission, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("SubmitFeedbackAsync", ______typeParameters6)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Five arguments: the Guid is boxed first, and the bool comes before tenantOverride.
            /// The array and ______typeParameters7 must keep that exact order.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.Form>> GetFormByPublicGuidAsync(global::System.Guid id, string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous, string tenantOverride)
            {
                var arguments = new object[] { id, proxyLocation, cacheFlag, allowAnonymous, tenantOverride };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.Form>>)requestBuilder.BuildRestResultFuncForMethod("GetFormByPublicGuidAsync", ______typeParameters7)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The cast names List of Form, not IEnumerable. Task of T is a class and is not
            /// covariant, so the cast type must be exactly the one the builder's task carries.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Form>>> GetFormsForUserAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Form>>>)requestBuilder.BuildRestResultFuncForMethod("GetFormsForUserAsync", ______typeParameters8)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The int id is boxed first. For example, (7, "x", flags) gives [7, "x", flags]
            /// against [int, string, CacheFlags] from ______typeParameters9, and the result wraps
            /// one FormResponse.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.FormResponse>> GetFormResponseAsync(int id, string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { id, proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.FormResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetFormResponseAsync", ______typeParameters9)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// proxyLocation comes before formResponse here, the reverse of most methods in this
            /// class. The result wraps a bool.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>> SendFormResponseAsync(string proxyLocation, global::GalroRix.Models.FormResponse formResponse)
            {
                var arguments = new object[] { proxyLocation, formResponse };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("SendFormResponseAsync", ______typeParameters10)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Five arguments in the order id, formResponse, proxyLocation, allowAnonymous,
            /// tenantOverride, mirrored by ______typeParameters11.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>> SendPublicFormResponseAsync(global::System.Guid id, global::GalroRix.Models.FormResponse formResponse, string proxyLocation, bool allowAnonymous, string tenantOverride)
            {
                var arguments = new object[] { id, formResponse, proxyLocation, allowAnonymous, tenantOverride };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("SendPublicFormResponseAsync", ______typeParameters11)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Same shape as GetFormsForUserAsync, but the result is a List of FormResponse, which
            /// again must match the cast exactly.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.FormResponse>>> GetFormResponsesForUsersAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.FormResponse>>>)requestBuilder.BuildRestResultFuncForMethod("GetFormResponsesForUsersAsync", ______typeParameters12)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Here tenantOverride comes before allowAnonymous, unlike GetFormByPublicGuidAsync, so
            /// each method's array follows its own signature rather than a common pattern.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>> IsFormPublicAsync(global::System.Guid id, string proxyLocation, string tenantOverride, bool allowAnonymous)
            {
                var arguments = new object[] { id, proxyLocation, tenantOverride, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("IsFormPublicAsync", ______typeParameters13)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// proxyLocation, tenantOverride, cacheFlag, allowAnonymous. GetProgramsAsync and
            /// GetScheduledTermsAsync share this exact shape and are told apart only by name.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Grade>>> GetGradesAsync(string proxyLocation, string tenantOverride, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { proxyLocation, tenantOverride, cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Grade>>>)requestBuilder.BuildRestResultFuncForMethod("GetGradesAsync", ______typeParameters14)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// No proxyLocation. Both arguments are value types and are boxed into the array in the
            /// order CacheFlags, then bool.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MapSettings>> GetMapSettingsAsync(global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MapSettings>>)requestBuilder.BuildRestResultFuncForMethod("GetMapSettingsAsync", ______typeParameters15)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// String plus CacheFlags, and the result wraps an IEnumerable of MessageCategory.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.MessageCategory>>> GetMessageCategoriesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.MessageCategory>>>)requestBuilder.BuildRestResultFuncForMethod("GetMessageCategoriesAsync", ______typeParameters16)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The filter model comes first, then proxyLocation, then cacheFlag, matching
            /// ______typeParameters17. The result is a List of Message.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Message>>> GetMessagesAsync(global::GalroRix.Models.MessageFilter messageFilter, string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { messageFilter, proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Message>>>)requestBuilder.BuildRestResultFuncForMethod("GetMessagesAsync", ______typeParameters17)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Message model plus proxyLocation. The result wraps a string, like the other send,
            /// join and register calls.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> SendMessageAsync(global::GalroRix.Models.Message message, string proxyLocation)
            {
                var arguments = new object[] { message, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("SendMessageAsync", ______typeParameters18)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Same shape as GetMessageCategoriesAsync, but the result element type is MessageType.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.MessageType>>> GetMessageTypesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.MessageType>>>)requestBuilder.BuildRestResultFuncForMethod("GetMessageTypesAsync", ______typeParameters19)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// DeviceRegistration model plus proxyLocation, and the result wraps a string.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> RegisterDeviceAsync(global::GalroRix.Models.DeviceRegistration deviceRegistration, string proxyLocation)
            {
                var arguments = new object[] { deviceRegistration, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("RegisterDeviceAsync", ______typeParameters20)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Three strings in the order idOrHandle, type, proxyLocation. Only position separates
            /// them.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> UnregisterDeviceAsync(string idOrHandle, string type, string proxyLocation)
            {
                var arguments = new object[] { idOrHandle, type, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("UnregisterDeviceAsync", ______typeParameters21)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Same four-argument shape as GetGradesAsync, but the result is a List of the model
            /// type named Program.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Program>>> GetProgramsAsync(string proxyLocation, string tenantOverride, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { proxyLocation, tenantOverride, cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Program>>>)requestBuilder.BuildRestResultFuncForMethod("GetProgramsAsync", ______typeParameters22)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// String plus CacheFlags, and the result wraps an IEnumerable of ReleaseNote.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.ReleaseNote>>> GetReleaseNotesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.ReleaseNote>>>)requestBuilder.BuildRestResultFuncForMethod("GetReleaseNotesAsync", ______typeParameters23)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The result wraps an IEnumerable of AssociationRule, which is the same type
            /// AnswerRulesAsync takes as its first parameter.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>>> GetRulesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>>>)requestBuilder.BuildRestResultFuncForMethod("GetRulesAsync", ______typeParameters24)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Takes IEnumerable of AssociationRule, so the content of a GetRulesAsync result fits
            /// directly. The result wraps a single MyRideStudent rather than a string.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MyRideStudent>> AnswerRulesAsync(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule> rules, string proxyLocation)
            {
                var arguments = new object[] { rules, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MyRideStudent>>)requestBuilder.BuildRestResultFuncForMethod("AnswerRulesAsync", ______typeParameters25)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// String plus CacheFlags, and the result is a List of Scan. GetScansForStudentAsync
            /// adds a leading int.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Scan>>> GetStudentScansAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Scan>>>)requestBuilder.BuildRestResultFuncForMethod("GetStudentScansAsync", ______typeParameters26)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Adds a leading int studentId, which is boxed. For example, (12, "x", flags) yields
            /// [12, "x", flags] against [int, string, CacheFlags].
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Scan>>> GetScansForStudentAsync(int studentId, string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { studentId, proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Scan>>>)requestBuilder.BuildRestResultFuncForMethod("GetScansForStudentAsync", ______typeParameters27)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Request model, proxyLocation, tenantOverride, allowAnonymous, the same order as
            /// FindAddressCandidateAsync but with a different model and result type.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.SchoolSearchResult>>> FindNearbySchoolsForGradeAndAddressAsync(global::GalroRix.Models.SchoolSearchRequest request, string proxyLocation, string tenantOverride, bool allowAnonymous)
            {
                var arguments = new object[] { request, proxyLocation, tenantOverride, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.SchoolSearchResult>>>)requestBuilder.BuildRestResultFuncForMethod("FindNearbySchoolsForGradeAndAddressAsync", ______typeParameters28)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The int studentId is boxed, and the result wraps an IList of string.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IList<string>>> GetAllSharesForStudentAsync(int studentId, string proxyLocation)
            {
                var arguments = new object[] { studentId, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IList<string>>>)requestBuilder.BuildRestResultFuncForMethod("GetAllSharesForStudentAsync", ______typeParameters29)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// studentId, emails, proxyLocation. The emails list reference is placed in the array
            /// as given, and the result wraps a string.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> ShareStudentAsync(int studentId, global::System.Collections.Generic.List<string> emails, string proxyLocation)
            {
                var arguments = new object[] { studentId, emails, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("ShareStudentAsync", ______typeParameters30)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Arguments and type list are identical to ShareStudentAsync, so the name string alone
            /// decides which interface method's request is built. A wrong name here would send the
            /// share request instead.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> DeleteSharesFromStudentAsync(int studentId, global::System.Collections.Generic.List<string> emails, string proxyLocation)
            {
                var arguments = new object[] { studentId, emails, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("DeleteSharesFromStudentAsync", ______typeParameters31)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The result wraps an IList of MyRideStudent, and the cast must name IList exactly.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IList<global::GalroRix.Models.MyRideStudent>>> GetStudentsAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IList<global::GalroRix.Models.MyRideStudent>>>)requestBuilder.BuildRestResultFuncForMethod("GetStudentsAsync", ______typeParameters32)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The name is plural, but the method takes a single int studentId, boxed, plus
            /// proxyLocation.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> RemoveStudentsAsync(int studentId, string proxyLocation)
            {
                var arguments = new object[] { studentId, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("RemoveStudentsAsync", ______typeParameters33)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// MyRideStudent model plus proxyLocation, and the result wraps a string.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> AddStudentToUserAsync(global::GalroRix.Models.MyRideStudent student, string proxyLocation)
            {
                var arguments = new object[] { student, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("AddStudentToUserAsync", ______typeParameters34)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Takes an IList of StudentOptOut. Its name differs from OptOutStudentAsync by one
            /// letter, and that letter selects the list version.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> OptOutStudentsAsync(global::System.Collections.Generic.IList<global::GalroRix.Models.StudentOptOut> studentOptOuts, string proxyLocation)
            {
                var arguments = new object[] { studentOptOuts, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("OptOutStudentsAsync", ______typeParameters35)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The single StudentOptOut version. ______typeParameters36 lists the model type
            /// itself, not a list.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> OptOutStudentAsync(global::GalroRix.Models.StudentOptOut studentOptOut, string proxyLocation)
            {
                var arguments = new object[] { studentOptOut, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("OptOutStudentAsync", ______typeParameters36)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Same four-argument shape as GetGradesAsync, but the result wraps an IEnumerable of
            /// Term.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.Term>>> GetScheduledTermsAsync(string proxyLocation, string tenantOverride, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { proxyLocation, tenantOverride, cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.Term>>>)requestBuilder.BuildRestResultFuncForMethod("GetScheduledTermsAsync", ______typeParameters37)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// String plus CacheFlags, returning one Term.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.Term>> GetDefaultTermAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.Term>>)requestBuilder.BuildRestResultFuncForMethod("GetDefaultTermAsync", ______typeParameters38)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// TransportationSearchRequest model first, then two strings and a bool. The result
            /// wraps an IEnumerable of TransportationSearchResult.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.TransportationSearchResult>>> GetRunsByLocationAsync(global::GalroRix.Models.TransportationSearchRequest request, string proxyLocation, string tenantOverride, bool allowAnonymous)
            {
                var arguments = new object[] { request, proxyLocation, tenantOverride, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.TransportationSearchResult>>>)requestBuilder.BuildRestResultFuncForMethod("GetRunsByLocationAsync", ______typeParameters39)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The only argument is CacheFlags, boxed into a one-element array.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MyRideUser>> GetCurrentUserAsync(global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MyRideUser>>)requestBuilder.BuildRestResultFuncForMethod("GetCurrentUserAsync", ______typeParameters40)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// A single ResetPassword model, with no proxyLocation.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> ChangeCurrentUserPasswordAsync(global::GalroRix.Models.ResetPassword resetPassword)
            {
                var arguments = new object[] { resetPassword };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("ChangeCurrentUserPasswordAsync", ______typeParameters41)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// username then allowAnonymous, and the result wraps a string.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> ResendConfirmationEmailAsync(string username, bool allowAnonymous)
            {
                var arguments = new object[] { username, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("ResendConfirmationEmailAsync", ______typeParameters42)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The token goes into the array like any argument. Refit treats CancellationToken
            /// parameters as the request's token rather than as data. If it is cancelled, the
            /// awaited task ends cancelled and an OperationCanceledException, or a subclass, is
            /// thrown at this await.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> ResendVerificationCodeAsync(global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { cancellationToken };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("ResendVerificationCodeAsync", ______typeParameters43)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The MyRideUser model then the token, in that order, matching ______typeParameters44.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> UpdateCurrentUserAsync(global::GalroRix.Models.MyRideUser user, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { user, cancellationToken };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("UpdateCurrentUserAsync", ______typeParameters44)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Takes no parameters, so Array.Empty of Type stands in for a type-list field and no
            /// static array is needed.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> DeleteCurrentUserAsync()
            {
                // The argument array is still created, empty, because the request function always
                // takes an array.
                var arguments = new object[] {  };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("DeleteCurrentUserAsync", global::System.Array.Empty<global::System.Type>())(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// No Async suffix in the name, so the string passed must match VerifyAndUpdateUsername
            /// exactly. Request model then token.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> VerifyAndUpdateUsername(global::GalroRix.Models.EmailChangeVerificationRequest request, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { request, cancellationToken };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("VerifyAndUpdateUsername", ______typeParameters45)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// A second parameterless call, which also passes an empty argument array and
            /// Array.Empty of Type.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> GenerateTotpMfaTokenAsync()
            {
                var arguments = new object[] {  };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("GenerateTotpMfaTokenAsync", global::System.Array.Empty<global::System.Type>())(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// One string code, and the result wraps a bool rather than a string.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>> VerifyTotpMfaTokenAsync(string code)
            {
                var arguments = new object[] { code };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("VerifyTotpMfaTokenAsync", ______typeParameters46)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// One string, the same list as VerifyTotpMfaTokenAsync. The name is the only thing
            /// that separates them.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> UpdateUserMfaPreferenceAsync(string mfaType)
            {
                var arguments = new object[] { mfaType };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("UpdateUserMfaPreferenceAsync", ______typeParameters47)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// proxyLocation then allowAnonymous, and the result wraps a string. This is the last
            /// public method in the class.
            /// </summary>
            public async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> GetApiVersion(string proxyLocation, bool allowAnonymous)
            {
                var arguments = new object[] { proxyLocation, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("GetApiVersion", ______typeParameters48)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// The explicit implementation that runs whenever FindAddressCandidateAsync is called
            /// through an INetworkService reference. It takes precedence over the public method of
            /// the same signature, and it uses the twin list ______typeParameters49.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LocatedAddress>>> global::GalroRix.Shared.Interfaces.INetworkService.FindAddressCandidateAsync(global::GalroRix.Models.FindAddressCandidateRequest request, string proxyLocation, string tenantOverride, bool allowAnonymous)
            {
                var arguments = new object[] { request, proxyLocation, tenantOverride, allowAnonymous };
                // Same name string and cast as the public version. Only the type-list field
                // differs, so edits to a signature must be made in both copies.
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LocatedAddress>>>)requestBuilder.BuildRestResultFuncForMethod("FindAddressCandidateAsync", ______typeParameters49)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetBusStatusesAsync, called through the interface. It uses
            /// ______typeParameters50, the twin of ______typeParameters0.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>>> global::GalroRix.Shared.Interfaces.INetworkService.GetBusStatusesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlags)
            {
                var arguments = new object[] { proxyLocation, cacheFlags };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>>>)requestBuilder.BuildRestResultFuncForMethod("GetBusStatusesAsync", ______typeParameters50)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetDistrictInformationAsync, using ______typeParameters51.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.DistrictInformation>> global::GalroRix.Shared.Interfaces.INetworkService.GetDistrictInformationAsync(string districtId, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { districtId, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.DistrictInformation>>)requestBuilder.BuildRestResultFuncForMethod("GetDistrictInformationAsync", ______typeParameters51)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetPublicDistrictInformationAsync. The four arguments keep the same order
            /// as the public method, checked against ______typeParameters52.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.DistrictInformation>> global::GalroRix.Shared.Interfaces.INetworkService.GetPublicDistrictInformationAsync(string districtId, string tenantOverride, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { districtId, tenantOverride, cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.DistrictInformation>>)requestBuilder.BuildRestResultFuncForMethod("GetPublicDistrictInformationAsync", ______typeParameters52)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit FindDistrictAsync with one string, checked against ______typeParameters53.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.DistrictInformation>>> global::GalroRix.Shared.Interfaces.INetworkService.FindDistrictAsync(string keyword)
            {
                var arguments = new object[] { keyword };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.DistrictInformation>>>)requestBuilder.BuildRestResultFuncForMethod("FindDistrictAsync", ______typeParameters53)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit JoinDistrict. Its name string, without the suffix, must match the public
            /// copy and the interface.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.JoinDistrict(global::GalroRix.Models.DistrictInformation districtInformation, string proxyLocation)
            {
                var arguments = new object[] { districtInformation, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("JoinDistrict", ______typeParameters54)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit LeaveDistrict. The two strings stay in districtId, proxyLocation order.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.LeaveDistrict(string districtId, string proxyLocation)
            {
                var arguments = new object[] { districtId, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("LeaveDistrict", ______typeParameters55)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit SubmitFeedbackAsync, using ______typeParameters56.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.SubmitFeedbackAsync(global::GalroRix.Models.FeedbackSubmission feedbackSubmission, string proxyLocation)
            {
                var arguments = new object[] { feedbackSubmission, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("SubmitFeedbackAsync", ______typeParameters56)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetFormByPublicGuidAsync. The bool still comes before tenantOverride, as in
            /// ______typeParameters57.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.Form>> global::GalroRix.Shared.Interfaces.INetworkService.GetFormByPublicGuidAsync(global::System.Guid id, string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous, string tenantOverride)
            {
                var arguments = new object[] { id, proxyLocation, cacheFlag, allowAnonymous, tenantOverride };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.Form>>)requestBuilder.BuildRestResultFuncForMethod("GetFormByPublicGuidAsync", ______typeParameters57)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetFormsForUserAsync. Its cast to a List of Form must agree with the public
            /// copy.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Form>>> global::GalroRix.Shared.Interfaces.INetworkService.GetFormsForUserAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Form>>>)requestBuilder.BuildRestResultFuncForMethod("GetFormsForUserAsync", ______typeParameters58)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetFormResponseAsync. The int id is boxed first, checked against
            /// ______typeParameters59.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.FormResponse>> global::GalroRix.Shared.Interfaces.INetworkService.GetFormResponseAsync(int id, string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { id, proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.FormResponse>>)requestBuilder.BuildRestResultFuncForMethod("GetFormResponseAsync", ______typeParameters59)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit SendFormResponseAsync, which keeps proxyLocation before formResponse.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>> global::GalroRix.Shared.Interfaces.INetworkService.SendFormResponseAsync(string proxyLocation, global::GalroRix.Models.FormResponse formResponse)
            {
                var arguments = new object[] { proxyLocation, formResponse };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("SendFormResponseAsync", ______typeParameters60)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit SendPublicFormResponseAsync, with the same five-argument order, checked
            /// against ______typeParameters61.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>> global::GalroRix.Shared.Interfaces.INetworkService.SendPublicFormResponseAsync(global::System.Guid id, global::GalroRix.Models.FormResponse formResponse, string proxyLocation, bool allowAnonymous, string tenantOverride)
            {
                var arguments = new object[] { id, formResponse, proxyLocation, allowAnonymous, tenantOverride };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("SendPublicFormResponseAsync", ______typeParameters61)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetFormResponsesForUsersAsync, using ______typeParameters62.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.FormResponse>>> global::GalroRix.Shared.Interfaces.INetworkService.GetFormResponsesForUsersAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.FormResponse>>>)requestBuilder.BuildRestResultFuncForMethod("GetFormResponsesForUsersAsync", ______typeParameters62)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit IsFormPublicAsync, with tenantOverride before allowAnonymous as in its
            /// public twin.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>> global::GalroRix.Shared.Interfaces.INetworkService.IsFormPublicAsync(global::System.Guid id, string proxyLocation, string tenantOverride, bool allowAnonymous)
            {
                var arguments = new object[] { id, proxyLocation, tenantOverride, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("IsFormPublicAsync", ______typeParameters63)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetGradesAsync, using ______typeParameters64.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Grade>>> global::GalroRix.Shared.Interfaces.INetworkService.GetGradesAsync(string proxyLocation, string tenantOverride, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { proxyLocation, tenantOverride, cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Grade>>>)requestBuilder.BuildRestResultFuncForMethod("GetGradesAsync", ______typeParameters64)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetMapSettingsAsync. Both value-type arguments are boxed.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MapSettings>> global::GalroRix.Shared.Interfaces.INetworkService.GetMapSettingsAsync(global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MapSettings>>)requestBuilder.BuildRestResultFuncForMethod("GetMapSettingsAsync", ______typeParameters65)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetMessageCategoriesAsync, using ______typeParameters66.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.MessageCategory>>> global::GalroRix.Shared.Interfaces.INetworkService.GetMessageCategoriesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.MessageCategory>>>)requestBuilder.BuildRestResultFuncForMethod("GetMessageCategoriesAsync", ______typeParameters66)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetMessagesAsync, with the filter model first.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Message>>> global::GalroRix.Shared.Interfaces.INetworkService.GetMessagesAsync(global::GalroRix.Models.MessageFilter messageFilter, string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { messageFilter, proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Message>>>)requestBuilder.BuildRestResultFuncForMethod("GetMessagesAsync", ______typeParameters67)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit SendMessageAsync, using ______typeParameters68.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.SendMessageAsync(global::GalroRix.Models.Message message, string proxyLocation)
            {
                var arguments = new object[] { message, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("SendMessageAsync", ______typeParameters68)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetMessageTypesAsync, using ______typeParameters69.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.MessageType>>> global::GalroRix.Shared.Interfaces.INetworkService.GetMessageTypesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.MessageType>>>)requestBuilder.BuildRestResultFuncForMethod("GetMessageTypesAsync", ______typeParameters69)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit RegisterDeviceAsync, using ______typeParameters70.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.RegisterDeviceAsync(global::GalroRix.Models.DeviceRegistration deviceRegistration, string proxyLocation)
            {
                var arguments = new object[] { deviceRegistration, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("RegisterDeviceAsync", ______typeParameters70)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit UnregisterDeviceAsync, with three strings in the same order.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.UnregisterDeviceAsync(string idOrHandle, string type, string proxyLocation)
            {
                var arguments = new object[] { idOrHandle, type, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("UnregisterDeviceAsync", ______typeParameters71)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetProgramsAsync, using ______typeParameters72.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Program>>> global::GalroRix.Shared.Interfaces.INetworkService.GetProgramsAsync(string proxyLocation, string tenantOverride, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { proxyLocation, tenantOverride, cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Program>>>)requestBuilder.BuildRestResultFuncForMethod("GetProgramsAsync", ______typeParameters72)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetReleaseNotesAsync, using ______typeParameters73.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.ReleaseNote>>> global::GalroRix.Shared.Interfaces.INetworkService.GetReleaseNotesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.ReleaseNote>>>)requestBuilder.BuildRestResultFuncForMethod("GetReleaseNotesAsync", ______typeParameters73)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetRulesAsync, using ______typeParameters74.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>>> global::GalroRix.Shared.Interfaces.INetworkService.GetRulesAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>>>)requestBuilder.BuildRestResultFuncForMethod("GetRulesAsync", ______typeParameters74)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit AnswerRulesAsync. ______typeParameters75 names the declared IEnumerable
            /// type.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MyRideStudent>> global::GalroRix.Shared.Interfaces.INetworkService.AnswerRulesAsync(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule> rules, string proxyLocation)
            {
                var arguments = new object[] { rules, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MyRideStudent>>)requestBuilder.BuildRestResultFuncForMethod("AnswerRulesAsync", ______typeParameters75)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetStudentScansAsync, using ______typeParameters76.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Scan>>> global::GalroRix.Shared.Interfaces.INetworkService.GetStudentScansAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Scan>>>)requestBuilder.BuildRestResultFuncForMethod("GetStudentScansAsync", ______typeParameters76)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetScansForStudentAsync, with the int studentId boxed first.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Scan>>> global::GalroRix.Shared.Interfaces.INetworkService.GetScansForStudentAsync(int studentId, string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { studentId, proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.List<global::GalroRix.Models.Scan>>>)requestBuilder.BuildRestResultFuncForMethod("GetScansForStudentAsync", ______typeParameters77)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit FindNearbySchoolsForGradeAndAddressAsync, using ______typeParameters78.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.SchoolSearchResult>>> global::GalroRix.Shared.Interfaces.INetworkService.FindNearbySchoolsForGradeAndAddressAsync(global::GalroRix.Models.SchoolSearchRequest request, string proxyLocation, string tenantOverride, bool allowAnonymous)
            {
                var arguments = new object[] { request, proxyLocation, tenantOverride, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.SchoolSearchResult>>>)requestBuilder.BuildRestResultFuncForMethod("FindNearbySchoolsForGradeAndAddressAsync", ______typeParameters78)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetAllSharesForStudentAsync, using ______typeParameters79.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IList<string>>> global::GalroRix.Shared.Interfaces.INetworkService.GetAllSharesForStudentAsync(int studentId, string proxyLocation)
            {
                var arguments = new object[] { studentId, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IList<string>>>)requestBuilder.BuildRestResultFuncForMethod("GetAllSharesForStudentAsync", ______typeParameters79)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit ShareStudentAsync. Its list matches DeleteSharesFromStudentAsync, so the
            /// name decides.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.ShareStudentAsync(int studentId, global::System.Collections.Generic.List<string> emails, string proxyLocation)
            {
                var arguments = new object[] { studentId, emails, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("ShareStudentAsync", ______typeParameters80)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit DeleteSharesFromStudentAsync, using ______typeParameters81.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.DeleteSharesFromStudentAsync(int studentId, global::System.Collections.Generic.List<string> emails, string proxyLocation)
            {
                var arguments = new object[] { studentId, emails, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("DeleteSharesFromStudentAsync", ______typeParameters81)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetStudentsAsync, with the cast to an IList of MyRideStudent.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IList<global::GalroRix.Models.MyRideStudent>>> global::GalroRix.Shared.Interfaces.INetworkService.GetStudentsAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IList<global::GalroRix.Models.MyRideStudent>>>)requestBuilder.BuildRestResultFuncForMethod("GetStudentsAsync", ______typeParameters82)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit RemoveStudentsAsync with one boxed int.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.RemoveStudentsAsync(int studentId, string proxyLocation)
            {
                var arguments = new object[] { studentId, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("RemoveStudentsAsync", ______typeParameters83)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit AddStudentToUserAsync, using ______typeParameters84.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.AddStudentToUserAsync(global::GalroRix.Models.MyRideStudent student, string proxyLocation)
            {
                var arguments = new object[] { student, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("AddStudentToUserAsync", ______typeParameters84)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit OptOutStudentsAsync, the list version, using ______typeParameters85.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.OptOutStudentsAsync(global::System.Collections.Generic.IList<global::GalroRix.Models.StudentOptOut> studentOptOuts, string proxyLocation)
            {
                var arguments = new object[] { studentOptOuts, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("OptOutStudentsAsync", ______typeParameters85)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit OptOutStudentAsync, the single-item version, using ______typeParameters86.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.OptOutStudentAsync(global::GalroRix.Models.StudentOptOut studentOptOut, string proxyLocation)
            {
                var arguments = new object[] { studentOptOut, proxyLocation };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("OptOutStudentAsync", ______typeParameters86)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetScheduledTermsAsync, using ______typeParameters87.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.Term>>> global::GalroRix.Shared.Interfaces.INetworkService.GetScheduledTermsAsync(string proxyLocation, string tenantOverride, global::GalroRix.Models.CacheFlags cacheFlag, bool allowAnonymous)
            {
                var arguments = new object[] { proxyLocation, tenantOverride, cacheFlag, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.Term>>>)requestBuilder.BuildRestResultFuncForMethod("GetScheduledTermsAsync", ______typeParameters87)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetDefaultTermAsync, using ______typeParameters88.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.Term>> global::GalroRix.Shared.Interfaces.INetworkService.GetDefaultTermAsync(string proxyLocation, global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { proxyLocation, cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.Term>>)requestBuilder.BuildRestResultFuncForMethod("GetDefaultTermAsync", ______typeParameters88)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetRunsByLocationAsync, using ______typeParameters89.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.TransportationSearchResult>>> global::GalroRix.Shared.Interfaces.INetworkService.GetRunsByLocationAsync(global::GalroRix.Models.TransportationSearchRequest request, string proxyLocation, string tenantOverride, bool allowAnonymous)
            {
                var arguments = new object[] { request, proxyLocation, tenantOverride, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.TransportationSearchResult>>>)requestBuilder.BuildRestResultFuncForMethod("GetRunsByLocationAsync", ______typeParameters89)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetCurrentUserAsync with its single CacheFlags argument.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MyRideUser>> global::GalroRix.Shared.Interfaces.INetworkService.GetCurrentUserAsync(global::GalroRix.Models.CacheFlags cacheFlag)
            {
                var arguments = new object[] { cacheFlag };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<global::GalroRix.Models.MyRideUser>>)requestBuilder.BuildRestResultFuncForMethod("GetCurrentUserAsync", ______typeParameters90)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit ChangeCurrentUserPasswordAsync, using ______typeParameters91.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.ChangeCurrentUserPasswordAsync(global::GalroRix.Models.ResetPassword resetPassword)
            {
                var arguments = new object[] { resetPassword };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("ChangeCurrentUserPasswordAsync", ______typeParameters91)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit ResendConfirmationEmailAsync, using ______typeParameters92.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.ResendConfirmationEmailAsync(string username, bool allowAnonymous)
            {
                var arguments = new object[] { username, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("ResendConfirmationEmailAsync", ______typeParameters92)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit ResendVerificationCodeAsync. The token travels in the array exactly as in
            /// the public copy.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.ResendVerificationCodeAsync(global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { cancellationToken };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("ResendVerificationCodeAsync", ______typeParameters93)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit UpdateCurrentUserAsync, with the model then the token.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.UpdateCurrentUserAsync(global::GalroRix.Models.MyRideUser user, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { user, cancellationToken };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("UpdateCurrentUserAsync", ______typeParameters94)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit DeleteCurrentUserAsync, with an empty argument array and Array.Empty of
            /// Type.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.DeleteCurrentUserAsync()
            {
                var arguments = new object[] {  };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("DeleteCurrentUserAsync", global::System.Array.Empty<global::System.Type>())(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit VerifyAndUpdateUsername, using ______typeParameters95.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.VerifyAndUpdateUsername(global::GalroRix.Models.EmailChangeVerificationRequest request, global::System.Threading.CancellationToken cancellationToken)
            {
                var arguments = new object[] { request, cancellationToken };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("VerifyAndUpdateUsername", ______typeParameters95)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GenerateTotpMfaTokenAsync, which takes no parameters.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.GenerateTotpMfaTokenAsync()
            {
                var arguments = new object[] {  };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("GenerateTotpMfaTokenAsync", global::System.Array.Empty<global::System.Type>())(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit VerifyTotpMfaTokenAsync, whose result wraps a bool.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>> global::GalroRix.Shared.Interfaces.INetworkService.VerifyTotpMfaTokenAsync(string code)
            {
                var arguments = new object[] { code };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<bool>>)requestBuilder.BuildRestResultFuncForMethod("VerifyTotpMfaTokenAsync", ______typeParameters96)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit UpdateUserMfaPreferenceAsync, using ______typeParameters97.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.UpdateUserMfaPreferenceAsync(string mfaType)
            {
                var arguments = new object[] { mfaType };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("UpdateUserMfaPreferenceAsync", ______typeParameters97)(Client, arguments)).ConfigureAwait(false);
            }

            /// <summary>
            /// Explicit GetApiVersion, the last twin, using ______typeParameters98.
            /// </summary>
            async global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>> global::GalroRix.Shared.Interfaces.INetworkService.GetApiVersion(string proxyLocation, bool allowAnonymous)
            {
                var arguments = new object[] { proxyLocation, allowAnonymous };
                return
                    await ((global::System.Threading.Tasks.Task<global::Refit.ApiResponse<string>>)requestBuilder.BuildRestResultFuncForMethod("GetApiVersion", ______typeParameters98)(Client, arguments)).ConfigureAwait(false);
            }
        }
    }
}
