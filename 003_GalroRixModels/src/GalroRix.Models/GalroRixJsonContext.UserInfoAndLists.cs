/*
 * Supplies the JSON reading and writing metadata and direct writers for the update-user request,
 * the user-info record, a string-to-string dictionary, and sequences of association rules, bus
 * statuses and located addresses, all inside one JsonSerializerContext. Each public type-info
 * property fetches its metadata on first use through Options.GetTypeInfo and caches it in a
 * backing field. The matching Create_ method builds that metadata unless a runtime custom
 * converter in the options takes over. Object metadata pairs a PropInit method, which describes
 * each property with a getter and setter, with a SerializeHandler that writes the object straight
 * to a Utf8JsonWriter. Sequence writers hand every element to that element type's own handler, so
 * those handlers must exist in the same context.
 */
namespace GalroRix.Models
{
  public partial class GalroRixJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
  {
    /// <summary>
    /// Builds the property descriptions for UpdateUserRequest that the metadata-driven read and
    /// write paths use. JsonPropertyName is null in every entry here, so the JSON names come from
    /// the C# names as shaped by the options, unlike UserInfo below, which fixes its names
    /// explicitly.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] UpdateUserRequestPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
      // The array length must equal the number of entries filled below: adding a request property
      // means raising this count and giving the new entry the next free index, or the assignment
      // throws at run time.
      var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];
      // Each entry pairs a getter, used when writing, with a setter, which lets the deserializer
      // assign the value after ObjectCreator has made an empty instance.
      var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UpdateUserRequest),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UpdateUserRequest)obj).FirstName,
        Setter = static (obj, value) => ((global::GalroRix.Models.UpdateUserRequest)obj).FirstName = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "FirstName",
        JsonPropertyName = null
      };
      // CreatePropertyInfo turns the plain description into a JsonPropertyInfo bound to these
      // options, so settings such as naming policy apply to it.
      properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
      var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UpdateUserRequest),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UpdateUserRequest)obj).LastName,
        Setter = static (obj, value) => ((global::GalroRix.Models.UpdateUserRequest)obj).LastName = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "LastName",
        JsonPropertyName = null
      };
      properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
      var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UpdateUserRequest),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UpdateUserRequest)obj).Email,
        Setter = static (obj, value) => ((global::GalroRix.Models.UpdateUserRequest)obj).Email = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Email",
        JsonPropertyName = null
      };
      properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
      var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UpdateUserRequest),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UpdateUserRequest)obj).PhoneNumber,
        Setter = static (obj, value) => ((global::GalroRix.Models.UpdateUserRequest)obj).PhoneNumber = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "PhoneNumber",
        JsonPropertyName = null
      };
      properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
      return properties;
    }
    /// <summary>
    /// Writes an UpdateUserRequest directly, without going through the per-property metadata. A
    /// null request becomes a JSON null, and each string member is written only when it is
    /// non-null. For example, a request with only Email set to "e" yields an object with a single
    /// Email entry, and an all-null request yields an empty object.
    /// </summary>
    private void UpdateUserRequestSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.UpdateUserRequest value)
    {
      // Without this check, reading FirstName below would throw on a null request.
      if (value == null)
      {
        writer.WriteNullValue();
        return;
      }

      // The early return above skips both the start and the end of the object, so the writer's
      // nesting stays balanced in either case.
      writer.WriteStartObject();
      // Each member is read into a local once, so the null test and the write see the same value.
      string valueFirstName = value.FirstName;
      if (valueFirstName != null)
      {
        writer.WriteString(PropName_FirstName, valueFirstName);
      }

      string valueLastName = value.LastName;
      if (valueLastName != null)
      {
        writer.WriteString(PropName_LastName, valueLastName);
      }

      string valueEmail = value.Email;
      if (valueEmail != null)
      {
        writer.WriteString(PropName_Email, valueEmail);
      }

      string valuePhoneNumber = value.PhoneNumber;
      if (valuePhoneNumber != null)
      {
        writer.WriteString(PropName_PhoneNumber, valuePhoneNumber);
      }

      // Closing the object here matches the WriteStartObject above; omitting it would leave the
      // writer inside an unfinished object.
      writer.WriteEndObject();
    }
    /// <summary>
    /// The first read finds the backing field null, asks Options for the metadata and stores it.
    /// Later reads return the stored instance without another lookup.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.UserInfo> UserInfo
    {
      get => _UserInfo ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.UserInfo>)Options.GetTypeInfo(typeof(global::GalroRix.Models.UserInfo));
    }
    /// <summary>
    /// Builds the UserInfo metadata. When TryGetTypeInfoForRuntimeCustomConverter supplies type
    /// info for a converter registered in the options, the block is skipped. Otherwise a
    /// parameterless creator, the lazy property initializer and the direct writer are combined into
    /// object metadata.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.UserInfo> Create_UserInfo(global::System.Text.Json.JsonSerializerOptions options)
    {
      if (!TryGetTypeInfoForRuntimeCustomConverter<global::GalroRix.Models.UserInfo>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::GalroRix.Models.UserInfo> jsonTypeInfo))
      {
        var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::GalroRix.Models.UserInfo>
        {
          ObjectCreator = static () => new global::GalroRix.Models.UserInfo(),
          ObjectWithParameterizedConstructorCreator = null,
          PropertyMetadataInitializer = _ => UserInfoPropInit(options),
          ConstructorParameterMetadataInitializer = null,
          SerializeHandler = UserInfoSerializeHandler
        };
        jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::GalroRix.Models.UserInfo>(options, objectInfo);
        // The default value is JsonNumberHandling.Strict, so numbers receive no string-quoting or
        // string-reading for this type; every member here is a string anyway.
        jsonTypeInfo.NumberHandling = default;
      }
      // This is set in both branches, so the type info names this context as its resolver even
      // when a runtime converter produced it.
      jsonTypeInfo.OriginatingResolver = this;
      return jsonTypeInfo;
    }
    /// <summary>
    /// Describes the six UserInfo properties. Each carries an explicit snake_case JSON name, for
    /// example GivenName maps to "given_name" and PreferredUsername to "preferred_username". An
    /// explicit name takes precedence over any naming policy in the options.
    /// </summary>
    private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] UserInfoPropInit(global::System.Text.Json.JsonSerializerOptions options)
    {
      // Six slots, indexed 0 through 5, one per property described below; the count and the
      // indices must stay in step.
      var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[6];
      var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UserInfo),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UserInfo)obj).Sub,
        Setter = static (obj, value) => ((global::GalroRix.Models.UserInfo)obj).Sub = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Sub",
        JsonPropertyName = "sub"
      };
      properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);
      var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UserInfo),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UserInfo)obj).Name,
        Setter = static (obj, value) => ((global::GalroRix.Models.UserInfo)obj).Name = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Name",
        JsonPropertyName = "name"
      };
      properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);
      var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UserInfo),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UserInfo)obj).GivenName,
        Setter = static (obj, value) => ((global::GalroRix.Models.UserInfo)obj).GivenName = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "GivenName",
        JsonPropertyName = "given_name"
      };
      properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info2);
      var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UserInfo),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UserInfo)obj).FamilyName,
        Setter = static (obj, value) => ((global::GalroRix.Models.UserInfo)obj).FamilyName = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "FamilyName",
        JsonPropertyName = "family_name"
      };
      properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info3);
      var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UserInfo),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UserInfo)obj).PreferredUsername,
        Setter = static (obj, value) => ((global::GalroRix.Models.UserInfo)obj).PreferredUsername = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "PreferredUsername",
        JsonPropertyName = "preferred_username"
      };
      properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
      var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
      {
        IsProperty = true,
        IsPublic = true,
        IsVirtual = false,
        DeclaringType = typeof(global::GalroRix.Models.UserInfo),
        Converter = null,
        Getter = static obj => ((global::GalroRix.Models.UserInfo)obj).Email,
        Setter = static (obj, value) => ((global::GalroRix.Models.UserInfo)obj).Email = value,
        IgnoreCondition = default,
        HasJsonInclude = false,
        IsExtensionData = false,
        NumberHandling = default,
        PropertyName = "Email",
        JsonPropertyName = "email"
      };
      properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
      return properties;
    }
    /// <summary>
    /// Writes a UserInfo directly, in the same member order as the descriptions above, using the
    /// PropName_ fields for the snake_case names. A null member is left out rather than written as
    /// null. For example, Sub "u1" and Email "e" with everything else null produce an object
    /// holding only the sub and email entries, in that order.
    /// </summary>
    private void UserInfoSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::GalroRix.Models.UserInfo value)
    {
      // A null record becomes a JSON null instead of an object.
      if (value == null)
      {
        writer.WriteNullValue();
        return;
      }

      writer.WriteStartObject();
      string valueSub = value.Sub;
      if (valueSub != null)
      {
        writer.WriteString(PropName_sub, valueSub);
      }

      string valueName = value.Name;
      if (valueName != null)
      {
        writer.WriteString(PropName_name, valueName);
      }

      string valueGivenName = value.GivenName;
      if (valueGivenName != null)
      {
        writer.WriteString(PropName_given_name, valueGivenName);
      }

      string valueFamilyName = value.FamilyName;
      if (valueFamilyName != null)
      {
        writer.WriteString(PropName_family_name, valueFamilyName);
      }

      string valuePreferredUsername = value.PreferredUsername;
      if (valuePreferredUsername != null)
      {
        writer.WriteString(PropName_preferred_username, valuePreferredUsername);
      }

      string valueEmail = value.Email;
      if (valueEmail != null)
      {
        writer.WriteString(PropName_email, valueEmail);
      }

      // Every member write above sits between this call and WriteStartObject, so skipped members
      // never unbalance the object.
      writer.WriteEndObject();
    }
    /// <summary>
    /// Cached on first read in the same way as UserInfo: a later read returns the stored instance
    /// rather than querying Options again.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> DictionaryStringString
    {
      get => _DictionaryStringString ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.Dictionary<string, string>));
    }
    /// <summary>
    /// Builds the metadata for a string-to-string dictionary. The creator makes an empty dictionary
    /// for the deserializer to fill entry by entry, and the direct writer handles serialization.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> Create_DictionaryStringString(global::System.Text.Json.JsonSerializerOptions options)
    {
      if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.Dictionary<string, string>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.Dictionary<string, string>> jsonTypeInfo))
      {
        var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.Dictionary<string, string>>
        {
          ObjectCreator = static () => new global::System.Collections.Generic.Dictionary<string, string>(),
          SerializeHandler = DictionaryStringStringSerializeHandler
        };
        // Both the key type and the value type are given as string, so keys become JSON member
        // names and values become JSON strings.
        jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateDictionaryInfo<global::System.Collections.Generic.Dictionary<string, string>, string, string>(options, collectionInfo);
        jsonTypeInfo.NumberHandling = default;
      }
      jsonTypeInfo.OriginatingResolver = this;
      return jsonTypeInfo;
    }
    /// <summary>
    /// Writes a dictionary as one JSON object, with each key becoming a member name and each value
    /// its string. For example, a dictionary holding "k" to "v" becomes an object with one member k
    /// whose value is "v". Members appear in the dictionary's enumeration order, and an empty
    /// dictionary yields an empty object.
    /// </summary>
    private void DictionaryStringStringSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.Dictionary<string, string> value)
    {
      // A null dictionary becomes a JSON null, so the loop below never enumerates a null
      // reference.
      if (value == null)
      {
        writer.WriteNullValue();
        return;
      }

      writer.WriteStartObject();
      foreach (var entry in value)
      {
        writer.WriteString(entry.Key, entry.Value);
      }

      writer.WriteEndObject();
    }
    /// <summary>
    /// Lazily cached in the same way as the other type-info properties; the cast fixes the element
    /// type as AssociationRule.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>> IEnumerableAssociationRule
    {
      get => _IEnumerableAssociationRule ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>));
    }
    /// <summary>
    /// Builds metadata for a sequence of association rules. ObjectCreator is null because an
    /// interface has no constructor to call.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>> Create_IEnumerableAssociationRule(global::System.Text.Json.JsonSerializerOptions options)
    {
      if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>> jsonTypeInfo))
      {
        var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>>
        {
          ObjectCreator = null,
          SerializeHandler = IEnumerableAssociationRuleSerializeHandler
        };
        // CreateIEnumerableInfo takes both the sequence type and its element type, so the metadata
        // knows how to treat each item.
        jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule>, global::GalroRix.Models.AssociationRule>(options, collectionInfo);
        jsonTypeInfo.NumberHandling = default;
      }
      jsonTypeInfo.OriginatingResolver = this;
      return jsonTypeInfo;
    }
    /// <summary>
    /// Writes the sequence as a JSON array, giving every element to
    /// AssociationRuleSerializeHandler, so what a null element produces is up to that method. An
    /// empty sequence yields an empty array, and a null sequence yields a JSON null.
    /// </summary>
    private void IEnumerableAssociationRuleSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.AssociationRule> value)
    {
      if (value is null)
      {
        writer.WriteNullValue();
        return;
      }

      // The array is opened only after the null check, so a null sequence never leaves an unclosed
      // array behind.
      writer.WriteStartArray();
      foreach (global::GalroRix.Models.AssociationRule element in value)
      {
        AssociationRuleSerializeHandler(writer, element);
      }

      writer.WriteEndArray();
    }
    /// <summary>
    /// Cached on first read like the other properties; the cast fixes the element type as
    /// BusStatus.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>> IEnumerableBusStatus
    {
      get => _IEnumerableBusStatus ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>));
    }
    /// <summary>
    /// Same shape as the association-rule case: no creator for the interface, and a direct writer
    /// for serialization.
    /// </summary>
    private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>> Create_IEnumerableBusStatus(global::System.Text.Json.JsonSerializerOptions options)
    {
      if (!TryGetTypeInfoForRuntimeCustomConverter<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>> jsonTypeInfo))
      {
        var collectionInfo = new global::System.Text.Json.Serialization.Metadata.JsonCollectionInfoValues<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>>
        {
          ObjectCreator = null,
          SerializeHandler = IEnumerableBusStatusSerializeHandler
        };
        jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateIEnumerableInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus>, global::GalroRix.Models.BusStatus>(options, collectionInfo);
        jsonTypeInfo.NumberHandling = default;
      }
      jsonTypeInfo.OriginatingResolver = this;
      return jsonTypeInfo;
    }
    /// <summary>
    /// Writes a JSON array whose elements are each written by BusStatusSerializeHandler. For
    /// example, a sequence of two statuses yields an array with two items in enumeration order.
    /// </summary>
    private void IEnumerableBusStatusSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.BusStatus> value)
    {
      if (value is null)
      {
        writer.WriteNullValue();
        return;
      }

      writer.WriteStartArray();
      foreach (global::GalroRix.Models.BusStatus element in value)
      {
        BusStatusSerializeHandler(writer, element);
      }

      writer.WriteEndArray();
    }
    /// <summary>
    /// Cached on first read like the other type-info properties, here for a sequence of
    /// LocatedAddress values.
    /// </summary>
    public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LocatedAddress>> IEnumerableLocatedAddress
    {
      get => _IEnumerableLocatedAddress ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LocatedAddress>>)Options.GetTypeInfo(typeof(global::System.Collections.Generic.IEnumerable<global::GalroRix.Models.LocatedAddress>));
    }
  }
}
