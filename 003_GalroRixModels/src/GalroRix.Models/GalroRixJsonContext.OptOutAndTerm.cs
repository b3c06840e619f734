/*
 * Supplies System.Text.Json metadata on this serializer context for the StudentOptOutStatusCode
 * enum, its nullable form and the Term class, and builds property metadata and a direct writer for
 * StudentOptOutStatus. Each public property fetches its JsonTypeInfo from Options once and caches
 * it in a backing field. Each Create_ method uses whatever TryGetTypeInfoForRuntimeCustomConverter
 * returns, otherwise assembles a converter or object info, then stamps this context as the
 * originating resolver. The serialize handler writes StudentOptOutStatus objects property by
 * property, reusing the cached enum metadata and a list handler for the nested collections.
 */
using GalroRix.Models.Entities.Analytics;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace GalroRix.Models
{
    public partial class GalroRixJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// The ??= keeps the first lookup, so later reads return the same instance without going
        /// back to Options. The cast is needed because GetTypeInfo returns the non-generic
        /// JsonTypeInfo, and it would throw if the resolved metadata were for another type.
        /// </summary>
        public JsonTypeInfo<StudentOptOutStatusCode> StudentOptOutStatusCode => _StudentOptOutStatusCode ??= (JsonTypeInfo<StudentOptOutStatusCode>)Options.GetTypeInfo(typeof(StudentOptOutStatusCode));

        private JsonTypeInfo<StudentOptOutStatusCode> Create_StudentOptOutStatusCode(JsonSerializerOptions options)
        {
            // Metadata from the helper is used as is when it returns true. Only when it returns
            // false is a value entry built around the library's enum converter, which by default
            // reads and writes enum members as numbers.
            if (!TryGetTypeInfoForRuntimeCustomConverter<StudentOptOutStatusCode>(options, out JsonTypeInfo<StudentOptOutStatusCode> jsonTypeInfo))
            {
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<StudentOptOutStatusCode>(options, JsonMetadataServices.GetEnumConverter<StudentOptOutStatusCode>(options));
            }

            // Set on both paths, so the returned metadata records this context as its source
            // whichever branch produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<StudentOptOutStatusCode?> NullableStudentOptOutStatusCode => _NullableStudentOptOutStatusCode ??= (JsonTypeInfo<StudentOptOutStatusCode?>)Options.GetTypeInfo(typeof(StudentOptOutStatusCode?));

        private JsonTypeInfo<StudentOptOutStatusCode?> Create_NullableStudentOptOutStatusCode(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<StudentOptOutStatusCode?>(options, out JsonTypeInfo<StudentOptOutStatusCode?>? jsonTypeInfo))
            {
                // The nullable converter wraps the converter for the underlying enum, so a JSON
                // null maps to a null value and any other token is read as the enum.
                JsonConverter converter = JsonMetadataServices.GetNullableConverter<StudentOptOutStatusCode>(options);
                jsonTypeInfo = JsonMetadataServices.CreateValueInfo<StudentOptOutStatusCode?>(options, converter);
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        public JsonTypeInfo<Term> Term => _Term ??= (JsonTypeInfo<Term>)Options.GetTypeInfo(typeof(Term));

        private JsonTypeInfo<Term> Create_Term(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<Term>(options, out JsonTypeInfo<Term> jsonTypeInfo))
            {
                // Term instances are built through the parameterless constructor, with no
                // constructor-parameter metadata. Property metadata is produced on demand through
                // TermPropInit, and TermSerializeHandler gives the serializer a direct writing
                // path.
                var objectInfo = new JsonObjectInfoValues<Term>
                {
                    ObjectCreator = () => new Term(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => TermPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = TermSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<Term>(options, objectInfo);
                // Null leaves number handling unset at the type level, so the setting on the
                // options applies.
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        /// <summary>
        /// Returns one entry per StudentOptOutStatus property, in the order the array slots are
        /// filled. Each entry's static getter and setter cast the untyped object to
        /// StudentOptOutStatus, so any other object throws InvalidCastException. Because
        /// JsonPropertyName is null, the JSON name comes from PropertyName and the options' naming
        /// policy.
        /// </summary>
        private static JsonPropertyInfo[] StudentOptOutStatusPropInit(JsonSerializerOptions options)
        {
            var properties = new JsonPropertyInfo[5];

            var info0 = new JsonPropertyInfoValues<int>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(StudentOptOutStatus),
                Converter = null,
                Getter = static obj => ((StudentOptOutStatus)obj).StudentOptOutStatusId,
                Setter = static (obj, value) => ((StudentOptOutStatus)obj).StudentOptOutStatusId = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StudentOptOutStatusId",
                JsonPropertyName = null
            };
            // A null Converter and default NumberHandling mean the int is handled by whatever
            // converter and number settings the options resolve.
            properties[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            var info1 = new JsonPropertyInfoValues<StudentOptOutStatusCode>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(StudentOptOutStatus),
                Converter = null,
                Getter = static obj => ((StudentOptOutStatus)obj).StudentOptOutStatusCode,
                Setter = static (obj, value) => ((StudentOptOutStatus)obj).StudentOptOutStatusCode = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StudentOptOutStatusCode",
                JsonPropertyName = null
            };
            properties[1] = JsonMetadataServices.CreatePropertyInfo<StudentOptOutStatusCode>(options, info1);

            var info2 = new JsonPropertyInfoValues<string?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(StudentOptOutStatus),
                Converter = null,
                Getter = static obj => ((StudentOptOutStatus)obj).StudentOptOutStatusDescription,
                Setter = static (obj, value) => ((StudentOptOutStatus)obj).StudentOptOutStatusDescription = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StudentOptOutStatusDescription",
                JsonPropertyName = null
            };
            // The string? of info2 and the string here are the same runtime type; the question
            // mark only carries the nullable annotation.
            properties[2] = JsonMetadataServices.CreatePropertyInfo<string>(options, info2);

            var info3 = new JsonPropertyInfoValues<IList<StudentOptOut>?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(StudentOptOutStatus),
                Converter = null,
                Getter = static obj => ((StudentOptOutStatus)obj).StudentOptOutStudentOptOutConfirmedStatuses,
                Setter = static (obj, value) => ((StudentOptOutStatus)obj).StudentOptOutStudentOptOutConfirmedStatuses = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StudentOptOutStudentOptOutConfirmedStatuses",
                JsonPropertyName = null
            };
            // Slots 3 and 4 both hold IList<StudentOptOut> entries and differ only in the member
            // they read and write.
            properties[3] = JsonMetadataServices.CreatePropertyInfo<IList<StudentOptOut>>(options, info3);

            var info4 = new JsonPropertyInfoValues<IList<StudentOptOut>?>()
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(StudentOptOutStatus),
                Converter = null,
                Getter = static obj => ((StudentOptOutStatus)obj).StudentOptOutStudentOptOutStatuses,
                Setter = static (obj, value) => ((StudentOptOutStatus)obj).StudentOptOutStudentOptOutStatuses = value!,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StudentOptOutStudentOptOutStatuses",
                JsonPropertyName = null
            };
            properties[4] = JsonMetadataServices.CreatePropertyInfo<IList<StudentOptOut>>(options, info4);

            return properties;
        }

        /// <summary>
        /// Writes a StudentOptOutStatus straight to the writer without consulting the property
        /// metadata above. A null instance becomes a JSON null. The id and code are always written,
        /// while the description and both lists are left out entirely when null rather than written
        /// as null. For example, an instance with id 3, a null description and two empty lists
        /// produces the id, the code and two list properties, with no description key.
        /// </summary>
        private void StudentOptOutStatusSerializeHandler(Utf8JsonWriter writer, StudentOptOutStatus? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            writer.WriteNumber(PropName_StudentOptOutStatusId, value.StudentOptOutStatusId);
            writer.WritePropertyName(PropName_StudentOptOutStatusCode);
            // The code goes through the cached enum metadata, so it uses the same converter that
            // Create_StudentOptOutStatusCode settled on. If that metadata is not yet cached, this
            // access also creates it.
            JsonSerializer.Serialize(writer, value.StudentOptOutStatusCode, this.StudentOptOutStatusCode);
            // Each nullable member is read once into a local, so its getter runs only once for
            // both the null check and the write.
            string? studentOptOutStatusDescription = value.StudentOptOutStatusDescription;
            if (studentOptOutStatusDescription != null)
            {
                writer.WriteString(PropName_StudentOptOutStatusDescription, studentOptOutStatusDescription);
            }

            IList<StudentOptOut>? studentOptOutStudentOptOutConfirmedStatuses = value.StudentOptOutStudentOptOutConfirmedStatuses;
            if (studentOptOutStudentOptOutConfirmedStatuses != null)
            {
                writer.WritePropertyName(PropName_StudentOptOutStudentOptOutConfirmedStatuses);
                // Nested StudentOptOut items are written by the list handler on the same writer,
                // inside this object.
                IListStudentOptOutSerializeHandler(writer, studentOptOutStudentOptOutConfirmedStatuses);
            }

            IList<StudentOptOut>? studentOptOutStudentOptOutStatuses = value.StudentOptOutStudentOptOutStatuses;
            if (studentOptOutStudentOptOutStatuses != null)
            {
                writer.WritePropertyName(PropName_StudentOptOutStudentOptOutStatuses);
                IListStudentOptOutSerializeHandler(writer, studentOptOutStudentOptOutStatuses);
            }

            // Closes the object opened above. Every non-null path must reach this line to keep the
            // writer's nesting depth balanced.
            writer.WriteEndObject();
        }
    }
}
