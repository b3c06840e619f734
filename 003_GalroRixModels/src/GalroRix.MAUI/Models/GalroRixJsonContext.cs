#pragma warning disable CS0162 // Unreachable code detected
#pragma warning disable CS0219 // Unused local
#pragma warning disable SYSLIB1223 // Type or member marked experimental

namespace GalroRix.Models
{
    public partial class GalroRixJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes a RunInfo as one JSON object with its properties in a fixed order. Strings,
        /// nullable numbers, dates, lists and the extent tuple are left out entirely when null
        /// rather than written as null. The three booleans and VehicleStatus are always present.
        /// For example, a RunInfo with only RunName set to "A" gives
        /// {"RunName":"A","IsAdvanced":false,"IsCurrentRun":false,"ShowStopTimes":false,"VehicleStatus":…}.
        /// </summary>
        private void RunInfoSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.RunInfo? value)
        {
            // A null RunInfo becomes the JSON literal null. The method returns before
            // WriteStartObject, so it never leaves an object open.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            string? valueRunName = value.RunName;
            if (valueRunName != null)
            {
                writer.WriteString(PropName_RunName, valueRunName);
            }

            // Nullable ints go through JsonSerializer with the NullableInt32 metadata instead of
            // WriteNumber, so the options' settings for that type apply. Only non-null values
            // reach this call because of the check.
            int? valueRunId = value.RunId;
            if (valueRunId != null)
            {
                writer.WritePropertyName(PropName_RunId);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueRunId, NullableInt32);
            }

            // IsAdvanced is a plain bool, so it is written on every call, even when false.
            writer.WriteBoolean(PropName_IsAdvanced, value.IsAdvanced);
            string? valueRunDescription = value.RunDescription;
            if (valueRunDescription != null)
            {
                writer.WriteString(PropName_RunDescription, valueRunDescription);
            }

            // Each nullable date is serialized through NullableDateTime only when it has a value;
            // otherwise the EffectiveDateFrom and EffectiveDateTo keys are missing from the
            // output.
            global::System.DateTime? valueEffectiveDateFrom = value.EffectiveDateFrom;
            if (valueEffectiveDateFrom != null)
            {
                writer.WritePropertyName(PropName_EffectiveDateFrom);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueEffectiveDateFrom, NullableDateTime);
            }

            global::System.DateTime? valueEffectiveDateTo = value.EffectiveDateTo;
            if (valueEffectiveDateTo != null)
            {
                writer.WritePropertyName(PropName_EffectiveDateTo);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueEffectiveDateTo, NullableDateTime);
            }

            // A non-null RunningDays list is handed to ListNullableDateTimeSerializeHandler, which
            // writes the array and its possibly null entries. A null list drops the key
            // altogether.
            global::System.Collections.Generic.List<global::System.DateTime?>? valueRunningDays = value.RunningDays;
            if (valueRunningDays != null)
            {
                writer.WritePropertyName(PropName_RunningDays);
                ListNullableDateTimeSerializeHandler(writer, valueRunningDays);
            }

            string? valueDays = value.Days;
            if (valueDays != null)
            {
                writer.WriteString(PropName_Days, valueDays);
            }

            string? valueBusNumber = value.BusNumber;
            if (valueBusNumber != null)
            {
                writer.WriteString(PropName_BusNumber, valueBusNumber);
            }

            string? valueRolloutBusNumber = value.RolloutBusNumber;
            if (valueRolloutBusNumber != null)
            {
                writer.WriteString(PropName_RolloutBusNumber, valueRolloutBusNumber);
            }

            string? valueAssetUniqueId = value.AssetUniqueId;
            if (valueAssetUniqueId != null)
            {
                writer.WriteString(PropName_AssetUniqueId, valueAssetUniqueId);
            }

            string? valueDriverName = value.DriverName;
            if (valueDriverName != null)
            {
                writer.WriteString(PropName_DriverName, valueDriverName);
            }

            string? valueRolloutDriverName = value.RolloutDriverName;
            if (valueRolloutDriverName != null)
            {
                writer.WriteString(PropName_RolloutDriverName, valueRolloutDriverName);
            }

            writer.WriteBoolean(PropName_IsCurrentRun, value.IsCurrentRun);
            string? valueRunTileHeaderText = value.RunTileHeaderText;
            if (valueRunTileHeaderText != null)
            {
                writer.WriteString(PropName_RunTileHeaderText, valueRunTileHeaderText);
            }

            string? valueNewRunTileHeaderText = value.NewRunTileHeaderText;
            if (valueNewRunTileHeaderText != null)
            {
                writer.WriteString(PropName_NewRunTileHeaderText, valueNewRunTileHeaderText);
            }

            string? valueTimeZoneString = value.TimeZoneString;
            if (valueTimeZoneString != null)
            {
                writer.WriteString(PropName_TimeZoneString, valueTimeZoneString);
            }

            int? valueRunType = value.RunType;
            if (valueRunType != null)
            {
                writer.WritePropertyName(PropName_RunType);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueRunType, NullableInt32);
            }

            string? valueTripUniqueId = value.TripUniqueId;
            if (valueTripUniqueId != null)
            {
                writer.WriteString(PropName_TripUniqueId, valueTripUniqueId);
            }

            int? valueStudentId = value.StudentId;
            if (valueStudentId != null)
            {
                writer.WritePropertyName(PropName_StudentId);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueStudentId, NullableInt32);
            }

            // RunDetail and StopsInfo items are written by their own list handlers, so their
            // element shape is defined there rather than here.
            global::System.Collections.Generic.List<global::GalroRix.Models.RunDetail>? valueRunDetail = value.RunDetail;
            if (valueRunDetail != null)
            {
                writer.WritePropertyName(PropName_RunDetail);
                ListRunDetailSerializeHandler(writer, valueRunDetail);
            }

            // ShowStopTimes is written without a null check, like the other non-nullable bools.
            writer.WriteBoolean(PropName_ShowStopTimes, value.ShowStopTimes);
            global::System.Collections.Generic.List<global::GalroRix.Models.StopInfo>? valueStopsInfo = value.StopsInfo;
            if (valueStopsInfo != null)
            {
                writer.WritePropertyName(PropName_StopsInfo);
                ListStopInfoSerializeHandler(writer, valueStopsInfo);
            }

            string? valueRoutePackage = value.RoutePackage;
            if (valueRoutePackage != null)
            {
                writer.WriteString(PropName_RoutePackage, valueRoutePackage);
            }

            string? valueRunPath = value.RunPath;
            if (valueRunPath != null)
            {
                writer.WriteString(PropName_RunPath, valueRunPath);
            }

            // VehicleStatus has no null check and is always written, through the EtaStatus
            // metadata. Its JSON form therefore depends on that metadata and the options.
            writer.WritePropertyName(PropName_VehicleStatus);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.VehicleStatus, EtaStatus);
            string? valueCachedMapColor = value.CachedMapColor;
            if (valueCachedMapColor != null)
            {
                writer.WriteString(PropName_CachedMapColor, valueCachedMapColor);
            }

            (double MinX, double MinY, double MaxX, double MaxY)? valueCachedExtent = value.CachedExtent;
            // The nullable four-double extent is written only when set. It is serialized through
            // the NullableValueTupleDoubleDoubleDoubleDouble metadata, and that metadata decides
            // how the tuple appears.
            if (valueCachedExtent != null)
            {
                writer.WritePropertyName(PropName_CachedExtent);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueCachedExtent, NullableValueTupleDoubleDoubleDoubleDouble);
            }

            // Closes the object opened before RunName. Every path after the null check reaches
            // this line, so the output is always balanced.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds the Scan metadata. When the options supply a custom converter for Scan, the
        /// helper's result is used as is and none of the object metadata below is built. Either
        /// way, the result is stamped with this context as its originating resolver.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.Scan> Create_Scan(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::GalroRix.Models.Scan>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.Scan> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::GalroRix.Models.Scan>
                {
                    // Deserialization creates a Scan with its parameterless constructor and then
                    // fills it through the property setters. There is no constructor-parameter
                    // binding.
                    ObjectCreator = static () => new global::GalroRix.Models.Scan(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ScanPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = ScanSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::GalroRix.Models.Scan>(options, objectInfo);
                // A null NumberHandling leaves number handling to whatever the options specify.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns six property descriptors for Scan, in the same order that ScanSerializeHandler
        /// writes them: StudentId, ScanLocation, StopLatitude, StopLongitude, AssetUniqueId,
        /// ScanDateTime. The array size must equal the number of infoN blocks, or a slot stays null
        /// or the index overflows.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ScanPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];

            // Each descriptor reads and writes through static lambdas that cast the boxed object
            // to Scan. A null JsonPropertyName means no attribute renames the property, so the CLR
            // name is the starting point.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Scan),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Scan)obj).StudentId,
                Setter = static (obj, value) => ((global::GalroRix.Models.Scan)obj).StudentId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StudentId",
                JsonPropertyName = null
            };

            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Scan),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Scan)obj).ScanLocation,
                Setter = static (obj, value) => ((global::GalroRix.Models.Scan)obj).ScanLocation = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ScanLocation",
                JsonPropertyName = null
            };

            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // The latitude and longitude are decimal, not double, so they keep decimal precision
            // when read and written.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Scan),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Scan)obj).StopLatitude,
                Setter = static (obj, value) => ((global::GalroRix.Models.Scan)obj).StopLatitude = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StopLatitude",
                JsonPropertyName = null
            };

            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<decimal>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Scan),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Scan)obj).StopLongitude,
                Setter = static (obj, value) => ((global::GalroRix.Models.Scan)obj).StopLongitude = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StopLongitude",
                JsonPropertyName = null
            };

            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Scan),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Scan)obj).AssetUniqueId,
                Setter = static (obj, value) => ((global::GalroRix.Models.Scan)obj).AssetUniqueId = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AssetUniqueId",
                JsonPropertyName = null
            };

            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Scan),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Scan)obj).ScanDateTime,
                Setter = static (obj, value) => ((global::GalroRix.Models.Scan)obj).ScanDateTime = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ScanDateTime",
                JsonPropertyName = null
            };

            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            return properties;
        }

        /// <summary>
        /// Writes a Scan as one JSON object. StudentId, both coordinates and ScanDateTime are
        /// always written, while ScanLocation and AssetUniqueId are skipped when null. For example,
        /// StudentId 7, latitude 12.5 and longitude -3.25 with both strings null give
        /// {"StudentId":7,"StopLatitude":12.5,"StopLongitude":-3.25,"ScanDateTime":"…"}.
        /// </summary>
        private void ScanSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.Scan? value)
        {
            // A null Scan is written as the JSON literal null, and no object is started.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            // StudentId is a non-nullable int written directly with WriteNumber. Unlike RunInfo's
            // nullable ints, it does not go through JsonSerializer and its metadata.
            writer.WriteNumber(PropName_StudentId, value.StudentId);
            string? valueScanLocation = value.ScanLocation;
            if (valueScanLocation != null)
            {
                writer.WriteString(PropName_ScanLocation, valueScanLocation);
            }

            // The decimal coordinates are written as JSON numbers by the writer's decimal
            // overload.
            writer.WriteNumber(PropName_StopLatitude, value.StopLatitude);
            writer.WriteNumber(PropName_StopLongitude, value.StopLongitude);
            string? valueAssetUniqueId = value.AssetUniqueId;
            if (valueAssetUniqueId != null)
            {
                writer.WriteString(PropName_AssetUniqueId, valueAssetUniqueId);
            }

            // The DateTime overload of WriteString writes the value as an ISO 8601 string.
            writer.WriteString(PropName_ScanDateTime, value.ScanDateTime);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Uses the same sequence as Create_Scan for SchoolSearchRequest: check for a runtime
        /// custom converter, otherwise build object metadata from a parameterless constructor, a
        /// deferred property initializer and a fast-path handler.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.SchoolSearchRequest> Create_SchoolSearchRequest(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::GalroRix.Models.SchoolSearchRequest>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.SchoolSearchRequest> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::GalroRix.Models.SchoolSearchRequest>
                {
                    ObjectCreator = static () => new global::GalroRix.Models.SchoolSearchRequest(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SchoolSearchRequestPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = SchoolSearchRequestSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::GalroRix.Models.SchoolSearchRequest>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // The originating resolver is set whether the metadata came from the custom-converter
            // helper or was built here.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// The default <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <c>GalroRix.Models.Scan</c>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.Scan> Scan
        {
            // The first read asks Options for the Scan metadata, casts it and stores it in _Scan.
            // Later reads return the stored instance without another lookup.
            get => _Scan ?? (_Scan = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.Scan>)Options.GetTypeInfo(typeof(global::GalroRix.Models.Scan)));
        }

        /// <summary>
        /// The default <see cref="global::System.Text.Json.Serialization.Metadata.JsonTypeInfo{T}"/> for <c>GalroRix.Models.SchoolSearchRequest</c>.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.SchoolSearchRequest> SchoolSearchRequest
        {
            // Works the same way as the Scan property, caching the SchoolSearchRequest metadata in
            // _SchoolSearchRequest after the first read.
            get => _SchoolSearchRequest ?? (_SchoolSearchRequest = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.SchoolSearchRequest>)Options.GetTypeInfo(typeof(global::GalroRix.Models.SchoolSearchRequest)));
        }
    }
}
#pragma warning restore CS0162 // Unreachable code detected
#pragma warning restore CS0219 // Unused local
#pragma warning restore SYSLIB1223 // Type or member marked experimental
