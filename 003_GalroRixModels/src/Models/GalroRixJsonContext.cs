/*
 * Supplies System.Text.Json metadata for SchoolSearchRequest, SchoolSearchResult and
 * SearchGisSettings as part of a JsonSerializerContext, so serialization can run from precomputed
 * delegates instead of reflection. For each type, a public property asks Options for the
 * JsonTypeInfo once and caches it in a backing field. A Create_ method builds that info from an
 * object creator, a property initializer and a serialize handler, unless a runtime converter
 * registered on the options takes over. The PropInit methods list every property with getter and
 * setter delegates. The SerializeHandler methods write straight to a Utf8JsonWriter and skip null
 * strings and lists.
 */
#nullable enable
namespace GalroRix.Models
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Metadata;
    
    public partial class GalroRixJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds one JsonPropertyInfo per SchoolSearchRequest property, in declaration order, each
        /// bound to the supplied options. The serializer uses these entries for the metadata path,
        /// which covers deserialization and any serialization that does not go through
        /// SchoolSearchRequestSerializeHandler.
        /// </summary>
        private static JsonPropertyInfo[] SchoolSearchRequestPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length 8 matches the eight entries filled below, from properties[0] to
            // properties[7]. Adding or removing a property on SchoolSearchRequest needs both this
            // size and the index sequence updated, or an index will fall outside the array or a
            // slot will stay null.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[8];
            JsonPropertyInfoValues<string?> info0 = new JsonPropertyInfoValues<string?>();
            info0.IsProperty = true;
            info0.IsPublic = true;
            info0.IsVirtual = false;
            info0.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchRequest);
            info0.Converter = null;
            // The getter and setter are static lambdas that cast the boxed object back to
            // SchoolSearchRequest, so no reflection is needed at run time. The `value!` in the
            // setter only silences the nullable warning; a JSON null still stores null into
            // DistrictId.
            info0.Getter = static obj => ((global::GalroRix.Models.SchoolSearchRequest)obj).DistrictId;
            info0.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchRequest)obj).DistrictId = value!;
            // Default IgnoreCondition and NumberHandling add no per-property override, so the
            // options' own ignore and number-handling settings apply to this property.
            info0.IgnoreCondition = default;
            info0.HasJsonInclude = false;
            info0.IsExtensionData = false;
            info0.NumberHandling = default;
            // A null JsonPropertyName means no explicit name attribute is present, so the JSON key
            // comes from PropertyName, after any naming policy on the options is applied.
            info0.PropertyName = "DistrictId";
            info0.JsonPropertyName = null;
            // CreatePropertyInfo resolves the converter for string from the options, because
            // Converter was left null above.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            JsonPropertyInfoValues<int> info1 = new JsonPropertyInfoValues<int>();
            info1.IsProperty = true;
            info1.IsPublic = true;
            info1.IsVirtual = false;
            info1.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchRequest);
            info1.Converter = null;
            info1.Getter = static obj => ((global::GalroRix.Models.SchoolSearchRequest)obj).TermId;
            info1.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchRequest)obj).TermId = value!;
            info1.IgnoreCondition = default;
            info1.HasJsonInclude = false;
            info1.IsExtensionData = false;
            info1.NumberHandling = default;
            info1.PropertyName = "TermId";
            info1.JsonPropertyName = null;
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            JsonPropertyInfoValues<int> info2 = new JsonPropertyInfoValues<int>();
            info2.IsProperty = true;
            info2.IsPublic = true;
            info2.IsVirtual = false;
            info2.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchRequest);
            info2.Converter = null;
            info2.Getter = static obj => ((global::GalroRix.Models.SchoolSearchRequest)obj).GradeId;
            info2.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchRequest)obj).GradeId = value!;
            info2.IgnoreCondition = default;
            info2.HasJsonInclude = false;
            info2.IsExtensionData = false;
            info2.NumberHandling = default;
            info2.PropertyName = "GradeId";
            info2.JsonPropertyName = null;
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            JsonPropertyInfoValues<int> info3 = new JsonPropertyInfoValues<int>();
            info3.IsProperty = true;
            info3.IsPublic = true;
            info3.IsVirtual = false;
            info3.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchRequest);
            info3.Converter = null;
            info3.Getter = static obj => ((global::GalroRix.Models.SchoolSearchRequest)obj).ProgramId;
            info3.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchRequest)obj).ProgramId = value!;
            info3.IgnoreCondition = default;
            info3.HasJsonInclude = false;
            info3.IsExtensionData = false;
            info3.NumberHandling = default;
            info3.PropertyName = "ProgramId";
            info3.JsonPropertyName = null;
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // X and Y are doubles, unlike the int identifiers before them, so a JSON number with a
            // fractional part such as 151.2 binds here. The same value would be rejected for
            // TermId, GradeId or ProgramId.
            JsonPropertyInfoValues<double> info4 = new JsonPropertyInfoValues<double>();
            info4.IsProperty = true;
            info4.IsPublic = true;
            info4.IsVirtual = false;
            info4.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchRequest);
            info4.Converter = null;
            info4.Getter = static obj => ((global::GalroRix.Models.SchoolSearchRequest)obj).X;
            info4.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchRequest)obj).X = value!;
            info4.IgnoreCondition = default;
            info4.HasJsonInclude = false;
            info4.IsExtensionData = false;
            info4.NumberHandling = default;
            info4.PropertyName = "X";
            info4.JsonPropertyName = null;
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            JsonPropertyInfoValues<double> info5 = new JsonPropertyInfoValues<double>();
            info5.IsProperty = true;
            info5.IsPublic = true;
            info5.IsVirtual = false;
            info5.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchRequest);
            info5.Converter = null;
            info5.Getter = static obj => ((global::GalroRix.Models.SchoolSearchRequest)obj).Y;
            info5.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchRequest)obj).Y = value!;
            info5.IgnoreCondition = default;
            info5.HasJsonInclude = false;
            info5.IsExtensionData = false;
            info5.NumberHandling = default;
            info5.PropertyName = "Y";
            info5.JsonPropertyName = null;
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            JsonPropertyInfoValues<string?> info6 = new JsonPropertyInfoValues<string?>();
            info6.IsProperty = true;
            info6.IsPublic = true;
            info6.IsVirtual = false;
            info6.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchRequest);
            info6.Converter = null;
            info6.Getter = static obj => ((global::GalroRix.Models.SchoolSearchRequest)obj).StreetName;
            info6.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchRequest)obj).StreetName = value!;
            info6.IgnoreCondition = default;
            info6.HasJsonInclude = false;
            info6.IsExtensionData = false;
            info6.NumberHandling = default;
            info6.PropertyName = "StreetName";
            info6.JsonPropertyName = null;
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            JsonPropertyInfoValues<string?> info7 = new JsonPropertyInfoValues<string?>();
            info7.IsProperty = true;
            info7.IsPublic = true;
            info7.IsVirtual = false;
            info7.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchRequest);
            info7.Converter = null;
            info7.Getter = static obj => ((global::GalroRix.Models.SchoolSearchRequest)obj).SuffixType;
            info7.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchRequest)obj).SuffixType = value!;
            info7.IgnoreCondition = default;
            info7.HasJsonInclude = false;
            info7.IsExtensionData = false;
            info7.NumberHandling = default;
            info7.PropertyName = "SuffixType";
            info7.JsonPropertyName = null;
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);
            return properties;
        }
        
        /// <summary>
        /// Fast-path writer that emits a SchoolSearchRequest directly, using the precomputed
        /// PropName_ keys. It writes the members in declaration order, and its output must agree
        /// with what the metadata in SchoolSearchRequestPropInit would produce.
        /// </summary>
        private void SchoolSearchRequestSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.SchoolSearchRequest? value)
        {
            // A null request becomes the JSON literal null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // The string members are read into locals once and written only when non-null, so a
            // null DistrictId leaves out the key entirely instead of writing "DistrictId": null.
            string? valueDistrictId = value.DistrictId;
            if (valueDistrictId != null)
            {
                writer.WriteString(PropName_DistrictId, valueDistrictId);
            }
            // The int and double members are value types and are written unconditionally. For
            // example, a request with DistrictId null, TermId 0 and StreetName "Main" still writes
            // TermId 0, GradeId, ProgramId, X and Y, then StreetName, and has no DistrictId key.
            writer.WriteNumber(PropName_TermId, value.TermId);
            writer.WriteNumber(PropName_GradeId, value.GradeId);
            writer.WriteNumber(PropName_ProgramId, value.ProgramId);
            // Utf8JsonWriter.WriteNumber throws ArgumentException for NaN or infinity, so X and Y
            // must be finite for this handler to complete.
            writer.WriteNumber(PropName_X, value.X);
            writer.WriteNumber(PropName_Y, value.Y);
            string? valueStreetName = value.StreetName;
            if (valueStreetName != null)
            {
                writer.WriteString(PropName_StreetName, valueStreetName);
            }
            string? valueSuffixType = value.SuffixType;
            if (valueSuffixType != null)
            {
                writer.WriteString(PropName_SuffixType, valueSuffixType);
            }
            writer.WriteEndObject();
        }
        
        /// <summary>
        /// The defined type info for <see cref="global::GalroRix.Models.SchoolSearchResult"/>.
        /// </summary>
        public JsonTypeInfo<global::GalroRix.Models.SchoolSearchResult> SchoolSearchResult
        {
            // The type info is fetched lazily through Options on first access and then cached in
            // _SchoolSearchResult. Later reads return the same instance without another lookup.
            get => _SchoolSearchResult ??= (JsonTypeInfo<global::GalroRix.Models.SchoolSearchResult>)Options.GetTypeInfo(typeof(global::GalroRix.Models.SchoolSearchResult));
        }
        
        /// <summary>
        /// Produces the JsonTypeInfo for SchoolSearchResult that the options resolve through this
        /// context. The result is either built around a runtime converter or built from the
        /// metadata and handler defined in this class.
        /// </summary>
        private JsonTypeInfo<global::GalroRix.Models.SchoolSearchResult> Create_SchoolSearchResult(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When the options carry a custom converter for SchoolSearchResult,
            // TryGetTypeInfoForRuntimeCustomConverter returns type info for it. The object
            // metadata below is then skipped, and the converter decides the JSON shape.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::GalroRix.Models.SchoolSearchResult>(options, out JsonTypeInfo<global::GalroRix.Models.SchoolSearchResult> jsonTypeInfo))
            {
                // Objects are created through the parameterless constructor, with no
                // constructor-parameter metadata. The property list is built only when the
                // initializer delegate runs, and it captures the options passed to this method
                // rather than the delegate's own argument.
                JsonObjectInfoValues<global::GalroRix.Models.SchoolSearchResult> objectInfo = new JsonObjectInfoValues<global::GalroRix.Models.SchoolSearchResult>
                {
                    ObjectCreator = static () => new global::GalroRix.Models.SchoolSearchResult(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SchoolSearchResultPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = SchoolSearchResultSerializeHandler
                };
                // Combines the creator, the property initializer and
                // SchoolSearchResultSerializeHandler into one object type info bound to the
                // options.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::GalroRix.Models.SchoolSearchResult>(options, objectInfo);
                // Null leaves number handling at the type level unset, so the options'
                // NumberHandling setting is used.
                jsonTypeInfo.NumberHandling = null;
            }
            // Set on both paths, including the runtime-converter one, so the type info records
            // this context as the resolver it came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        
        /// <summary>
        /// Builds the six property entries for SchoolSearchResult: LocationId, LocationName,
        /// Address, Walker, GradeNames and EnrollmentBoundary, in that order.
        /// </summary>
        private static JsonPropertyInfo[] SchoolSearchResultPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            JsonPropertyInfo[] properties = new JsonPropertyInfo[6];
            JsonPropertyInfoValues<int> info0 = new JsonPropertyInfoValues<int>();
            info0.IsProperty = true;
            info0.IsPublic = true;
            info0.IsVirtual = false;
            info0.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchResult);
            info0.Converter = null;
            info0.Getter = static obj => ((global::GalroRix.Models.SchoolSearchResult)obj).LocationId;
            info0.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchResult)obj).LocationId = value!;
            info0.IgnoreCondition = default;
            info0.HasJsonInclude = false;
            info0.IsExtensionData = false;
            info0.NumberHandling = default;
            info0.PropertyName = "LocationId";
            info0.JsonPropertyName = null;
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
            JsonPropertyInfoValues<string?> info1 = new JsonPropertyInfoValues<string?>();
            info1.IsProperty = true;
            info1.IsPublic = true;
            info1.IsVirtual = false;
            info1.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchResult);
            info1.Converter = null;
            info1.Getter = static obj => ((global::GalroRix.Models.SchoolSearchResult)obj).LocationName;
            info1.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchResult)obj).LocationName = value!;
            info1.IgnoreCondition = default;
            info1.HasJsonInclude = false;
            info1.IsExtensionData = false;
            info1.NumberHandling = default;
            info1.PropertyName = "LocationName";
            info1.JsonPropertyName = null;
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
            // Address is a nested model type. Its own type info is resolved through the options
            // when this property info is created, not inside this method.
            JsonPropertyInfoValues<global::GalroRix.Models.Address?> info2 = new JsonPropertyInfoValues<global::GalroRix.Models.Address?>();
            info2.IsProperty = true;
            info2.IsPublic = true;
            info2.IsVirtual = false;
            info2.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchResult);
            info2.Converter = null;
            info2.Getter = static obj => ((global::GalroRix.Models.SchoolSearchResult)obj).Address;
            info2.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchResult)obj).Address = value!;
            info2.IgnoreCondition = default;
            info2.HasJsonInclude = false;
            info2.IsExtensionData = false;
            info2.NumberHandling = default;
            info2.PropertyName = "Address";
            info2.JsonPropertyName = null;
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            JsonPropertyInfoValues<bool> info3 = new JsonPropertyInfoValues<bool>();
            info3.IsProperty = true;
            info3.IsPublic = true;
            info3.IsVirtual = false;
            info3.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchResult);
            info3.Converter = null;
            info3.Getter = static obj => ((global::GalroRix.Models.SchoolSearchResult)obj).Walker;
            info3.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchResult)obj).Walker = value!;
            info3.IgnoreCondition = default;
            info3.HasJsonInclude = false;
            info3.IsExtensionData = false;
            info3.NumberHandling = default;
            info3.PropertyName = "Walker";
            info3.JsonPropertyName = null;
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // GradeNames is a nullable list whose elements may themselves be null, so both a
            // missing list and null entries inside it are allowed when reading.
            JsonPropertyInfoValues<global::System.Collections.Generic.List<string?>?> info4 = new JsonPropertyInfoValues<global::System.Collections.Generic.List<string?>?>();
            info4.IsProperty = true;
            info4.IsPublic = true;
            info4.IsVirtual = false;
            info4.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchResult);
            info4.Converter = null;
            info4.Getter = static obj => ((global::GalroRix.Models.SchoolSearchResult)obj).GradeNames;
            info4.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchResult)obj).GradeNames = value!;
            info4.IgnoreCondition = default;
            info4.HasJsonInclude = false;
            info4.IsExtensionData = false;
            info4.NumberHandling = default;
            info4.PropertyName = "GradeNames";
            info4.JsonPropertyName = null;
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            JsonPropertyInfoValues<string?> info5 = new JsonPropertyInfoValues<string?>();
            info5.IsProperty = true;
            info5.IsPublic = true;
            info5.IsVirtual = false;
            info5.DeclaringType = typeof(global::GalroRix.Models.SchoolSearchResult);
            info5.Converter = null;
            info5.Getter = static obj => ((global::GalroRix.Models.SchoolSearchResult)obj).EnrollmentBoundary;
            info5.Setter = static (obj, value) => ((global::GalroRix.Models.SchoolSearchResult)obj).EnrollmentBoundary = value!;
            info5.IgnoreCondition = default;
            info5.HasJsonInclude = false;
            info5.IsExtensionData = false;
            info5.NumberHandling = default;
            info5.PropertyName = "EnrollmentBoundary";
            info5.JsonPropertyName = null;
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            return properties;
        }
        
        /// <summary>
        /// Fast-path writer for SchoolSearchResult. It hands the nested Address to
        /// AddressSerializeHandler and the grade list to ListStringSerializeHandler, instead of
        /// going back through the serializer.
        /// </summary>
        private void SchoolSearchResultSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.SchoolSearchResult? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStartObject();
            // LocationId and Walker are value types and are written whenever the result itself is
            // non-null.
            writer.WriteNumber(PropName_LocationId, value.LocationId);
            string? valueLocationName = value.LocationName;
            if (valueLocationName != null)
            {
                writer.WriteString(PropName_LocationName, valueLocationName);
            }
            // Unlike the nullable strings and GradeNames, the Address key is written without a
            // null check. The value, null or not, goes to AddressSerializeHandler to emit.
            writer.WritePropertyName(PropName_Address);
            AddressSerializeHandler(writer, value.Address);
            writer.WriteBoolean(PropName_Walker, value.Walker);
            // A null GradeNames omits the key. An empty list is non-null, so it still writes the
            // key, followed by whatever ListStringSerializeHandler emits for zero elements.
            global::System.Collections.Generic.List<string?>? valueGradeNames = value.GradeNames;
            if (valueGradeNames != null)
            {
                writer.WritePropertyName(PropName_GradeNames);
                ListStringSerializeHandler(writer, valueGradeNames);
            }
            string? valueEnrollmentBoundary = value.EnrollmentBoundary;
            if (valueEnrollmentBoundary != null)
            {
                writer.WriteString(PropName_EnrollmentBoundary, valueEnrollmentBoundary);
            }
            writer.WriteEndObject();
        }
        
        /// <summary>
        /// The defined type info for <see cref="global::GalroRix.Models.SearchGisSettings"/>.
        /// </summary>
        public JsonTypeInfo<global::GalroRix.Models.SearchGisSettings> SearchGisSettings
        {
            // Same lazy, cached lookup as SchoolSearchResult, stored in _SearchGisSettings.
            get => _SearchGisSettings ??= (JsonTypeInfo<global::GalroRix.Models.SearchGisSettings>)Options.GetTypeInfo(typeof(global::GalroRix.Models.SearchGisSettings));
        }
        
        /// <summary>
        /// Same construction as Create_SchoolSearchResult, but for SearchGisSettings: a runtime
        /// converter on the options takes priority, and otherwise the object metadata is assembled
        /// from SearchGisSettingsPropInit and SearchGisSettingsSerializeHandler.
        /// </summary>
        private JsonTypeInfo<global::GalroRix.Models.SearchGisSettings> Create_SearchGisSettings(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::GalroRix.Models.SearchGisSettings>(options, out JsonTypeInfo<global::GalroRix.Models.SearchGisSettings> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::GalroRix.Models.SearchGisSettings> objectInfo = new JsonObjectInfoValues<global::GalroRix.Models.SearchGisSettings>
                {
                    // Instances come from the parameterless constructor, and property metadata is
                    // supplied lazily by SearchGisSettingsPropInit using the captured options.
                    ObjectCreator = static () => new global::GalroRix.Models.SearchGisSettings(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => SearchGisSettingsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = SearchGisSettingsSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::GalroRix.Models.SearchGisSettings>(options, objectInfo);
                // Clears type-level number handling so the options' setting applies, matching the
                // other types in this context.
                jsonTypeInfo.NumberHandling = null;
            }
            // Records this context as the origin of the type info, on both the runtime-converter
            // path and the metadata path.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
