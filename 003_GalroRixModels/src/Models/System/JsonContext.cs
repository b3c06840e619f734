/*
 * Supplies System.Text.Json metadata and fast serialization for transportation search requests,
 * results, run results and a run-direction enum. Each type's metadata is reached through a public
 * property that asks Options.GetTypeInfo once and caches the answer in a private field. The
 * Create_ methods build that metadata, with property descriptors filled in lazily by the PropInit
 * methods. The SerializeHandler methods write a value straight to a Utf8JsonWriter, using shared
 * encoded property names (the PropName_ fields), so their write order sets the JSON key order.
 * Handlers for nested values hand off to one another, as the result handler does for the Runs
 * list.
 */
namespace GalroRix.Models;

public partial class GalroRixJsonContext : System.Text.Json.Serialization.JsonSerializerContext, System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Builds the request's eight property descriptors in the order X, Y, RunDate, Distance,
    /// GradeId, ProgramId, LocationId, TermId. Because every JsonPropertyName is null, each
    /// PropertyName is used unchanged as the JSON key. Each getter and setter is a static lambda
    /// that casts the object argument to TransportationSearchRequest, so handing it any other type
    /// throws InvalidCastException. A property added to the request type needs a new slot here, a
    /// larger array and a matching write in the serialize handler.
    /// </summary>
    private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TransportationSearchRequestPropInit(System.Text.Json.JsonSerializerOptions options)
    {
        // The array length must equal the number of descriptors assigned below; slots 0 to 7 are
        // each filled exactly once.
        var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[8];

        // A null Converter means the double converter from the options is used. A null
        // NumberHandling leaves number handling to the type-level and options settings.
        properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchRequest),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchRequest)obj).X,
            Setter = static (object obj, double value) => ((TransportationSearchRequest)obj).X = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "X",
            JsonPropertyName = null
        });

        properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchRequest),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchRequest)obj).Y,
            Setter = static (object obj, double value) => ((TransportationSearchRequest)obj).Y = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Y",
            JsonPropertyName = null
        });

        // RunDate is the only non-numeric member of the request; the serialize handler writes it
        // as a JSON string rather than a number.
        properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.DateTime>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.DateTime>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchRequest),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchRequest)obj).RunDate,
            Setter = static (object obj, System.DateTime value) => ((TransportationSearchRequest)obj).RunDate = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "RunDate",
            JsonPropertyName = null
        });

        // Distance on the request is a double, while the result's Distance is a nullable decimal,
        // so the two are read and written through different converters.
        properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchRequest),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchRequest)obj).Distance,
            Setter = static (object obj, double value) => ((TransportationSearchRequest)obj).Distance = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Distance",
            JsonPropertyName = null
        });

        // GradeId, ProgramId, LocationId and TermId are all plain ints and are never null, so each
        // descriptor below is set up the same way.
        properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchRequest),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchRequest)obj).GradeId,
            Setter = static (object obj, int value) => ((TransportationSearchRequest)obj).GradeId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "GradeId",
            JsonPropertyName = null
        });

        properties[5] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchRequest),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchRequest)obj).ProgramId,
            Setter = static (object obj, int value) => ((TransportationSearchRequest)obj).ProgramId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ProgramId",
            JsonPropertyName = null
        });

        properties[6] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchRequest),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchRequest)obj).LocationId,
            Setter = static (object obj, int value) => ((TransportationSearchRequest)obj).LocationId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "LocationId",
            JsonPropertyName = null
        });

        properties[7] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchRequest),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchRequest)obj).TermId,
            Setter = static (object obj, int value) => ((TransportationSearchRequest)obj).TermId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "TermId",
            JsonPropertyName = null
        });

        // The returned array order is the order in which the metadata-driven path visits the
        // properties.
        return properties;
    }

    /// <summary>
    /// Writes the request as one JSON object with all eight keys and no null checks on members,
    /// since every member is a value type. The call order sets the key order, for example
    /// {"X":1.5,"Y":2,"RunDate":"...","Distance":10,...,"TermId":3}.
    /// </summary>
    private void TransportationSearchRequestSerializeHandler(System.Text.Json.Utf8JsonWriter writer, TransportationSearchRequest value)
    {
        // A null request becomes the JSON literal null rather than an empty object.
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // Utf8JsonWriter refuses a NaN or infinite double, so X, Y or Distance holding such a
        // value makes serialization throw here.
        writer.WriteNumber(PropName_X, value.X);
        writer.WriteNumber(PropName_Y, value.Y);
        // The DateTime overload of WriteString writes the value as ISO 8601 text.
        writer.WriteString(PropName_RunDate, value.RunDate);
        writer.WriteNumber(PropName_Distance, value.Distance);
        writer.WriteNumber(PropName_GradeId, value.GradeId);
        writer.WriteNumber(PropName_ProgramId, value.ProgramId);
        writer.WriteNumber(PropName_LocationId, value.LocationId);
        writer.WriteNumber(PropName_TermId, value.TermId);
        writer.WriteEndObject();
    }

    /// <summary>
    /// The first read resolves the metadata through Options, which may return metadata built by
    /// Create_TransportationSearchResult. Later reads return the cached field, and ??= assigns it
    /// only while it is still null.
    /// </summary>
    public System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchResult> TransportationSearchResult
    {
        get => _TransportationSearchResult ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchResult>)Options.GetTypeInfo(typeof(TransportationSearchResult));
    }

    /// <summary>
    /// Builds metadata for TransportationSearchResult. When the options carry a custom converter
    /// for the type, TryGetTypeInfoForRuntimeCustomConverter supplies metadata around that
    /// converter, and the object description below is skipped.
    /// </summary>
    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchResult> Create_TransportationSearchResult(System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<TransportationSearchResult>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchResult> jsonTypeInfo))
        {
            // Deserialization calls the parameterless ObjectCreator and then the property setters,
            // because both the parameterized-constructor creator and the constructor parameter
            // initializer are null.
            var objectInfo = new System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<TransportationSearchResult>
            {
                ObjectCreator = static () => new TransportationSearchResult(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => TransportationSearchResultPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                SerializeHandler = TransportationSearchResultSerializeHandler
            };

            // PropertyMetadataInitializer runs TransportationSearchResultPropInit only when the
            // properties are first needed, using the options captured from this call.
            jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<TransportationSearchResult>(options, objectInfo);
            // Clearing NumberHandling on the type leaves each property to follow the options'
            // number handling.
            jsonTypeInfo.NumberHandling = null;
        }

        // Set on both branches, so metadata built around a custom converter is also marked as
        // coming from this context.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Builds five descriptors: LocationId, LocationName, LocationAddress, Distance and Runs. Two
    /// are strings, one is a nullable decimal and one is a list, so unlike the request, four of
    /// them can hold null.
    /// </summary>
    private static System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TransportationSearchResultPropInit(System.Text.Json.JsonSerializerOptions options)
    {
        var properties = new System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

        properties[0] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchResult),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchResult)obj).LocationId,
            Setter = static (object obj, int value) => ((TransportationSearchResult)obj).LocationId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "LocationId",
            JsonPropertyName = null
        });

        properties[1] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchResult),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchResult)obj).LocationName,
            Setter = static (object obj, string value) => ((TransportationSearchResult)obj).LocationName = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "LocationName",
            JsonPropertyName = null
        });

        properties[2] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchResult),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchResult)obj).LocationAddress,
            Setter = static (object obj, string value) => ((TransportationSearchResult)obj).LocationAddress = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "LocationAddress",
            JsonPropertyName = null
        });

        // Distance is a Nullable<decimal>, so an absent value and zero stay distinct: null versus
        // 0.
        properties[3] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Nullable<decimal>>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Nullable<decimal>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchResult),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchResult)obj).Distance,
            Setter = static (object obj, System.Nullable<decimal> value) => ((TransportationSearchResult)obj).Distance = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Distance",
            JsonPropertyName = null
        });

        // Runs is a List of TransportationSearchRunResult; the element metadata is looked up
        // through the options when the list is read or written.
        properties[4] = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<System.Collections.Generic.List<TransportationSearchRunResult>>(options, new System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<System.Collections.Generic.List<TransportationSearchRunResult>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(TransportationSearchResult),
            Converter = null,
            Getter = static (object obj) => ((TransportationSearchResult)obj).Runs,
            Setter = static (object obj, System.Collections.Generic.List<TransportationSearchRunResult> value) => ((TransportationSearchResult)obj).Runs = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Runs",
            JsonPropertyName = null
        });

        // Slots 0 to 4 are all filled, so no null entry is returned.
        return properties;
    }

    /// <summary>
    /// Writes LocationId every time but writes the other four members only when they are non-null.
    /// For example, {LocationId=5, LocationName=null, LocationAddress="A", Distance=null,
    /// Runs=empty list} becomes {"LocationId":5,"LocationAddress":"A","Runs":[]}. An empty list is
    /// not null, so it still appears as [].
    /// </summary>
    private void TransportationSearchResultSerializeHandler(System.Text.Json.Utf8JsonWriter writer, TransportationSearchResult value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteNumber(PropName_LocationId, value.LocationId);

        // The getter is read once into a local, so the null check and the write use the same
        // value.
        string valueLocationName = value.LocationName;
        if (valueLocationName != null)
        {
            writer.WriteString(PropName_LocationName, valueLocationName);
        }

        string valueLocationAddress = value.LocationAddress;
        if (valueLocationAddress != null)
        {
            writer.WriteString(PropName_LocationAddress, valueLocationAddress);
        }

        System.Nullable<decimal> valueDistance = value.Distance;
        // HasValue is false for null, so a missing distance omits the key instead of writing
        // "Distance":null.
        if (valueDistance.HasValue)
        {
            // The property name is written first, then the value is written through the
            // NullableDecimal metadata instead of a direct WriteNumber call. Swapping these two
            // steps would leave the writer with a value that has no key.
            writer.WritePropertyName(PropName_Distance);
            System.Text.Json.JsonSerializer.Serialize(writer, valueDistance, NullableDecimal);
        }

        System.Collections.Generic.List<TransportationSearchRunResult> valueRuns = value.Runs;
        if (valueRuns != null)
        {
            // The name has to precede the array that
            // ListTransportationSearchRunResultSerializeHandler writes as this key's value.
            writer.WritePropertyName(PropName_Runs);
            ListTransportationSearchRunResultSerializeHandler(writer, valueRuns);
        }

        // Closes the object opened by WriteStartObject; every branch above writes only inside it.
        writer.WriteEndObject();
    }

    /// <summary>
    /// Cached accessor for the enum's metadata, following the same lazy pattern as the result
    /// accessor.
    /// </summary>
    public System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchRunDirection> TransportationSearchRunDirection
    {
        get => _TransportationSearchRunDirection ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchRunDirection>)Options.GetTypeInfo(typeof(TransportationSearchRunDirection));
    }

    private System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchRunDirection> Create_TransportationSearchRunDirection(System.Text.Json.JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<TransportationSearchRunDirection>(options, out System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchRunDirection> jsonTypeInfo))
        {
            // An enum has no properties, so it is described as a single value using the enum
            // converter that JsonMetadataServices.GetEnumConverter builds for these options.
            jsonTypeInfo = System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<TransportationSearchRunDirection>(options, System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<TransportationSearchRunDirection>(options));
        }

        // As with the result type, the resolver is recorded whether or not a custom converter was
        // found.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    /// <summary>
    /// Cached accessor for run-result metadata; the list handler for Runs works on elements of this
    /// type.
    /// </summary>
    public System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchRunResult> TransportationSearchRunResult
    {
        get => _TransportationSearchRunResult ??= (System.Text.Json.Serialization.Metadata.JsonTypeInfo<TransportationSearchRunResult>)Options.GetTypeInfo(typeof(TransportationSearchRunResult));
    }
}
