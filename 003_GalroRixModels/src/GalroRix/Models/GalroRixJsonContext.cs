#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
#pragma warning disable CS0162
#pragma warning disable CS0219

namespace GalroRix.Models
{
    public partial class GalroRixJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds the property metadata for RunInfo against one options instance and returns it as
        /// an array in a fixed order, with RunName first and RunEndTimeShifted last. Every entry is
        /// made in the same two steps: fill a JsonPropertyInfoValues&lt;T&gt; whose T is the
        /// property's declared type, then pass it with options to
        /// JsonMetadataServices.CreatePropertyInfo&lt;T&gt;. T has to match the property's type
        /// exactly, because the getter and setter delegates are typed on it. The method keeps no
        /// state and builds a new array on each call.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] RunInfoPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The length is fixed at 37, and every index from 0 to 36 is assigned exactly once
            // below. To add a property, raise this size and give the property the next free index.
            // If the size is too small, the new assignment throws IndexOutOfRangeException, and a
            // slot that is never assigned stays null in the returned array. The array follows the
            // declaration order of the properties, and the serializer writes properties in that
            // order.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[37];

            // RunName is a read-write string. On write, a null value is emitted as JSON null. On
            // read, JSON null stores null, and a JSON number or boolean raises JsonException,
            // because strings are not coerced from other token types.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                // These three flags, repeated on every descriptor, describe a public, non-virtual
                // C# property rather than a field. DeclaringType ties each accessor to RunInfo.
                // The getter and setter cast obj to RunInfo, so they throw InvalidCastException if
                // handed any other type.
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RunName,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RunName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunName",
                JsonPropertyName = null
            };
            // CreatePropertyInfo binds the descriptor to options. With Converter null, the
            // converter for string comes from those options. With JsonPropertyName null, the JSON
            // key is PropertyName after options.PropertyNamingPolicy is applied, for example
            // "runName" under camel case.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info0);

            // Setter is null here, so VisibleRunName is written during serialization, but a
            // matching JSON key is skipped on read under default options and never assigned. The
            // static lambdas capture nothing, so a single delegate instance serves every RunInfo.
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).VisibleRunName,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "VisibleRunName",
                JsonPropertyName = null
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info1);

            // RunId is a nullable int. JSON null clears it, and a missing key leaves whatever
            // value the RunInfo constructor set. NumberHandling is left at default and inherits
            // options.NumberHandling, so under strict handling 42 reads fine but "42" as a quoted
            // string throws JsonException, unless the options allow reading numbers from strings.
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RunId,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RunId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunId",
                JsonPropertyName = null
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int?>(options, info2);

            // IsAdvanced is a non-nullable bool, so only JSON true or false can be read into it. A
            // JSON null or a quoted "true" throws JsonException instead of defaulting to false.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).IsAdvanced,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).IsAdvanced = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsAdvanced",
                JsonPropertyName = null
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info3);

            // RunDescription follows the same read-write string rules as RunName. An empty string
            // and null stay distinct: "" round-trips as "" and null as JSON null.
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RunDescription,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RunDescription = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunDescription",
                JsonPropertyName = null
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);

            // EffectiveDateFrom is read with the built-in DateTime converter, which expects an ISO
            // 8601 string. JSON null gives null, and text in any other date format throws
            // JsonException.
            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).EffectiveDateFrom,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).EffectiveDateFrom = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "EffectiveDateFrom",
                JsonPropertyName = null
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info5);

            // EffectiveDateTo is read independently of EffectiveDateFrom. This metadata does not
            // compare the two dates, so any pair of values, or either one null, is stored exactly
            // as it arrives.
            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).EffectiveDateTo,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).EffectiveDateTo = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "EffectiveDateTo",
                JsonPropertyName = null
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info6);

            // RunningDays maps to a JSON array of nullable dates, so each element may be an ISO
            // 8601 string or null. On read, the setter receives a newly built List. JSON null for
            // the whole property stores null rather than an empty list.
            var info7 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::System.DateTime?>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RunningDays,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RunningDays = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunningDays",
                JsonPropertyName = null
            };
            properties[7] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::System.DateTime?>>(options, info7);

            // Days is declared as a string, so its JSON value has to be a string too. A bare JSON
            // number or array here throws JsonException, because no converter for string accepts
            // those tokens.
            var info8 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).Days,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).Days = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "Days",
                JsonPropertyName = null
            };
            properties[8] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info8);

            // BusNumber is a string as well. A bus number sent as the bare number 12 rather than
            // "12" fails to read with JsonException.
            var info9 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).BusNumber,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).BusNumber = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "BusNumber",
                JsonPropertyName = null
            };
            properties[9] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info9);

            // RolloutBusNumber and BusNumber are separate entries with separate keys. Serializing
            // a RunInfo writes both, including a JSON null for whichever one is unset.
            var info10 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RolloutBusNumber,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RolloutBusNumber = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RolloutBusNumber",
                JsonPropertyName = null
            };
            properties[10] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info10);

            // AssetUniqueId is carried as an opaque string, and nothing here parses or checks its
            // format.
            var info11 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).AssetUniqueId,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).AssetUniqueId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "AssetUniqueId",
                JsonPropertyName = null
            };
            properties[11] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info11);

            // ActiveVehicle has no setter, like VisibleRunName. It is emitted from the getter on
            // write and skipped on read. To make it settable from JSON, the property itself needs
            // a setter, and this descriptor then needs a Setter delegate.
            var info12 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).ActiveVehicle,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ActiveVehicle",
                JsonPropertyName = null
            };
            properties[12] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info12);

            // DriverName and RolloutDriverName, the next entry, are plain read-write strings with
            // the same null and token rules as RunName.
            var info13 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).DriverName,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).DriverName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "DriverName",
                JsonPropertyName = null
            };
            properties[13] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info13);

            var info14 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RolloutDriverName,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RolloutDriverName = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RolloutDriverName",
                JsonPropertyName = null
            };
            properties[14] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info14);

            // IsCurrentRun is a non-nullable bool with the same strict token rule as IsAdvanced. A
            // JSON document that omits the key leaves the value the constructor set.
            var info15 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).IsCurrentRun,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).IsCurrentRun = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IsCurrentRun",
                JsonPropertyName = null
            };
            properties[15] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info15);

            // RunTileHeaderText and NewRunTileHeaderText, the next entry, are two independent
            // read-write strings. This metadata does not derive either one from the other.
            var info16 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RunTileHeaderText,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RunTileHeaderText = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunTileHeaderText",
                JsonPropertyName = null
            };
            properties[16] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info16);

            var info17 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).NewRunTileHeaderText,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).NewRunTileHeaderText = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "NewRunTileHeaderText",
                JsonPropertyName = null
            };
            properties[17] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info17);

            // TimeZoneString is stored as the raw string from JSON. It is not converted to a time
            // zone object during serialization.
            var info18 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).TimeZoneString,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).TimeZoneString = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TimeZoneString",
                JsonPropertyName = null
            };
            properties[18] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info18);

            // RunType is a nullable int, not an enum, so any integer in range is accepted on read.
            // A value such as 2147483648, which exceeds int.MaxValue, throws JsonException.
            var info19 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RunType,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RunType = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunType",
                JsonPropertyName = null
            };
            properties[19] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int?>(options, info19);

            // TripUniqueId is another opaque string identifier, and StudentId follows it as a
            // nullable int under the same number rules as RunId.
            var info20 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).TripUniqueId,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).TripUniqueId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "TripUniqueId",
                JsonPropertyName = null
            };
            properties[20] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info20);

            var info21 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).StudentId,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).StudentId = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StudentId",
                JsonPropertyName = null
            };
            properties[21] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int?>(options, info21);

            // RunDetail is a list of RunDetail objects. The metadata for its elements is looked up
            // through options, so RunDetail must itself be resolvable there or reading and writing
            // this property fails. A null list is written as JSON null.
            var info22 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::GalroRix.Models.RunDetail>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RunDetail,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RunDetail = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunDetail",
                JsonPropertyName = null
            };
            properties[22] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::GalroRix.Models.RunDetail>>(options, info22);

            // ShowStopTimes is a plain read-write bool. Like the other bools, it accepts only the
            // JSON literals true and false.
            var info23 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).ShowStopTimes,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).ShowStopTimes = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ShowStopTimes",
                JsonPropertyName = null
            };
            properties[23] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<bool>(options, info23);

            // StopsInfo is a list of StopInfo objects, written as a JSON array of objects in list
            // order. The same StopInfo type is also the declared type of the ignored FirstStop and
            // LastStop entries further down.
            var info24 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Collections.Generic.List<global::GalroRix.Models.StopInfo>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).StopsInfo,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).StopsInfo = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "StopsInfo",
                JsonPropertyName = null
            };
            properties[24] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.List<global::GalroRix.Models.StopInfo>>(options, info24);

            // RoutePackage and RunPath, the next entry, are read-write strings. Their contents
            // pass through unchanged, with no parsing or length check.
            var info25 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RoutePackage,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RoutePackage = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RoutePackage",
                JsonPropertyName = null
            };
            properties[25] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info25);

            var info26 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).RunPath,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).RunPath = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunPath",
                JsonPropertyName = null
            };
            properties[26] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info26);

            // VehicleStatus is read-only, with a null Setter, so it is written but never read
            // back. Its EtaStatus value goes through whatever converter options supply for that
            // type. Without a string enum converter, an enum is written as its underlying integer.
            var info27 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::GalroRix.Models.EtaStatus>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).VehicleStatus,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "VehicleStatus",
                JsonPropertyName = null
            };
            properties[27] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::GalroRix.Models.EtaStatus>(options, info27);

            // CachedMapColor is an ordinary read-write string and takes part in both reading and
            // writing, unlike the CachedMapPath entry that follows.
            var info28 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).CachedMapColor,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).CachedMapColor = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CachedMapColor",
                JsonPropertyName = null
            };
            properties[28] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info28);

            // IgnoreCondition.Always excludes CachedMapPath from both reading and writing. That is
            // why Getter and Setter can be null: the serializer never calls them. The entry still
            // records the name and the object[] type, so the property stays known to the metadata.
            var info29 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<object[]>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CachedMapPath",
                JsonPropertyName = null
            };
            properties[29] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<object[]>(options, info29);

            // CachedExtent is a nullable four-value tuple of doubles, holding minimum and maximum
            // longitude and latitude. When it has no value, it is written as JSON null. The
            // tuple's own layout comes from the metadata that options resolve for that type.
            var info30 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<(double MinLongitude, double MinLatitude, double MaxLongitude, double MaxLatitude)?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = static obj => ((global::GalroRix.Models.RunInfo)obj).CachedExtent,
                Setter = static (obj, value) => ((global::GalroRix.Models.RunInfo)obj).CachedExtent = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "CachedExtent",
                JsonPropertyName = null
            };
            properties[30] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<(double MinLongitude, double MinLatitude, double MaxLongitude, double MaxLatitude)?>(options, info30);

            // FirstStop is ignored always, with no accessors, so a "FirstStop" key in incoming
            // JSON is skipped and the property never appears in output.
            var info31 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::GalroRix.Models.StopInfo>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "FirstStop",
                JsonPropertyName = null
            };
            properties[31] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::GalroRix.Models.StopInfo>(options, info31);

            // LastStop gets the same treatment as FirstStop. Serializing and deserializing a
            // RunInfo never touches either value.
            var info32 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::GalroRix.Models.StopInfo>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "LastStop",
                JsonPropertyName = null
            };
            properties[32] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::GalroRix.Models.StopInfo>(options, info32);

            // RunStartTime begins a run of four ignored DateTime? entries at indices 33 to 36.
            // Removing IgnoreCondition.Always from any of them requires adding a Getter, and a
            // Setter too if it should be read, or the property would have nothing to read or write
            // through.
            var info33 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunStartTime",
                JsonPropertyName = null
            };
            properties[33] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info33);

            // RunStartTimeShifted is excluded in the same way, so it never appears in the JSON.
            var info34 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunStartTimeShifted",
                JsonPropertyName = null
            };
            properties[34] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info34);

            // RunEndTime is excluded as well. A value for it present in incoming JSON is not
            // assigned.
            var info35 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunEndTime",
                JsonPropertyName = null
            };
            properties[35] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info35);

            // RunEndTimeShifted is the last property and fills index 36, the final slot of the
            // 37-element array.
            var info36 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::GalroRix.Models.RunInfo),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = global::System.Text.Json.Serialization.JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "RunEndTimeShifted",
                JsonPropertyName = null
            };
            properties[36] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::System.DateTime?>(options, info36);

            // Every slot from 0 to 36 is filled at this point. The caller receives the descriptors
            // in declaration order, with the seven ignored entries still included.
            return properties;
        }
    }
}
