/*
 * Supplies compile-time System.Text.Json serialization metadata for the app's models, its lookup
 * and search types, and the address lookup types that come from the Boundary namespace. The empty
 * partial class is completed by the source generator, which reads the attributes on it. Callers
 * pass this context, or one of its generated type-info properties, to JsonSerializer instead of
 * relying on runtime reflection. Metadata is generated for each type named in a JsonSerializable
 * attribute and for the types reachable through its members. A type that is neither listed nor
 * reachable has no metadata here, so add an attribute before serializing a new model through this
 * context.
 */
using GalroRix.Models;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace GalroRix.Models
{
    // These options apply to every type in the context. Output has no indentation. A property
    // whose value is null is left out when writing, so a field the server omits and one it sends
    // as null read the same way. Read-only fields and get-only properties are skipped, so computed
    // getters never appear in the JSON. Matching of property names is case-insensitive when
    // reading, so "busId" and "BusId" both bind. The same type is registered as List and also as
    // IEnumerable where it is exchanged through both, because metadata is looked up by the exact
    // type passed to the serializer.
    [JsonSourceGenerationOptions(WriteIndented = false, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, IgnoreReadOnlyFields = true, IgnoreReadOnlyProperties = true,
        PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(AssociationRule))]

    [JsonSerializable(typeof(LookupItem))]
    [JsonSerializable(typeof(IEnumerable<LookupItem>))]
    [JsonSerializable(typeof(List<LookupItem>))]

    [JsonSerializable(typeof(List<AssociationRule>))]
    [JsonSerializable(typeof(IEnumerable<AssociationRule>))]

    [JsonSerializable(typeof(DistrictInformation))]
    [JsonSerializable(typeof(List<DistrictInformation>))]

    [JsonSerializable(typeof(MyRideUser))]
    [JsonSerializable(typeof(Scan))]
    [JsonSerializable(typeof(List<Scan>))]

    [JsonSerializable(typeof(MyRideStudent))]
    [JsonSerializable(typeof(List<MyRideStudent>))]
    [JsonSerializable(typeof(DistrictConfiguration))]
    [JsonSerializable(typeof(CustomField))]
    [JsonSerializable(typeof(List<CustomField>))]

    [JsonSerializable(typeof(MapSettings))]

    [JsonSerializable(typeof(Message))]
    [JsonSerializable(typeof(List<Message>))]

    [JsonSerializable(typeof(UserInfo))]

    [JsonSerializable(typeof(BusStatus))]
    [JsonSerializable(typeof(IEnumerable<BusStatus>))]
    [JsonSerializable(typeof(List<BusStatus>))]

    [JsonSerializable(typeof(DeviceRegistration))]

    [JsonSerializable(typeof(LiveVehicleConnection))]
    [JsonSerializable(typeof(List<StudentAssociationCache>))]
    [JsonSerializable(typeof(Form))]
    [JsonSerializable(typeof(List<Form>))]

    [JsonSerializable(typeof(FormDistrict))]
    [JsonSerializable(typeof(List<FormDistrict>))]
    [JsonSerializable(typeof(FormCategory))]
    [JsonSerializable(typeof(List<FormCategory>))]

    [JsonSerializable(typeof(FormResponse))]
    [JsonSerializable(typeof(List<FormResponse>))]
    [JsonSerializable(typeof(Term))]
    [JsonSerializable(typeof(List<Term>))]
    [JsonSerializable(typeof(FeedbackSubmission))]
    [JsonSerializable(typeof(List<ReleaseNote>))]

    [JsonSerializable(typeof(ResetPassword))]
    [JsonSerializable(typeof(StudentOptOut))]
    [JsonSerializable(typeof(List<StudentOptOut>))]

    [JsonSerializable(typeof(StudentOptOutStatus))]
    [JsonSerializable(typeof(List<StudentOptOutStatus>))]
    [JsonSerializable(typeof(ErrorCodes))]
    [JsonSerializable(typeof(Grade))]
    [JsonSerializable(typeof(List<Grade>))]
    [JsonSerializable(typeof(SearchGisSettings))]

    // From the Boundary library
    [JsonSerializable(typeof(FindAddressCandidateRequest))]
    [JsonSerializable(typeof(LocatedAddress))]
    [JsonSerializable(typeof(IEnumerable<LocatedAddress>))]
    [JsonSerializable(typeof(List<LocatedAddress>))]
    [JsonSerializable(typeof(Boundary.FindAddressCandidateModel))]

    [JsonSerializable(typeof(SchoolSearchResult))]
    [JsonSerializable(typeof(List<SchoolSearchResult>))]
    [JsonSerializable(typeof(SchoolSearchRequest))]
    [JsonSerializable(typeof(Program))]
    [JsonSerializable(typeof(List<Program>))]

    [JsonSerializable(typeof(TransportationSearchRequest))]
    [JsonSerializable(typeof(TransportationSearchResult))]
    [JsonSerializable(typeof(List<TransportationSearchResult>))]
    [JsonSerializable(typeof(TransportationSearchRunResult))]
    [JsonSerializable(typeof(List<TransportationSearchRunResult>))]
    [JsonSerializable(typeof(TransportationSearchSpatialReference))]
    [JsonSerializable(typeof(TransportationSearchPoint))]
    [JsonSerializable(typeof(TransportationSearchPointGeometry))]
    [JsonSerializable(typeof(TransportationSearchStopResult))]
    [JsonSerializable(typeof(TransportationSearchRunDirection))]
    [JsonSerializable(typeof(TransportationSearchStopType))]
    [JsonSerializable(typeof(TransportationSearchGeometry))]
    [JsonSerializable(typeof(List<TransportationSearchGeometry>))]
    [JsonSerializable(typeof(TransportationSearchPathGeometry))]

    [JsonSerializable(typeof(ArrivalStatus))]
    [JsonSerializable(typeof(StopEta))]
    [JsonSerializable(typeof(List<StopEta>))]

    [JsonSerializable(typeof(FilterDataRequest))]
    [JsonSerializable(typeof(MessageFilter))]
    [JsonSerializable(typeof(MessageCategory))]
    [JsonSerializable(typeof(List<MessageCategory>))]
    [JsonSerializable(typeof(MessageType))]
    [JsonSerializable(typeof(List<MessageType>))]

    [JsonSerializable(typeof(EtaStopMap))]
    [JsonSerializable(typeof(List<EtaStopMap>))]

    [JsonSerializable(typeof(UpdateUserRequest))]
    [JsonSerializable(typeof(EmailChangeVerificationRequest))]

    [JsonSerializable(typeof(UpdateExternalUserRequest))]
    [JsonSerializable(typeof(LockoutTimeMonths))]

    public partial class GalroRixJsonContext : JsonSerializerContext
    {
    }
}
