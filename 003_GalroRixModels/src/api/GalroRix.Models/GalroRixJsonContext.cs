/*
 * Turns GalroRix model types into JSON with System.Text.Json through three pieces: a cached
 * type-info accessor for EmailChangeVerificationRequest, a property-metadata table for
 * DistrictInformation, and a direct writer routine for DistrictInformation. The metadata table
 * describes the sixteen DistrictInformation properties with typed getters and setters, so the
 * serializer can read and fill instances through JsonPropertyInfo objects bound to one options
 * instance. The writer walks the same sixteen properties in the same order straight onto a
 * Utf8JsonWriter. It leaves out null members and always writes the four booleans. It hands nested
 * values to their own type info, or for DistrictConfiguration, to that type's own handler.
 */
#nullable enable
#pragma warning disable CS0162 // Unreachable code
#pragma warning disable CS0219 // Variable assigned but never used
#pragma warning disable IDE0059 // Unnecessary assignment of a value

namespace GalroRix.Models;

public partial class GalroRixJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
{
    /// <summary>
    /// Defines the source generated JSON serialization contract metadata for a given type.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.EmailChangeVerificationRequest> EmailChangeVerificationRequest
    {
        // The ??= stores the first result of Options.GetTypeInfo in the backing field, so later
        // reads return that same JsonTypeInfo without another lookup. The cast to the generic
        // JsonTypeInfo matches because the lookup is keyed by the same type it is cast to.
        get => _EmailChangeVerificationRequest ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.EmailChangeVerificationRequest>)Options.GetTypeInfo(typeof(global::GalroRix.Models.EmailChangeVerificationRequest));
    }
    
    /// <summary>
    /// Builds the JsonPropertyInfo array for DistrictInformation against the options passed in.
    /// Each entry pairs a property name with static lambdas that cast the boxed object to
    /// DistrictInformation, so using these getters or setters on any other object type throws
    /// InvalidCastException.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] DistrictInformationPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
        // Sixteen slots, one per property, filled in the order info0 through info15. That is the
        // same order in which DistrictInformationSerializeHandler writes the members.
        var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[16];

        // The generic argument is the exact property type, Guid?, so the getter and setter pass
        // the value through unchanged, and a JSON null can be stored as a null Guid?.
        var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::System.Guid>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).AppGuid,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).AppGuid = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AppGuid",
            JsonPropertyName = null
        };

        // CreatePropertyInfo ties this description to the options argument, so the resulting entry
        // belongs to that options instance.
        properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);

        // The string-typed entries info1 to info5, info7 and info11 all share this shape. Their
        // setters store whatever string the reader produced, including null for a JSON null.
        var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).AppDescription,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).AppDescription = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AppDescription",
            JsonPropertyName = null
        };

        properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);

        var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).AppName,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).AppName = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AppName",
            JsonPropertyName = null
        };

        properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);

        var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            // DistrictGuid is typed as string, not Guid?, so unlike AppGuid its text is read and
            // written as is, with no Guid parsing or formatting.
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).DistrictGuid,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).DistrictGuid = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DistrictGuid",
            JsonPropertyName = null
        };

        properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);

        var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).DistrictName,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).DistrictName = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DistrictName",
            JsonPropertyName = null
        };

        properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);

        var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).DistrictDescription,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).DistrictDescription = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DistrictDescription",
            JsonPropertyName = null
        };

        properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info5);

        // Contact is wrapped in Nullable<>, so it is a value type here. The getter yields null
        // when no Contact is set, and the serialize handler relies on that to skip the member.
        var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::GalroRix.Models.Contact>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).Contact,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).Contact = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Contact",
            JsonPropertyName = null
        };

        properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info6);

        var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).DistrictMessage,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).DistrictMessage = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DistrictMessage",
            JsonPropertyName = null
        };

        properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info7);

        // A bool has no null state, so the serialize handler cannot leave it out and always writes
        // it, false included.
        var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).EnableSchoolSearch,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).EnableSchoolSearch = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "EnableSchoolSearch",
            JsonPropertyName = null
        };

        properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info8);

        var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).EnableTransSearch,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).EnableTransSearch = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "EnableTransSearch",
            JsonPropertyName = null
        };

        properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info9);

        var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<global::GalroRix.Models.Address>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).Address,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).Address = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Address",
            JsonPropertyName = null
        };

        properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info10);

        var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).Logo,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).Logo = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "Logo",
            JsonPropertyName = null
        };

        properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info11);

        // AppAttributeId is an int?, so the handler writes it only when it has a value and
        // otherwise leaves the member out.
        var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<int>>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).AppAttributeId,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).AppAttributeId = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "AppAttributeId",
            JsonPropertyName = null
        };

        properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info12);

        var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).IsInternal,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).IsInternal = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "IsInternal",
            JsonPropertyName = null
        };

        properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info13);

        var info14 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).IsVisibleInSearch,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).IsVisibleInSearch = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "IsVisibleInSearch",
            JsonPropertyName = null
        };

        properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info14);

        // The handler omits DistrictConfiguration when it is null. Otherwise it writes it through
        // DistrictConfigurationSerializeHandler rather than through a type-info lookup.
        var info15 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::GalroRix.Models.DistrictConfiguration>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalroRix.Models.DistrictInformation),
            Converter = null,
            Getter = static obj => ((global::GalroRix.Models.DistrictInformation)obj).DistrictConfiguration,
            Setter = static (obj, value) => ((global::GalroRix.Models.DistrictInformation)obj).DistrictConfiguration = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = default,
            PropertyName = "DistrictConfiguration",
            JsonPropertyName = null
        };

        properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info15);

        // All sixteen slots have been filled at this point, so the caller gets no null entries.
        return properties;
    }

    /// <summary>
    /// Writes one DistrictInformation as a JSON object directly to the writer, without consulting
    /// the metadata table above. Member names come from the PropName_ values rather than from the
    /// PropertyName strings in that table.
    /// </summary>
    private void DistrictInformationSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.DistrictInformation? value)
    {
        // A null instance becomes the JSON null literal rather than an empty object, and nothing
        // else is written.
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        
        // Every path after this point reaches WriteEndObject, so the start and end stay paired
        // unless a nested serialize call throws.
        writer.WriteStartObject();

        var __v0 = value.AppGuid;
        // Null members are omitted entirely rather than written as null. For example, if every
        // nullable member is null except AppName, the object holds AppName plus the four boolean
        // members, five in all.
        if (__v0 != null)
        {
            writer.WritePropertyName(PropName_AppGuid);
            // The Guid? goes through the NullableGuid type info instead of a direct write, so the
            // options decide its converter and text form. The value is known to be non-null at
            // this point.
            global::System.Text.Json.JsonSerializer.Serialize(writer, __v0, NullableGuid);
        }

        var __v1 = value.AppDescription;
        if (__v1 != null)
        {
            // WriteString writes the name and the string value as one member and escapes the text
            // as the writer's encoder requires.
            writer.WriteString(PropName_AppDescription, __v1);
        }

        var __v2 = value.AppName;
        if (__v2 != null)
        {
            writer.WriteString(PropName_AppName, __v2);
        }

        var __v3 = value.DistrictGuid;
        if (__v3 != null)
        {
            writer.WriteString(PropName_DistrictGuid, __v3);
        }

        var __v4 = value.DistrictName;
        if (__v4 != null)
        {
            writer.WriteString(PropName_DistrictName, __v4);
        }

        var __v5 = value.DistrictDescription;
        if (__v5 != null)
        {
            writer.WriteString(PropName_DistrictDescription, __v5);
        }

        var __v6 = value.Contact;
        if (__v6 != null)
        {
            writer.WritePropertyName(PropName_Contact);
            // Contact and Address are serialized through their own type info, so their nested
            // layout is decided there, not in this method.
            global::System.Text.Json.JsonSerializer.Serialize(writer, __v6, NullableContact);
        }

        var __v7 = value.DistrictMessage;
        if (__v7 != null)
        {
            writer.WriteString(PropName_DistrictMessage, __v7);
        }

        // Booleans are written with no null check, so a false value still appears in the output.
        writer.WriteBoolean(PropName_EnableSchoolSearch, value.EnableSchoolSearch);

        writer.WriteBoolean(PropName_EnableTransSearch, value.EnableTransSearch);

        var __v10 = value.Address;
        if (__v10 != null)
        {
            writer.WritePropertyName(PropName_Address);
            global::System.Text.Json.JsonSerializer.Serialize(writer, __v10, NullableAddress);
        }

        var __v11 = value.Logo;
        if (__v11 != null)
        {
            writer.WriteString(PropName_Logo, __v11);
        }

        var __v12 = value.AppAttributeId;
        if (__v12 != null)
        {
            writer.WritePropertyName(PropName_AppAttributeId);
            // Only a non-null AppAttributeId reaches this call, which goes through the
            // NullableInt32 type info. A value such as 42 is written under the AppAttributeId
            // name, while a null leaves the member out.
            global::System.Text.Json.JsonSerializer.Serialize(writer, __v12, NullableInt32);
        }

        writer.WriteBoolean(PropName_IsInternal, value.IsInternal);

        writer.WriteBoolean(PropName_IsVisibleInSearch, value.IsVisibleInSearch);

        // DistrictConfiguration is the only member written by calling another serialize handler
        // directly. Its nested object is therefore emitted inline by
        // DistrictConfigurationSerializeHandler instead of through JsonSerializer.Serialize.
        var __v15 = value.DistrictConfiguration;
        if (__v15 != null)
        {
            writer.WritePropertyName(PropName_DistrictConfiguration);
            DistrictConfigurationSerializeHandler(writer, __v15);
        }

        // Closes the object opened above. The members appear in the same order as the slots filled
        // by DistrictInformationPropInit.
        writer.WriteEndObject();
    }
}
