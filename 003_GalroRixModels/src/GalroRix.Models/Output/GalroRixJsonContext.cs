/*
 * Supplies System.Text.Json metadata and a direct writer for StudentOptOut, plus the type-info
 * entry point and factory for StudentOptOutStatus. StudentOptOutPropInit builds a table of
 * per-member descriptors with typed getters and setters, which the serializer uses when it reads
 * or writes through metadata. StudentOptOutSerializeHandler writes the object straight to a
 * Utf8JsonWriter in the same member order. It omits nullable and reference members that are null
 * and hands nested objects to MyRideStudentSerializeHandler and
 * StudentOptOutStatusSerializeHandler. The StudentOptOutStatus property resolves its type info
 * through Options once and caches it in _StudentOptOutStatus, and Create_StudentOptOutStatus
 * builds that info unless a runtime converter supplies it.
 */
#nullable disable
namespace GalroRix.Models
{
    public partial class GalroRixJsonContext
    {
        /// <summary>
        /// Returns one JsonPropertyInfo per StudentOptOut member, in the order the blocks below
        /// fill the array. Each entry is created against the passed options, so converters, naming
        /// policy and ignore rules come from that options instance and not from any other.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] StudentOptOutPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length must equal the number of blocks that follow. Adding a member to the table
            // without growing this array throws IndexOutOfRangeException, and shrinking the block
            // count leaves a null slot.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[12];

            // Converter null makes the serializer use whatever converter the options hold for int.
            // JsonPropertyName null means the JSON key comes from PropertyName after any naming
            // policy in options is applied. The static getter and setter cast obj to
            // StudentOptOut, so they throw InvalidCastException if given any other type.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutId,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutId = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StudentOptOutId",
                JsonPropertyName = null
            };
            // Binds the descriptor to options. Until this call the values above are only a plain
            // record.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).StudentId,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).StudentId = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StudentId",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            // Because IgnoreCondition is left at its default, whether a null StartDate is written
            // on the metadata path follows options.DefaultIgnoreCondition. The direct handler
            // below skips it whenever it is null.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).StartDate,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).StartDate = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StartDate",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info2);

            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).EndDate,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).EndDate = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "EndDate",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info3);

            // Guid is a non-nullable value, so this member is present in the metadata path's
            // output for every object, Guid.Empty included.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Guid>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).UserGuid,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).UserGuid = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "UserGuid",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Guid>(options, info4);

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutStatusId,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutStatusId = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StudentOptOutStatusId",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int?>(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutConfirmedStatusId,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutConfirmedStatusId = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StudentOptOutConfirmedStatusId",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int?>(options, info6);

            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).CreatedDate,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).CreatedDate = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "CreatedDate",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime>(options, info7);

            // Nested object member. The serializer resolves a separate type info for
            // MyRideStudent, and a null value is accepted on read.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::GalroRix.Models.MyRideStudent>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).Student,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).Student = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "Student",
                JsonPropertyName = null
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::GalroRix.Models.MyRideStudent>(options, info8);

            // Two members share the StudentOptOutStatus type: this one,
            // StudentOptOutConfirmedStatus, and the next one, StudentOptOutStatus. Both resolve to
            // the same type info.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::GalroRix.Models.StudentOptOutStatus>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutConfirmedStatus,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutConfirmedStatus = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StudentOptOutConfirmedStatus",
                JsonPropertyName = null
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::GalroRix.Models.StudentOptOutStatus>(options, info9);

            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::GalroRix.Models.StudentOptOutStatus>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutStatus,
                Setter = static (obj, value) => ((global::GalroRix.Models.StudentOptOut)obj).StudentOptOutStatus = value,
                IgnoreCondition = default(global::System.Text.Json.Serialization.JsonIgnoreCondition?),
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "StudentOptOutStatus",
                JsonPropertyName = null
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::GalroRix.Models.StudentOptOutStatus>(options, info10);

            // Indefinite has no getter or setter and IgnoreCondition.Always, so it is never read
            // from or written to JSON. The entry still registers the name so the serializer treats
            // it as a known, ignored member. The handler below leaves it out as well.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.StudentOptOut),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?),
                PropertyName = "Indefinite",
                JsonPropertyName = null
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info11);

            return properties;
        }

        /// <summary>
        /// Writes a StudentOptOut as one JSON object, with keys in the same order as the property
        /// table and Indefinite omitted. A null value becomes a JSON null and nothing else is
        /// written. For example, StartDate null and EndDate set produce an object with an "EndDate"
        /// key and no "StartDate" key at all, rather than "StartDate": null.
        /// </summary>
        private void StudentOptOutSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.StudentOptOut value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // Non-nullable ints are always written, so 0 still appears as a number and is never
            // omitted.
            writer.WriteNumber(PropName_StudentOptOutId, value.StudentOptOutId);
            writer.WriteNumber(PropName_StudentId, value.StudentId);
            // The value is read once into a local, so the getter runs a single time for both the
            // null test and the write.
            global::System.DateTime? valueStartDate = value.StartDate;
            if (valueStartDate != null)
            {
                writer.WritePropertyName(PropName_StartDate);
                // The value is known to be non-null here, so the NullableDateTime type info writes
                // a date string and never a null literal.
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueStartDate, NullableDateTime);
            }

            global::System.DateTime? valueEndDate = value.EndDate;
            if (valueEndDate != null)
            {
                writer.WritePropertyName(PropName_EndDate);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueEndDate, NullableDateTime);
            }

            // Utf8JsonWriter writes a Guid as a quoted string in the hyphenated "D" form, and it
            // does so even for Guid.Empty.
            writer.WriteString(PropName_UserGuid, value.UserGuid);
            // Status ids follow the same skip-when-null rule as the dates. Nonzero and zero values
            // are written through NullableInt32 as plain numbers.
            int? valueStudentOptOutStatusId = value.StudentOptOutStatusId;
            if (valueStudentOptOutStatusId != null)
            {
                writer.WritePropertyName(PropName_StudentOptOutStatusId);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueStudentOptOutStatusId, NullableInt32);
            }

            int? valueStudentOptOutConfirmedStatusId = value.StudentOptOutConfirmedStatusId;
            if (valueStudentOptOutConfirmedStatusId != null)
            {
                writer.WritePropertyName(PropName_StudentOptOutConfirmedStatusId);
                global::System.Text.Json.JsonSerializer.Serialize(writer, valueStudentOptOutConfirmedStatusId, NullableInt32);
            }

            // The DateTime is written as an ISO 8601 string and has no null check. An unset
            // CreatedDate therefore appears as "0001-01-01T00:00:00".
            writer.WriteString(PropName_CreatedDate, value.CreatedDate);
            global::GalroRix.Models.MyRideStudent valueStudent = value.Student;
            if (valueStudent != null)
            {
                writer.WritePropertyName(PropName_Student);
                // The nested object is written into the same writer by its own handler. Its JSON
                // sits directly under the "Student" key, and no separate serializer call or buffer
                // is involved.
                MyRideStudentSerializeHandler(writer, valueStudent);
            }

            global::GalroRix.Models.StudentOptOutStatus valueStudentOptOutConfirmedStatus = value.StudentOptOutConfirmedStatus;
            if (valueStudentOptOutConfirmedStatus != null)
            {
                writer.WritePropertyName(PropName_StudentOptOutConfirmedStatus);
                // Both status members go through the same handler. If both properties hold the
                // same instance, its content is written twice, once under each key.
                StudentOptOutStatusSerializeHandler(writer, valueStudentOptOutConfirmedStatus);
            }

            global::GalroRix.Models.StudentOptOutStatus valueStudentOptOutStatus = value.StudentOptOutStatus;
            if (valueStudentOptOutStatus != null)
            {
                writer.WritePropertyName(PropName_StudentOptOutStatus);
                StudentOptOutStatusSerializeHandler(writer, valueStudentOptOutStatus);
            }

            // Closes the object opened above. Every early branch either writes a complete value or
            // returns before WriteStartObject, so start and end stay balanced.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Cached accessor for the StudentOptOutStatus type info. The first access asks
        /// Options.GetTypeInfo and stores the result in _StudentOptOutStatus through ??=, and later
        /// accesses return the stored instance. The cast throws if the resolver returns info for a
        /// different type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.StudentOptOutStatus> StudentOptOutStatus
        {
            get => _StudentOptOutStatus ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.StudentOptOutStatus>)Options.GetTypeInfo(typeof(global::GalroRix.Models.StudentOptOutStatus));
        }

        /// <summary>
        /// Builds type info for StudentOptOutStatus bound to the given options. When the options
        /// already supply a converter for this type at runtime, that converter-based info is
        /// returned as is and the object metadata below is skipped.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.StudentOptOutStatus> Create_StudentOptOutStatus(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::GalroRix.Models.StudentOptOutStatus>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.StudentOptOutStatus> jsonTypeInfo))
            {
                // Object metadata: a parameterless constructor for deserialization, a lazy
                // property table, and a direct-write handler for serialization.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::GalroRix.Models.StudentOptOutStatus>
                {
                    ObjectCreator = static () => new global::GalroRix.Models.StudentOptOutStatus(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => GalroRixJsonContext.StudentOptOutStatusPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    SerializeHandler = StudentOptOutStatusSerializeHandler
                };
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // A null NumberHandling means this type adds no number rule of its own, and the
                // options' setting applies.
                jsonTypeInfo.NumberHandling = default(global::System.Text.Json.Serialization.JsonNumberHandling?);
            }
            // Set in both branches, so info taken from a runtime converter is also recorded as
            // coming from this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#nullable restore
