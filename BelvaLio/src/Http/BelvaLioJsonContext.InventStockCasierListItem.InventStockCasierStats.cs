/*
 * Supplies System.Text.Json source-generated metadata for two model types, so their members are
 * reached through delegates and not by reflection. For the list item, a builder produces thirteen
 * property descriptors in a fixed order: six declared on InventStockCasierListItem and seven
 * declared on InventStats. Each descriptor pairs a getter, an optional setter and a lazy attribute
 * lookup. A matching fast-path handler writes the same thirteen values in the same order straight
 * to a Utf8JsonWriter. For the stats type, a cached accessor returns type info built by a factory,
 * which either takes a converter registered on the options or assembles object metadata, and then
 * records this context as the resolver.
 */
using BelvaLio.Models;
using Microsoft.Maui.Graphics;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Converters;
using System.Text.Json.Serialization.Metadata;
using BelvaLio.Http;

namespace BelvaLio.Http
{
    /// <summary>
    /// Provides metadata about the types that System.Text.Json source generation serializes.
    /// </summary>
    public partial class BelvaLioJsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the descriptors the serializer uses whenever it works from metadata and not from
        /// the handwritten writer, which includes every deserialization. Each descriptor is created
        /// through JsonMetadataServices.CreatePropertyInfo against the given options, so the array
        /// belongs to those options. Array order follows the write order in the serialize handler
        /// below, so the two must be kept in step.
        /// </summary>
        private static JsonPropertyInfo[] InventStockCasierListItemPropInit(JsonSerializerOptions options)
        {
            // The length must equal the number of descriptors filled in below. Indexes 0 to 12 are
            // each assigned exactly once, so adding or removing a property means changing this
            // count and shifting every later index together.
            JsonPropertyInfo[] array = new JsonPropertyInfo[13];
            // CodeStock is read-write. The getter and setter cast the untyped instance to
            // InventStockCasierListItem, so any other object type throws InvalidCastException. The
            // attribute factory looks the property up by name, by string type and with no index
            // parameters, including non-public members, and runs only when attributes are first
            // requested.
            JsonPropertyInfoValues<string?> info = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStockCasierListItem),
                Converter = null,
                Getter = (object obj) => ((InventStockCasierListItem)obj).CodeStock,
                Setter = delegate (object obj, string? value)
                {
                    ((InventStockCasierListItem)obj).CodeStock = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CodeStock",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStockCasierListItem).GetProperty("CodeStock", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null)
            };
            array[0] = JsonMetadataServices.CreatePropertyInfo(options, info);
            // The nullability flags are set on the created descriptor, not in the values object,
            // and mark CodeStock as non-nullable even though the generic argument is string?. The
            // serializer acts on these flags only when the options ask it to respect nullable
            // annotations; a null CodeStock then fails on write or read.
            array[0].IsGetNullable = false;
            array[0].IsSetNullable = false;
            // CodeCasier mirrors CodeStock: same declaring type, string type, read-write access,
            // and non-nullable marking in both directions.
            JsonPropertyInfoValues<string?> info2 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStockCasierListItem),
                Converter = null,
                Getter = (object obj) => ((InventStockCasierListItem)obj).CodeCasier,
                Setter = delegate (object obj, string? value)
                {
                    ((InventStockCasierListItem)obj).CodeCasier = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CodeCasier",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStockCasierListItem).GetProperty("CodeCasier", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null)
            };
            array[1] = JsonMetadataServices.CreatePropertyInfo(options, info2);
            array[1].IsGetNullable = false;
            array[1].IsSetNullable = false;
            // IsClosed is a bool, so no nullability flags follow its descriptor, because a value
            // type can never be null.
            JsonPropertyInfoValues<bool> info3 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStockCasierListItem),
                Converter = null,
                Getter = (object obj) => ((InventStockCasierListItem)obj).IsClosed,
                Setter = delegate (object obj, bool value)
                {
                    ((InventStockCasierListItem)obj).IsClosed = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsClosed",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStockCasierListItem).GetProperty("IsClosed", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(bool), System.Array.Empty<Type>(), null)
            };
            array[2] = JsonMetadataServices.CreatePropertyInfo(options, info3);
            // This and the next two text properties have a null Setter. They are written to JSON
            // but cannot be assigned when reading, and incoming values for them are skipped. Only
            // the get side is marked non-nullable for them.
            JsonPropertyInfoValues<string?> info4 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStockCasierListItem),
                Converter = null,
                Getter = (object obj) => ((InventStockCasierListItem)obj).CodeStockText,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CodeStockText",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStockCasierListItem).GetProperty("CodeStockText", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null)
            };
            array[3] = JsonMetadataServices.CreatePropertyInfo(options, info4);
            array[3].IsGetNullable = false;
            JsonPropertyInfoValues<string?> info5 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStockCasierListItem),
                Converter = null,
                Getter = (object obj) => ((InventStockCasierListItem)obj).CodeCasierText,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "CodeCasierText",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStockCasierListItem).GetProperty("CodeCasierText", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null)
            };
            array[4] = JsonMetadataServices.CreatePropertyInfo(options, info5);
            array[4].IsGetNullable = false;
            JsonPropertyInfoValues<string?> info6 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStockCasierListItem),
                Converter = null,
                Getter = (object obj) => ((InventStockCasierListItem)obj).ClosedText,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ClosedText",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStockCasierListItem).GetProperty("ClosedText", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null)
            };
            array[5] = JsonMetadataServices.CreatePropertyInfo(options, info6);
            array[5].IsGetNullable = false;
            // The next seven descriptors name InventStats as the declaring type, so their getters
            // and setters cast to InventStats. The serialize handler still reaches the same
            // members through an InventStockCasierListItem value. The three counters starting here
            // are read-write ints with no nullability marking.
            JsonPropertyInfoValues<int> info7 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStats),
                Converter = null,
                Getter = (object obj) => ((InventStats)obj).ArtLotsDispo,
                Setter = delegate (object obj, int value)
                {
                    ((InventStats)obj).ArtLotsDispo = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotsDispo",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStats).GetProperty("ArtLotsDispo", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), System.Array.Empty<Type>(), null)
            };
            array[6] = JsonMetadataServices.CreatePropertyInfo(options, info7);
            JsonPropertyInfoValues<int> info8 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStats),
                Converter = null,
                Getter = (object obj) => ((InventStats)obj).ArtLotsOnInv,
                Setter = delegate (object obj, int value)
                {
                    ((InventStats)obj).ArtLotsOnInv = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotsOnInv",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStats).GetProperty("ArtLotsOnInv", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), System.Array.Empty<Type>(), null)
            };
            array[7] = JsonMetadataServices.CreatePropertyInfo(options, info8);
            JsonPropertyInfoValues<int> info9 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStats),
                Converter = null,
                Getter = (object obj) => ((InventStats)obj).ArtLotsToCount,
                Setter = delegate (object obj, int value)
                {
                    ((InventStats)obj).ArtLotsToCount = value;
                },
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotsToCount",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStats).GetProperty("ArtLotsToCount", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), System.Array.Empty<Type>(), null)
            };
            array[8] = JsonMetadataServices.CreatePropertyInfo(options, info9);
            // ArtLotsTot has no setter, unlike the three counters before it. A total present in
            // incoming JSON is not written back onto the object, even though the handler below
            // always emits it.
            JsonPropertyInfoValues<int> info10 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStats),
                Converter = null,
                Getter = (object obj) => ((InventStats)obj).ArtLotsTot,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotsTot",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStats).GetProperty("ArtLotsTot", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(int), System.Array.Empty<Type>(), null)
            };
            array[9] = JsonMetadataServices.CreatePropertyInfo(options, info10);
            // ArtLotRatioText is a read-only string on InventStats and, like the other text
            // properties, is marked non-nullable on the get side only.
            JsonPropertyInfoValues<string?> info11 = new JsonPropertyInfoValues<string?>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStats),
                Converter = null,
                Getter = (object obj) => ((InventStats)obj).ArtLotRatioText,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ArtLotRatioText",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStats).GetProperty("ArtLotRatioText", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(string), System.Array.Empty<Type>(), null)
            };
            array[10] = JsonMetadataServices.CreatePropertyInfo(options, info11);
            array[10].IsGetNullable = false;
            // ProgressPercent is a read-only double. NumberHandling null leaves number handling to
            // whatever the options set, with no per-property override.
            JsonPropertyInfoValues<double> info12 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStats),
                Converter = null,
                Getter = (object obj) => ((InventStats)obj).ProgressPercent,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProgressPercent",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStats).GetProperty("ProgressPercent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(double), System.Array.Empty<Type>(), null)
            };
            array[11] = JsonMetadataServices.CreatePropertyInfo(options, info12);
            // ProgressColor is a Microsoft.Maui.Graphics Color. Converter is null, so the
            // converter for Color is resolved from the options when this descriptor is configured.
            JsonPropertyInfoValues<Color> info13 = new JsonPropertyInfoValues<Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(InventStats),
                Converter = null,
                Getter = (object obj) => ((InventStats)obj).ProgressColor,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ProgressColor",
                JsonPropertyName = null,
                AttributeProviderFactory = () => typeof(InventStats).GetProperty("ProgressColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, typeof(Color), System.Array.Empty<Type>(), null)
            };
            array[12] = JsonMetadataServices.CreatePropertyInfo(options, info13);
            // Only the get side is flagged, because ProgressColor has no setter whose nullability
            // could be checked.
            array[12].IsGetNullable = false;
            return array;
        }

        /// <summary>
        /// Writes the object in a single pass without consulting the descriptors above. Any change
        /// to property names, order or membership must be made both here and in the descriptor
        /// builder, or the fast path and the metadata path would produce different JSON.
        /// </summary>
        private void InventStockCasierListItemSerializeHandler(Utf8JsonWriter writer, InventStockCasierListItem? value)
        {
            // A null instance becomes the JSON literal null rather than an empty object, and
            // nothing else is written for it.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            // Properties follow the same order as the descriptor array and use pre-encoded names.
            // WriteString emits JSON null for a null string value, so the text properties can
            // appear as null here.
            writer.WriteStartObject();
            writer.WriteString(PropName_CodeStock, value.CodeStock);
            writer.WriteString(PropName_CodeCasier, value.CodeCasier);
            // IsClosed is written as a JSON true or false literal, not as a string or number.
            writer.WriteBoolean(PropName_IsClosed, value.IsClosed);
            writer.WriteString(PropName_CodeStockText, value.CodeStockText);
            writer.WriteString(PropName_CodeCasierText, value.CodeCasierText);
            writer.WriteString(PropName_ClosedText, value.ClosedText);
            // The four counters are written as plain JSON integers. ArtLotsTot is included here
            // even though reading cannot set it.
            writer.WriteNumber(PropName_ArtLotsDispo, value.ArtLotsDispo);
            writer.WriteNumber(PropName_ArtLotsOnInv, value.ArtLotsOnInv);
            writer.WriteNumber(PropName_ArtLotsToCount, value.ArtLotsToCount);
            writer.WriteNumber(PropName_ArtLotsTot, value.ArtLotsTot);
            writer.WriteString(PropName_ArtLotRatioText, value.ArtLotRatioText);
            // Utf8JsonWriter.WriteNumber throws ArgumentException for a NaN or infinite double, so
            // ProgressPercent must be finite when the item is serialized.
            writer.WriteNumber(PropName_ProgressPercent, value.ProgressPercent);
            // Color has no single writer call. The property name goes out first, and the Color
            // handler then writes the value into that slot; reversing these two calls would
            // produce a value with no name.
            writer.WritePropertyName(PropName_ProgressColor);
            ColorSerializeHandler(writer, value.ProgressColor);
            // Closes the object opened above, returning the writer to the depth it had on entry so
            // that a containing array or object can continue.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Caches the stats type info in a field. The first read asks the options to resolve it and
        /// casts the result, and later reads return the cached instance. The cast throws
        /// InvalidCastException if the options resolve type info for a different type argument.
        /// </summary>
        public JsonTypeInfo<InventStockCasierStats> InventStockCasierStats => _InventStockCasierStats ?? (_InventStockCasierStats = (JsonTypeInfo<InventStockCasierStats>)Options.GetTypeInfo(typeof(InventStockCasierStats)));

        /// <summary>
        /// Builds the metadata for InventStockCasierStats. A converter for this type that is
        /// registered on the options at run time takes priority; in that case, no object or
        /// property metadata is built here.
        /// </summary>
        private JsonTypeInfo<InventStockCasierStats> Create_InventStockCasierStats(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<InventStockCasierStats>(options, out var jsonTypeInfo))
            {
                // Instances are created through the parameterless constructor, and no constructor
                // parameters are bound. Property descriptors come from
                // InventStockCasierStatsPropInit only when first needed. Serialization goes
                // through InventStockCasierStatsSerializeHandler, and the constructor attribute
                // lookup also runs only on demand.
                JsonObjectInfoValues<InventStockCasierStats> info = new JsonObjectInfoValues<InventStockCasierStats>
                {
                    ObjectCreator = () => new InventStockCasierStats(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = ((JsonSerializerContext _) => InventStockCasierStatsPropInit(options)),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(InventStockCasierStats).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Array.Empty<Type>(), null),
                    SerializeHandler = InventStockCasierStatsSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, info);
                // Null sets no number handling at type level, so the options' own setting applies
                // to the numeric members of the stats type.
                jsonTypeInfo.NumberHandling = null;
            }
            // Runs on both paths, including for type info taken from a custom converter, so the
            // returned metadata always names this context as the resolver it came from.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
