/*
 * Supplies System.Text.Json metadata and direct JSON writers for SearchGisSettings, StopEta and
 * StopInfo, so these types can be serialized through this context without reflection. For each
 * type, a Create_ method builds a JsonTypeInfo from three parts: a parameterless object creator, a
 * property initializer that runs only when needed, and a serialize handler. If a converter
 * registered at runtime already handles the type, that converter's info is used instead. The
 * public properties resolve that info through Options.GetTypeInfo and cache it in backing fields.
 * The SerializeHandler methods write properties in a fixed order using shared PropName_ fields,
 * skip reference-typed properties that are null, and write every value-typed property.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace GalroRix.Models
{
    public partial class GalroRixJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the property metadata array for SearchGisSettings against the given options.
        /// JsonPropertyName is null on every entry, so the JSON name comes from PropertyName after
        /// any naming policy set in those options. Each getter and setter is a static lambda that
        /// casts the boxed object, so no reflection is needed to read or write a property.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] SearchGisSettingsPropInit(System.Text.Json.JsonSerializerOptions options)
        {
            // The array length must equal the number of info blocks that follow, which fill
            // indices 0 and 1 in declaration order.
            var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            // Converter and IgnoreCondition are null, so the converter for List<string> and the
            // ignore rules both come from the options rather than from this property.
            var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<List<string>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SearchGisSettings),
                Converter = null,
                Getter = static obj => ((SearchGisSettings)obj).GeoCoderUris,
                Setter = static (obj, value) => ((SearchGisSettings)obj).GeoCoderUris = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "GeoCoderUris",
                JsonPropertyName = null
            };
            // CreatePropertyInfo combines the description with the options, and the options'
            // converter for the property type is resolved there.
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // NumberHandling is null here, so SearchRadius follows whatever number handling the
            // type or the options set, such as reading quoted numbers.
            var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(SearchGisSettings),
                Converter = null,
                Getter = static obj => ((SearchGisSettings)obj).SearchRadius,
                Setter = static (obj, value) => ((SearchGisSettings)obj).SearchRadius = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "SearchRadius",
                JsonPropertyName = null
            };
            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            return properties;
        }

        /// <summary>
        /// Writes a SearchGisSettings straight to the writer as the fast path for serialization. A
        /// null instance becomes the JSON literal null. A null GeoCoderUris is left out entirely
        /// rather than written as null. For example, GeoCoderUris=null and SearchRadius=500 produce
        /// {"SearchRadius":500}.
        /// </summary>
        private void SearchGisSettingsSerializeHandler(System.Text.Json.Utf8JsonWriter writer, SearchGisSettings? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            {
                // Reads the property once into a local, so the null check and the write both see
                // the same list.
                var __value_GeoCoderUris = value.GeoCoderUris;
                if (__value_GeoCoderUris != null)
                {
                    // The property name has to be written before the list helper runs, because
                    // that helper writes only the array value.
                    writer.WritePropertyName(PropName_GeoCoderUris);
                    ListStringSerializeHandler(writer, __value_GeoCoderUris);
                }

                // SearchRadius is an int and cannot be null, so it is written on every call,
                // including when its value is 0.
                writer.WriteNumber(PropName_SearchRadius, value.SearchRadius);
            }

            writer.WriteEndObject();
        }
        /// <summary>
        /// Resolves the StopEta metadata through Options.GetTypeInfo on first access and stores it
        /// in _StopEta. Later reads return the cached instance without going back to the options.
        /// </summary>
        public JsonTypeInfo<StopEta> StopEta => _StopEta ??= (JsonTypeInfo<StopEta>)(object)Options.GetTypeInfo(typeof(StopEta));

        /// <summary>
        /// Produces the StopEta metadata for the given options. A converter registered at runtime
        /// for StopEta takes precedence, and only when none exists is object metadata built from
        /// StopEtaPropInit and StopEtaSerializeHandler.
        /// </summary>
        private JsonTypeInfo<StopEta> Create_StopEta(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<StopEta>(options, out JsonTypeInfo<StopEta> jsonTypeInfo))
            {
                // Property metadata is supplied through a lambda, so StopEtaPropInit runs only
                // when the library asks for the property list. Objects are created through the
                // parameterless constructor, because no parameterized-constructor creator is set.
                var objectInfo = new System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<GalroRix.Models.StopEta>
                {
                    ObjectCreator = static () => new GalroRix.Models.StopEta(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => StopEtaPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = StopEtaSerializeHandler
                };

                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<GalroRix.Models.StopEta>(options, objectInfo);
                // Null means the type adds no number-handling override of its own.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both branches, so even the info for a runtime converter reports this
            // context as the resolver that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Describes the twelve StopEta properties in a fixed order, from EtaUniqueId at index 0 to
        /// CanPromptForReview at index 11. Adding a property means enlarging the array and giving
        /// the new entry its own index.
        /// </summary>
        private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] StopEtaPropInit(System.Text.Json.JsonSerializerOptions options)
        {
            // The length 12 has to match the twelve info blocks below, each of which fills one
            // slot.
            var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[12];

            // EtaUniqueId is a Guid, a value type, so its setter always receives a value and never
            // null.
            var info0 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Guid>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).EtaUniqueId,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).EtaUniqueId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EtaUniqueId",
                JsonPropertyName = null
            };
            properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).RunId,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).RunId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RunId",
                JsonPropertyName = null
            };
            properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).RunName,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).RunName = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RunName",
                JsonPropertyName = null
            };
            properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).StopId,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).StopId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StopId",
                JsonPropertyName = null
            };
            properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).StopName,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).StopName = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StopName",
                JsonPropertyName = null
            };
            properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).VehicleUniqueId,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).VehicleUniqueId = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "VehicleUniqueId",
                JsonPropertyName = null
            };
            properties[5] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // StudentIds uses the options' converter for List<int>, because Converter is null.
            var info6 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<int>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).StudentIds,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).StudentIds = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StudentIds",
                JsonPropertyName = null
            };
            properties[6] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // PlannedTime, Eta and CreatedTime share the DateTime type, and their read and write
            // format comes from the options' DateTime converter.
            var info7 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).PlannedTime,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).PlannedTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "PlannedTime",
                JsonPropertyName = null
            };
            properties[7] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).Eta,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).Eta = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Eta",
                JsonPropertyName = null
            };
            properties[8] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            var info9 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).CreatedTime,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).CreatedTime = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CreatedTime",
                JsonPropertyName = null
            };
            properties[9] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

            // ArrivalStatus declares no converter, so its JSON form depends entirely on the
            // metadata the options resolve for the ArrivalStatus type.
            var info10 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<GalroRix.Models.ArrivalStatus>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).ArrivalStatus,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).ArrivalStatus = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArrivalStatus",
                JsonPropertyName = null
            };
            properties[10] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);

            // CanPromptForReview is the last entry, at index 11, which matches its position as the
            // last property written by StopEtaSerializeHandler.
            var info11 = new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(GalroRix.Models.StopEta),
                Converter = null,
                Getter = static obj => ((GalroRix.Models.StopEta)obj).CanPromptForReview,
                Setter = static (obj, value) => ((GalroRix.Models.StopEta)obj).CanPromptForReview = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CanPromptForReview",
                JsonPropertyName = null
            };
            properties[11] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);

            return properties;
        }
        /// <summary>
        /// Writes a StopEta as a JSON object with properties in this fixed order. A null instance
        /// is written as the null literal. RunName, StopName, VehicleUniqueId and StudentIds are
        /// left out when null, while the Guid, int, DateTime, ArrivalStatus and bool members are
        /// always written.
        /// </summary>
        private void StopEtaSerializeHandler(System.Text.Json.Utf8JsonWriter writer, GalroRix.Models.StopEta? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Utf8JsonWriter writes a Guid as a quoted string in its hyphenated form.
            writer.WriteString(PropName_EtaUniqueId, value.EtaUniqueId);

            writer.WriteNumber(PropName_RunId, value.RunId);

            {
                var __value_RunName = value.RunName;
                if (__value_RunName != null)
                    writer.WriteString(PropName_RunName, __value_RunName);
            }

            writer.WriteNumber(PropName_StopId, value.StopId);

            {
                var __value_StopName = value.StopName;
                if (__value_StopName != null)
                    writer.WriteString(PropName_StopName, __value_StopName);
            }

            {
                var __value_VehicleUniqueId = value.VehicleUniqueId;
                if (__value_VehicleUniqueId != null)
                    writer.WriteString(PropName_VehicleUniqueId, __value_VehicleUniqueId);
            }

            {
                // A null StudentIds list is skipped. An empty list is not null, so it is still
                // written, as an empty array through ListInt32SerializeHandler.
                var __value_StudentIds = value.StudentIds;
                if (__value_StudentIds != null)
                {
                    writer.WritePropertyName(PropName_StudentIds);
                    ListInt32SerializeHandler(writer, __value_StudentIds);
                }
            }

            // Utf8JsonWriter writes a DateTime as an ISO 8601 string, so these three timestamps
            // come out as quoted text rather than numbers.
            writer.WriteString(PropName_PlannedTime, value.PlannedTime);

            writer.WriteString(PropName_Eta, value.Eta);

            writer.WriteString(PropName_CreatedTime, value.CreatedTime);

            // The name is written by hand because JsonSerializer.Serialize below writes only the
            // value. Serialize uses this context's ArrivalStatus type info, so whatever converter
            // that metadata holds decides how the value looks.
            writer.WritePropertyName(PropName_ArrivalStatus);
            System.Text.Json.JsonSerializer.Serialize(writer, value.ArrivalStatus, ArrivalStatus);

            // A bool is written as the literal true or false.
            writer.WriteBoolean(PropName_CanPromptForReview, value.CanPromptForReview);

            // The closing brace is written only after all members, so an exception partway through
            // leaves the object unterminated in the writer.
            writer.WriteEndObject();
        }
        /// <summary>
        /// Resolves the StopInfo metadata through Options.GetTypeInfo on first access, caches it in
        /// _StopInfo, and returns the cached instance after that.
        /// </summary>
        public JsonTypeInfo<StopInfo> StopInfo => _StopInfo ??= (JsonTypeInfo<StopInfo>)(object)Options.GetTypeInfo(typeof(StopInfo));

        /// <summary>
        /// Follows the same path as Create_StopEta. A converter registered at runtime wins, and
        /// otherwise StopInfoPropInit and StopInfoSerializeHandler supply the properties and the
        /// direct writer, with the result tied to this context.
        /// </summary>
        private JsonTypeInfo<StopInfo> Create_StopInfo(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<StopInfo>(options, out JsonTypeInfo<StopInfo> jsonTypeInfo))
            {
                var objectInfo = new System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<GalroRix.Models.StopInfo>
                {
                    ObjectCreator = static () => new GalroRix.Models.StopInfo(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => StopInfoPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = StopInfoSerializeHandler
                };

                // The metadata is created with the same options passed in, so the property list it
                // later builds uses those options too.
                jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<GalroRix.Models.StopInfo>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // OriginatingResolver is set whichever branch produced jsonTypeInfo, which keeps
            // StopInfo consistent with StopEta.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
