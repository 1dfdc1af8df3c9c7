/*
 * Supplies System.Text.Json contract metadata for two app models: a property table and a direct
 * writer for InventStats, plus a lazily cached type info and its factory for
 * InventStockCasierListItem. The property table describes seven InventStats members with explicit
 * getter and setter delegates. Only the first three have setters, so reading JSON fills just those
 * counts, while the other four are written but not assigned back. The writer emits the same seven
 * members in the same order straight to a Utf8JsonWriter and hands the color to
 * ColorSerializeHandler. The factory is reached through Options.GetTypeInfo, and every type info
 * it returns is stamped with this context as its originating resolver.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;
using SOLRELIO.GalreVik.Mobile.Common.Dtos;
using Microsoft.Maui.Graphics;
namespace BelvaLio.Http
{
    public partial class BelvaLioJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Builds one JsonPropertyInfo per serialized InventStats member, each created against the
        /// options passed in. The array index fixes the member order this metadata describes.
        /// </summary>
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] InventStatsPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // Size 7 matches the entries filled at indices 0 through 6, so adding a member means
            // growing this array as well as adding its block.
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[7];

            // Leaving Converter and NumberHandling null means both come from the options and the
            // type defaults, so a number policy set on the options also applies to these int
            // members.
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotsDispo,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventStats)obj).ArtLotsDispo = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotsDispo",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotsDispo", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            // CreatePropertyInfo turns the value bag into live metadata. The getter and setter
            // casts assume the object is an InventStats, so these entries only apply to that
            // declaring type.
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotsOnInv,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventStats)obj).ArtLotsOnInv = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotsOnInv",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotsOnInv", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotsToCount,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventStats)obj).ArtLotsToCount = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotsToCount",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotsToCount", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            // From here on every entry has Setter = null: ArtLotsTot, ArtLotRatioText,
            // ProgressPercent and ProgressColor are written on serialization but have no setter
            // delegate, so deserialization does not assign them from incoming JSON.
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotsTot,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotsTot",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotsTot", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, info3);

            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotRatioText,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotRatioText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotRatioText", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, info4);
            // Records that the ArtLotRatioText getter is declared as returning a non-nullable
            // string, which the serializer consults when the options enforce nullable annotations.
            properties[4].IsGetNullable = false;

            var info5 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ProgressPercent,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProgressPercent",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ProgressPercent", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(double), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[5] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double>(options, info5);

            var info6 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::Microsoft.Maui.Graphics.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ProgressColor,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProgressColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ProgressColor", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, typeof(global::Microsoft.Maui.Graphics.Color), global::System.Array.Empty<global::System.Type>(), null),
            };
            properties[6] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<global::Microsoft.Maui.Graphics.Color>(options, info6);
            // The same non-nullable mark is set for the Color getter. The int and double members
            // need no such flag because value types cannot hold null.
            properties[6].IsGetNullable = false;

            // The order here matches the write order in InventStatsSerializeHandler, which keeps
            // metadata-driven output and direct output aligned.
            return properties;
        }

        /// <summary>
        /// Writes an InventStats directly instead of walking the property metadata. It repeats the
        /// member list from InventStatsPropInit by hand, so adding, renaming or reordering a member
        /// needs a change in both places for the two paths to keep producing the same JSON.
        /// </summary>
        private void InventStatsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BelvaLio.Models.InventStats?value)
        {
            // A null model becomes the JSON literal null rather than an empty object, and nothing
            // else is written.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // No per-member ignore or null checks are made: all seven members are written every
            // time, consistent with the null IgnoreCondition on each entry above.
            writer.WriteStartObject();
            writer.WriteNumber(PropName_ArtLotsDispo, value.ArtLotsDispo);
            writer.WriteNumber(PropName_ArtLotsOnInv, value.ArtLotsOnInv);
            writer.WriteNumber(PropName_ArtLotsToCount, value.ArtLotsToCount);
            writer.WriteNumber(PropName_ArtLotsTot, value.ArtLotsTot);
            writer.WriteString(PropName_ArtLotRatioText, value.ArtLotRatioText);
            writer.WriteNumber(PropName_ProgressPercent, value.ProgressPercent);
            // The name is written on its own because the value comes from ColorSerializeHandler.
            // That handler must write exactly one JSON value at this point for the surrounding
            // object to stay well formed.
            writer.WritePropertyName(PropName_ProgressColor);
            ColorSerializeHandler(writer, value.ProgressColor);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InventStockCasierListItem> InventStockCasierListItem
        {
            // The ??= stores the lookup result on first access, and later reads return the field
            // without touching Options. Two threads racing the first read may both call
            // GetTypeInfo, and the last assignment is kept.
            get => _InventStockCasierListItem ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InventStockCasierListItem>)Options.GetTypeInfo(typeof(global::BelvaLio.Models.InventStockCasierListItem));
        }

        /// <summary>
        /// Builds the type info for InventStockCasierListItem against the given options. A runtime
        /// custom converter reported by the helper takes precedence over the object contract
        /// defined below.
        /// </summary>
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InventStockCasierListItem> Create_InventStockCasierListItem(global::System.Text.Json.JsonSerializerOptions options)
        {
            // When TryGetTypeInfoForRuntimeCustomConverter returns true, it has already filled
            // jsonTypeInfo and the object contract block is skipped. Either way, execution reaches
            // the OriginatingResolver assignment.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BelvaLio.Models.InventStockCasierListItem>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InventStockCasierListItem> jsonTypeInfo))
            {
                // PropertyMetadataInitializer ignores its argument and captures options. The
                // property list is therefore built lazily, on first need, against the same options
                // as this type info.
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BelvaLio.Models.InventStockCasierListItem>
                {
                    // Instances are created with the parameterless constructor and members are set
                    // afterwards, since no parameterized creator or constructor parameter metadata
                    // is supplied.
                    ObjectCreator = static () => new global::BelvaLio.Models.InventStockCasierListItem(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => InventStockCasierListItemPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStockCasierListItem).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = InventStockCasierListItemSerializeHandler
                };

                // CreateObjectInfo combines the value bag with the options into the contract.
                // Writing can use SerializeHandler directly, while reading goes through the lazily
                // built property metadata.
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::BelvaLio.Models.InventStockCasierListItem>(options, objectInfo);
                // Null leaves number handling for this type to the options default.
                jsonTypeInfo.NumberHandling = null;
            }

            // Set on both paths, including a converter-backed info, so the returned info is tied
            // back to this context as its resolver.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
