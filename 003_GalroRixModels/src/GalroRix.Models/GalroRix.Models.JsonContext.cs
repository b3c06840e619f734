#pragma warning disable CS0162 // Unreachable code detected
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable CS8631 // Type does not match constraint type
namespace GalroRix.Models
{
    public partial class GalroRixJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the Term property list in a fixed order, from slot 0 TermId to slot 12
        /// IsExternalSchedule. TermSerializeHandler writes the members in the same order, so adding
        /// a member means changing the array size, adding a slot and extending the handler
        /// together.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TermPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length 13 must equal the number of slots filled below. A smaller size throws
            // IndexOutOfRangeException at the first extra assignment, and a larger one leaves null
            // entries in the returned array.
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[13];

            // Each descriptor pairs the declared type, here int, with static getter and setter
            // lambdas that cast the boxed object to Term. Reads and writes therefore go straight
            // to the property.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                // These flags record that TermId is a public, non-virtual property rather than a
                // field. Every other Term slot repeats the same flag values.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).TermId,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).TermId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TermId",
                JsonPropertyName = null
            };
            // CreatePropertyInfo binds the values to these options. Because JsonPropertyName is
            // null, the JSON name comes from PropertyName passed through the options' naming
            // policy, if one is set. For example, "TermId" stays "TermId" with no policy and
            // becomes "termId" under camel case.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // IgnoreCondition is left at default, so whether a null TermName is written on this
            // path depends on the options' ignore setting. The direct handler below omits a null
            // string in every case.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).TermName,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).TermName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TermName",
                JsonPropertyName = null
            };
            // Slot 1 holds TermName, matching the second member the handler writes.
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // TermDescription follows the same string rules as TermName.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).TermDescription,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).TermDescription = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TermDescription",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

            // When StartDate is absent from the JSON, its setter is never called, so the property
            // keeps whatever value the Term constructor left.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).StartDate,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).StartDate = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StartDate",
                JsonPropertyName = null
            };
            // Slot 3 holds StartDate and slot 4 holds EndDate, matching the order of the two date
            // blocks in the handler.
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

            // EndDate shares StartDate's nullable DateTime handling, including a JSON null being
            // read as no value.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).EndDate,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).EndDate = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "EndDate",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

            // A bool has no null state, so the handler writes Active on every call, unlike the
            // strings and dates.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).Active,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).Active = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Active",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

            // The member named Default is used verbatim as PropertyName, so with no naming policy
            // its JSON name is also "Default".
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).Default,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).Default = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Default",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

            // AddDate, like the other three dates, is written by the handler only when it has a
            // value.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).AddDate,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).AddDate = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AddDate",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

            // AddUser is a string like TermName and is omitted by the handler when null.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).AddUser,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).AddUser = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AddUser",
                JsonPropertyName = null
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

            // ModDate mirrors AddDate.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.DateTime>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).ModDate,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).ModDate = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ModDate",
                JsonPropertyName = null
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

            // ModUser mirrors AddUser.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).ModUser,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).ModUser = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ModUser",
                JsonPropertyName = null
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);

            // RecordState is a short, so a JSON number outside -32768 to 32767, such as 40000,
            // cannot be read into it and deserialization fails. With NumberHandling at default, a
            // quoted number such as "3" is read only if the options allow numbers from strings.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<short>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).RecordState,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).RecordState = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RecordState",
                JsonPropertyName = null
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);

            // IsExternalSchedule takes the last slot, 12, which is the array length minus one.
            var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.Term),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.Term)obj).IsExternalSchedule,
                Setter = static (obj, value) => ((global::GalroRix.Models.Term)obj).IsExternalSchedule = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsExternalSchedule",
                JsonPropertyName = null
            };
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info12);

            // Each call allocates a new array and new descriptors; nothing is cached in this
            // method.
            return properties;
        }

        /// <summary>
        /// Writes a Term as one JSON object in a single pass, without using the descriptors above.
        /// The five value-type members (TermId, Active, Default, RecordState, IsExternalSchedule)
        /// are always written. The three strings and four dates are written only when non-null, so
        /// a Term whose strings and dates are all null yields an object with just those five
        /// members.
        /// </summary>
        private void TermSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.Term value)
        {
            // A null Term becomes the JSON literal null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                // Returning here skips WriteStartObject, so no unmatched object is opened.
                return;
            }

            // Every path past this point reaches WriteEndObject, so start and end stay paired.
            writer.WriteStartObject();

            // Member names come from the PropName_ members rather than from the descriptors, so
            // renaming a member means changing both.
            writer.WriteNumber(PropName_TermId, value.TermId);

            {
                // Each nullable member is read once into a local inside its own block. The null
                // test and the write then see the same value, and the repeated __value locals
                // don't clash.
                string __value = value.TermName;
                if (__value != null)
                {
                    // An empty string is not null, so it is written as "" rather than skipped.
                    writer.WriteString(PropName_TermName, __value);
                }
            }

            {
                // TermDescription follows the same null-skip rule as TermName.
                string __value = value.TermDescription;
                if (__value != null)
                {
                    writer.WriteString(PropName_TermDescription, __value);
                }
            }

            {
                // A DateTime? compares equal to null only when it has no value, so a value of
                // DateTime.MinValue is still written.
                global::System.Nullable<global::System.DateTime> __value = value.StartDate;
                if (__value != null)
                {
                    // The name is written first, and the value is then handed to JsonSerializer.
                    // Date formatting therefore follows the NullableDateTime type info instead of
                    // being fixed here.
                    writer.WritePropertyName(PropName_StartDate);
                    // __value is known to hold a value here, but it is passed with the DateTime?
                    // type info so the call matches the member's declared type.
                    global::System.Text.Json.JsonSerializer.Serialize(writer, __value, NullableDateTime);
                }
            }

            {
                // EndDate, AddDate and ModDate below repeat the StartDate pattern: check for null,
                // write the name, then serialize through NullableDateTime.
                global::System.Nullable<global::System.DateTime> __value = value.EndDate;
                if (__value != null)
                {
                    writer.WritePropertyName(PropName_EndDate);
                    global::System.Text.Json.JsonSerializer.Serialize(writer, __value, NullableDateTime);
                }
            }

            // Written every time, as true or false.
            writer.WriteBoolean(PropName_Active, value.Active);

            writer.WriteBoolean(PropName_Default, value.Default);

            {
                global::System.Nullable<global::System.DateTime> __value = value.AddDate;
                if (__value != null)
                {
                    writer.WritePropertyName(PropName_AddDate);
                    global::System.Text.Json.JsonSerializer.Serialize(writer, __value, NullableDateTime);
                }
            }

            {
                // AddUser and ModUser follow the same null-skip rule as the other strings.
                string __value = value.AddUser;
                if (__value != null)
                {
                    writer.WriteString(PropName_AddUser, __value);
                }
            }

            {
                global::System.Nullable<global::System.DateTime> __value = value.ModDate;
                if (__value != null)
                {
                    writer.WritePropertyName(PropName_ModDate);
                    global::System.Text.Json.JsonSerializer.Serialize(writer, __value, NullableDateTime);
                }
            }

            {
                string __value = value.ModUser;
                if (__value != null)
                {
                    writer.WriteString(PropName_ModUser, __value);
                }
            }

            // RecordState is written as a plain number; for example, a value of -1 comes out as
            // -1.
            writer.WriteNumber(PropName_RecordState, value.RecordState);

            writer.WriteBoolean(PropName_IsExternalSchedule, value.IsExternalSchedule);

            // Closes the object opened at the start; without it the writer would be left inside an
            // unfinished object.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.TransportationSearchGeometry> TransportationSearchGeometry
        {
            get
            {
                // The type info is fetched on first read and stored in
                // _TransportationSearchGeometry, so later reads skip the options lookup.
                // GetTypeInfo returns the non-generic JsonTypeInfo, hence the cast to the generic
                // form.
                return _TransportationSearchGeometry ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.TransportationSearchGeometry>)Options.GetTypeInfo(typeof(global::GalroRix.Models.TransportationSearchGeometry));
            }
        }

        /// <summary>
        /// Produces the type info for TransportationSearchGeometry against the given options. If
        /// TryGetTypeInfoForRuntimeCustomConverter returns true, the info it produced is used
        /// unchanged; otherwise object metadata is assembled here. Both paths end by naming this
        /// context as the originating resolver.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.TransportationSearchGeometry> Create_TransportationSearchGeometry(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::GalroRix.Models.TransportationSearchGeometry>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.TransportationSearchGeometry> jsonTypeInfo))
            {
                // PropertyMetadataInitializer ignores its argument and calls
                // TransportationSearchGeometryPropInit with the captured options.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::GalroRix.Models.TransportationSearchGeometry>
                {
                    // Deserialization creates the object with the parameterless constructor and
                    // then fills it through the property setters. Both the parameterized creator
                    // and the constructor-parameter initializer are null, so no constructor
                    // arguments are bound.
                    ObjectCreator = static () => new global::GalroRix.Models.TransportationSearchGeometry(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TransportationSearchGeometryPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = TransportationSearchGeometrySerializeHandler
                };

                // CreateObjectInfo combines the delegates with the options into a typed
                // JsonTypeInfo.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = default;
            }

            // This runs on both paths, so type info obtained from the converter helper is also
            // attributed to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Unlike the Term slots, both slots here carry a fixed JsonPropertyName. As a result,
        /// "paths" and "spatialReference" are used as written, whatever naming policy the options
        /// carry.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] TransportationSearchGeometryPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[2];

            // Paths is three levels of nested lists of double. For example, the JSON
            // [[[1.0,2.0],[3.0,4.0]]] reads as one outer item holding two lists of two numbers
            // each. Item counts at each level are not checked here, so an innermost list of one or
            // three numbers reads just as well.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::System.Collections.Generic.List<global::System.Collections.Generic.List<double>>>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.TransportationSearchGeometry),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.TransportationSearchGeometry)obj).Paths,
                Setter = static (obj, value) => ((global::GalroRix.Models.TransportationSearchGeometry)obj).Paths = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Paths",
                JsonPropertyName = "paths"
            };
            // Slot 0 holds Paths; reading it from JSON requires the lowercase name "paths".
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

            // SpatialReference is an object-valued property; its metadata is resolved through the
            // same options when this property is read or written.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::GalroRix.Models.TransportationSearchSpatialReference>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.TransportationSearchGeometry),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.TransportationSearchGeometry)obj).SpatialReference,
                Setter = static (obj, value) => ((global::GalroRix.Models.TransportationSearchGeometry)obj).SpatialReference = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "SpatialReference",
                JsonPropertyName = "spatialReference"
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

            // Exactly two slots are filled, matching the array length of 2.
            return properties;
        }
    }
}
#pragma warning restore CS8631 // Type does not match constraint type
#pragma warning restore CS0219 // Variable assigned but never used
#pragma warning restore CS0162 // Unreachable code detected
