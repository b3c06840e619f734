#pragma warning disable 8073
#pragma warning disable 3016
#pragma warning disable 8604
#pragma warning disable 8603
#pragma warning disable 8625
namespace GalroRix.Models
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;
    using global::System.Diagnostics.CodeAnalysis;
    using global::GalroRix.Models;

    // These options apply to every type this context describes. Output is compact with no
    // indentation. Null members are dropped when writing, so a RunDetail whose members are all
    // null becomes an empty object. Read-only fields and properties are skipped entirely. Property
    // names match case-insensitively when reading, so "stopid" and "StopId" both bind to the same
    // member. No naming policy is set, so JSON names keep the CLR spelling.
    [JsonSourceGenerationOptions(WriteIndented = false, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, IgnoreReadOnlyFields = true, IgnoreReadOnlyProperties = true, PropertyNameCaseInsensitive = true)]
    [JsonSerializable(typeof(global::GalroRix.Models.AssociationRule))]
    [JsonSerializable(typeof(global::GalroRix.Models.LookupItem))]
    [JsonSerializable(typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LookupItem>))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.LookupItem>))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.AssociationRule>))]
    [JsonSerializable(typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>))]
    [JsonSerializable(typeof(global::GalroRix.Models.DistrictInformation))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.DistrictInformation>))]
    [JsonSerializable(typeof(global::GalroRix.Models.MyRideUser))]
    [JsonSerializable(typeof(global::GalroRix.Models.Scan))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.Scan>))]
    [JsonSerializable(typeof(global::GalroRix.Models.MyRideStudent))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.MyRideStudent>))]
    [JsonSerializable(typeof(global::GalroRix.Models.DistrictConfiguration))]
    [JsonSerializable(typeof(global::GalroRix.Models.CustomField))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.CustomField>))]
    [JsonSerializable(typeof(global::GalroRix.Models.MapSettings))]
    [JsonSerializable(typeof(global::GalroRix.Models.Message))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.Message>))]
    [JsonSerializable(typeof(global::GalroRix.Models.UserInfo))]
    [JsonSerializable(typeof(global::GalroRix.Models.BusStatus))]
    [JsonSerializable(typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.BusStatus>))]
    [JsonSerializable(typeof(global::GalroRix.Models.DeviceRegistration))]
    [JsonSerializable(typeof(global::GalroRix.Models.LiveVehicleConnection))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.StudentAssociationCache>))]
    [JsonSerializable(typeof(global::GalroRix.Models.Form))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.Form>))]
    [JsonSerializable(typeof(global::GalroRix.Models.FormDistrict))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.FormDistrict>))]
    [JsonSerializable(typeof(global::GalroRix.Models.FormCategory))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.FormCategory>))]
    [JsonSerializable(typeof(global::GalroRix.Models.FormResponse))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.FormResponse>))]
    [JsonSerializable(typeof(global::GalroRix.Models.Term))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.Term>))]
    [JsonSerializable(typeof(global::GalroRix.Models.FeedbackSubmission))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.ReleaseNote>))]
    [JsonSerializable(typeof(global::GalroRix.Models.ResetPassword))]
    [JsonSerializable(typeof(global::GalroRix.Models.StudentOptOut))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.StudentOptOut>))]
    [JsonSerializable(typeof(global::GalroRix.Models.StudentOptOutStatus))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.StudentOptOutStatus>))]
    [JsonSerializable(typeof(global::GalroRix.Models.ErrorCodes))]
    [JsonSerializable(typeof(global::GalroRix.Models.Grade))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.Grade>))]
    [JsonSerializable(typeof(global::GalroRix.Models.SearchGisSettings))]
    [JsonSerializable(typeof(global::GalroRix.Models.FindAddressCandidateRequest))]
    [JsonSerializable(typeof(global::GalroRix.Models.LocatedAddress))]
    [JsonSerializable(typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LocatedAddress>))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.LocatedAddress>))]
    [JsonSerializable(typeof(global::GalroRix.Models.FindAddressCandidateModel))]
    [JsonSerializable(typeof(global::GalroRix.Models.SchoolSearchResult))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.SchoolSearchResult>))]
    [JsonSerializable(typeof(global::GalroRix.Models.SchoolSearchRequest))]
    [JsonSerializable(typeof(global::GalroRix.Models.Program))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.Program>))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchRequest))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchResult))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.TransportationSearchResult>))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchRunResult))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.TransportationSearchRunResult>))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchSpatialReference))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchPoint))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchPointGeometry))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchStopResult))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchRunDirection))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchStopType))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchGeometry))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.TransportationSearchGeometry>))]
    [JsonSerializable(typeof(global::GalroRix.Models.TransportationSearchPathGeometry))]
    [JsonSerializable(typeof(global::GalroRix.Models.ArrivalStatus))]
    [JsonSerializable(typeof(global::GalroRix.Models.StopEta))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.StopEta>))]
    [JsonSerializable(typeof(global::GalroRix.Models.FilterDataRequest))]
    [JsonSerializable(typeof(global::GalroRix.Models.MessageFilter))]
    [JsonSerializable(typeof(global::GalroRix.Models.MessageCategory))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.MessageCategory>))]
    [JsonSerializable(typeof(global::GalroRix.Models.MessageType))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.MessageType>))]
    [JsonSerializable(typeof(global::GalroRix.Models.EtaStopMap))]
    [JsonSerializable(typeof(global::System.Collections.Generic.List<global::GalroRix.Models.EtaStopMap>))]
    [JsonSerializable(typeof(global::GalroRix.Models.UpdateUserRequest))]
    [JsonSerializable(typeof(global::GalroRix.Models.EmailChangeVerificationRequest))]
    [JsonSerializable(typeof(global::GalroRix.Models.UpdateExternalUserRequest))]
    [JsonSerializable(typeof(global::GalroRix.Models.LockoutTimeMonths))]
    public partial class GalroRixJsonContext : JsonSerializerContext
    {
        // Builds RunDetail's JsonTypeInfo for the given options. A custom converter that the
        // options supply takes precedence. Otherwise an object contract is created from a
        // constructor, lazily built property metadata, and a direct-write handler.
        private JsonTypeInfo<global::GalroRix.Models.RunDetail> Create_RunDetail(JsonSerializerOptions options)
        {
            // If the helper yields type info, that info comes from a converter registered at
            // runtime and is used unchanged. The object metadata in the block below is then never
            // built, and RunDetailPropInit and RunDetailSerializeHandler play no part for this
            // type.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::GalroRix.Models.RunDetail>(options, out JsonTypeInfo<global::GalroRix.Models.RunDetail> jsonTypeInfo))
            {
                // ObjectCreator is what deserialization calls to get an empty instance before any
                // setters run. PropertyMetadataInitializer is a delegate, so RunDetailPropInit
                // runs only when the property list is first needed, not here.
                var objectInfo = new JsonObjectInfoValues<global::GalroRix.Models.RunDetail>
                {
                    // Reading depends on RunDetail having an accessible parameterless constructor.
                    // Properties are then filled one at a time through the setters in the property
                    // table.
                    ObjectCreator = () => new global::GalroRix.Models.RunDetail(),
                    PropertyMetadataInitializer = _ => RunDetailPropInit(options),
                    SerializeHandler = RunDetailSerializeHandler
                };

                // CreateObjectInfo combines the options with the values above into the finished
                // contract that the serializer uses for both reading and writing.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::GalroRix.Models.RunDetail>(options, objectInfo);
                // This leaves number handling at the default value of its type for RunDetail as a
                // whole. No quoted-number or named-float behaviour is requested at the type level
                // here.
                jsonTypeInfo.NumberHandling = default;
            }

            // This assignment sits outside the if block on purpose. Type info from either branch,
            // including one built around a runtime converter, is tagged as produced by this
            // context before it is returned.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        // Returns the metadata for RunDetail's 14 public properties. Each entry pairs a name with
        // a typed getter and setter that cast the boxed object to RunDetail. A wrong declaring
        // type would fail that cast at runtime.
        private static JsonPropertyInfo[] RunDetailPropInit(JsonSerializerOptions options)
        {
            // The array length must equal the number of entries filled below. Index order is the
            // order the serializer sees the properties in, matching the write order in
            // RunDetailSerializeHandler.
            var properties = new JsonPropertyInfo[14];

            // Every entry has the same shape. Converter is null, so the converter for the value
            // type, here int?, comes from the options. JsonPropertyName is null, so the JSON name
            // is PropertyName as written. IgnoreCondition and NumberHandling are left at default,
            // so no per-property override is set and the WhenWritingNull rule from the options
            // attribute governs.
            var info0 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).DirectionId,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).DirectionId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DirectionId",
                JsonPropertyName = null
            };

            // CreatePropertyInfo turns the plain values into a JsonPropertyInfo bound to these
            // options. Each index from 0 to 13 receives exactly one such result.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            // String properties such as Directions and DirectionGeomLine have reference-type
            // values. Under WhenWritingNull, a null string is omitted on write rather than emitted
            // as JSON null.
            var info1 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).Directions,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).Directions = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Directions",
                JsonPropertyName = null
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Distance and Time are decimal? values. When read, a JSON number with a fraction,
            // such as 2.75, keeps its decimal precision instead of passing through binary floating
            // point.
            var info2 = new JsonPropertyInfoValues<decimal?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).Distance,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).Distance = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Distance",
                JsonPropertyName = null
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<decimal?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).Time,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).Time = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Time",
                JsonPropertyName = null
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).DirectionGeomLine,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).DirectionGeomLine = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DirectionGeomLine",
                JsonPropertyName = null
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            // StopTime is a DateTime?. The default DateTime converter reads and writes ISO 8601
            // text, for example "2000-01-01T08:15:00". A JSON null leaves the property null.
            var info5 = new JsonPropertyInfoValues<DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).StopTime,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).StopTime = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StopTime",
                JsonPropertyName = null
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).StopId,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).StopId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StopId",
                JsonPropertyName = null
            };

            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            var info7 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).RunStopId,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).RunStopId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunStopId",
                JsonPropertyName = null
            };

            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).RunStopSeq,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).RunStopSeq = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunStopSeq",
                JsonPropertyName = null
            };

            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);

            var info9 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).DirectionSeq,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).DirectionSeq = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DirectionSeq",
                JsonPropertyName = null
            };

            properties[9] = JsonMetadataServices.CreatePropertyInfo(options, info9);

            // The three distance-to values use double? rather than the decimal? used for Distance,
            // so they carry binary floating-point values.
            var info10 = new JsonPropertyInfoValues<double?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).DistanceToVehicle,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).DistanceToVehicle = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DistanceToVehicle",
                JsonPropertyName = null
            };

            properties[10] = JsonMetadataServices.CreatePropertyInfo(options, info10);

            var info11 = new JsonPropertyInfoValues<double?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).DistanceToStartPoint,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).DistanceToStartPoint = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DistanceToStartPoint",
                JsonPropertyName = null
            };

            properties[11] = JsonMetadataServices.CreatePropertyInfo(options, info11);

            var info12 = new JsonPropertyInfoValues<double?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).DistanceToEndPoint,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).DistanceToEndPoint = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DistanceToEndPoint",
                JsonPropertyName = null
            };

            properties[12] = JsonMetadataServices.CreatePropertyInfo(options, info12);

            // TripGroupId is the last entry, index 13. Adding a property means growing the array
            // size above, adding a matching entry here, and adding a matching block in
            // RunDetailSerializeHandler.
            var info13 = new JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunDetail),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunDetail)obj).TripGroupId,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunDetail)obj).TripGroupId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TripGroupId",
                JsonPropertyName = null
            };

            // The array is now full. Any index left unset would stay null in the returned
            // metadata.
            properties[13] = JsonMetadataServices.CreatePropertyInfo(options, info13);

            // The serializer keeps this array as RunDetail's property list. Reading binds incoming
            // names against it case-insensitively.
            return properties;
        }

        // Writes a RunDetail straight to the writer without walking the property table. Members
        // are written in a fixed order and null members are skipped. For example, DirectionId = 5,
        // Directions = "Turn left" and everything else null produces an object with just those two
        // members, in that order.
        private void RunDetailSerializeHandler(Utf8JsonWriter writer, global::GalroRix.Models.RunDetail? value)
        {
            // A null RunDetail is written as a JSON null literal instead of an object. This lets a
            // null inside a List of RunDetail round-trip as null.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Every path past the null check opens exactly one object here and closes it at the
            // end. The writer stays balanced even when all 14 members are null and skipped, which
            // yields {}.
            writer.WriteStartObject();

            // Each property is read once into a local, so the getter runs only once per value. The
            // null test here matches the WhenWritingNull option, so the output agrees with what
            // the metadata path would write.
            int? valueId = value.DirectionId;
            if (valueId != null)
            {
                writer.WritePropertyName(PropName_DirectionId);
                // The non-null int? is handed to JsonSerializer with the NullableInt32 type info,
                // which writes the plain number after the property name.
                JsonSerializer.Serialize(writer, valueId, NullableInt32);
            }

            // Strings are written with WriteString, which emits the name and the escaped text in
            // one call. No separate type info is needed for them.
            string? valueDirections = value.Directions;
            if (valueDirections != null)
            {
                writer.WriteString(PropName_Directions, valueDirections);
            }

            // Decimal values go through the NullableDecimal type info, so a value such as 12.50 is
            // written with its decimal digits as a JSON number.
            decimal? valueDistance = value.Distance;
            if (valueDistance != null)
            {
                writer.WritePropertyName(PropName_Distance);
                JsonSerializer.Serialize(writer, valueDistance, NullableDecimal);
            }

            decimal? valueTime = value.Time;
            if (valueTime != null)
            {
                writer.WritePropertyName(PropName_Time);
                JsonSerializer.Serialize(writer, valueTime, NullableDecimal);
            }

            string? valueDirectionGeomLine = value.DirectionGeomLine;
            if (valueDirectionGeomLine != null)
            {
                writer.WriteString(PropName_DirectionGeomLine, valueDirectionGeomLine);
            }

            // A non-null StopTime is written through the NullableDateTime type info. The output is
            // a JSON string, not a number.
            DateTime? valueStopTime = value.StopTime;
            if (valueStopTime != null)
            {
                writer.WritePropertyName(PropName_StopTime);
                JsonSerializer.Serialize(writer, valueStopTime, NullableDateTime);
            }

            int? valueStopId = value.StopId;
            if (valueStopId != null)
            {
                writer.WritePropertyName(PropName_StopId);
                JsonSerializer.Serialize(writer, valueStopId, NullableInt32);
            }

            int? valueRunStopId = value.RunStopId;
            if (valueRunStopId != null)
            {
                writer.WritePropertyName(PropName_RunStopId);
                JsonSerializer.Serialize(writer, valueRunStopId, NullableInt32);
            }

            int? valueRunStopSeq = value.RunStopSeq;
            if (valueRunStopSeq != null)
            {
                writer.WritePropertyName(PropName_RunStopSeq);
                JsonSerializer.Serialize(writer, valueRunStopSeq, NullableInt32);
            }

            int? valueDirectionSeq = value.DirectionSeq;
            if (valueDirectionSeq != null)
            {
                writer.WritePropertyName(PropName_DirectionSeq);
                JsonSerializer.Serialize(writer, valueDirectionSeq, NullableInt32);
            }

            // The double? distances go through NullableDouble. Whether non-finite values such as
            // NaN can be written depends on the number handling in the options, since nothing here
            // overrides it.
            double? valueDistanceToVehicle = value.DistanceToVehicle;
            if (valueDistanceToVehicle != null)
            {
                writer.WritePropertyName(PropName_DistanceToVehicle);
                JsonSerializer.Serialize(writer, valueDistanceToVehicle, NullableDouble);
            }

            double? valueDistanceToStartPoint = value.DistanceToStartPoint;
            if (valueDistanceToStartPoint != null)
            {
                writer.WritePropertyName(PropName_DistanceToStartPoint);
                JsonSerializer.Serialize(writer, valueDistanceToStartPoint, NullableDouble);
            }

            double? valueDistanceToEndPoint = value.DistanceToEndPoint;
            if (valueDistanceToEndPoint != null)
            {
                writer.WritePropertyName(PropName_DistanceToEndPoint);
                JsonSerializer.Serialize(writer, valueDistanceToEndPoint, NullableDouble);
            }

            // TripGroupId is written last, matching its position in the property table.
            int? valueTripGroupId = value.TripGroupId;
            if (valueTripGroupId != null)
            {
                writer.WritePropertyName(PropName_TripGroupId);
                JsonSerializer.Serialize(writer, valueTripGroupId, NullableInt32);
            }

            // This closes the object opened after the null check. Every non-null member has been
            // written by this point.
            writer.WriteEndObject();
        }
        // Exposes the JsonTypeInfo for RunInfo, so callers can pass it straight to JsonSerializer
        // instead of looking it up by Type.
        public JsonTypeInfo<global::GalroRix.Models.RunInfo> RunInfo
        {
            // On first access, ??= asks Options for the RunInfo type info, casts it to the typed
            // form, and stores it in _RunInfo. Later accesses return the stored instance without
            // resolving again. The cast assumes the resolved info is typed for RunInfo.
            get => _RunInfo ??= (JsonTypeInfo<global::GalroRix.Models.RunInfo>)Options.GetTypeInfo(typeof(global::GalroRix.Models.RunInfo));
        }
    }
}
