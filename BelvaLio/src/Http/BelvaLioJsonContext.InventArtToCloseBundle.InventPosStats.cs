/*
 * Supplies System.Text.Json metadata and direct writers for InventArtToCloseBundle, InventPosStats
 * and InventStats, plus a writer for InventArtLotStock, inside the BelvaLio serializer context.
 * For each model, a public type-info property caches what the context's options return. A Create_
 * method either takes the type info offered by the custom-converter helper or builds one from an
 * object description whose property list comes from a static PropInit method. The serialize
 * handlers write each object straight to a Utf8JsonWriter and pass nested values to the list and
 * colour handlers. The order of each PropInit array matches the order in which its handler writes
 * the members, and the JSON names come from the context's PropName_ members.
 */
#pragma warning disable 8600, 8601, 8602, 8603, 8604, 8605, 8606, 8625, 8765, 8766, 8767, 8768, 8769

namespace BelvaLio.Http
{
    using global::SOLRELIO.GalreVik.Mobile.Common.Dtos;
    using global::BelvaLio.Models;
    using global::Microsoft.Maui.Graphics;
    using global::System;
    using global::System.CodeDom.Compiler;
    using global::System.Collections.Generic;
    using global::System.Reflection;
    using global::System.Text.Encodings.Web;
    using global::System.Text.Json;
    using global::System.Text.Json.Nodes;
    using global::System.Text.Json.Serialization;
    using global::System.Text.Json.Serialization.Metadata;

    public partial class BelvaLioJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
        /// <summary>
        /// Writes one InventArtLotStock as a JSON object with sixteen members in a fixed order,
        /// starting with IsOnInv and ending with QuCas.
        /// </summary>
        private void InventArtLotStockSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BelvaLio.Models.InventArtLotStock value)
        {
            // A null model produces a single JSON null and returns before any object is opened, so
            // the writer's nesting stays balanced.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteBoolean(PropName_IsOnInv, value.IsOnInv);
            // The two nullable members go through the context's nullable DateTime and nullable
            // decimal type infos instead of a direct Write call, so a missing value comes out as
            // JSON null and a present one uses that converter's format.
            writer.WritePropertyName(PropName_DateInv);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.DateInv, NullableDateTime);
            writer.WritePropertyName(PropName_QuOnInv);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.QuOnInv, NullableDecimal);
            // WriteString given a null string writes JSON null for that member, so a text field
            // without a value still appears in the output as null rather than being left out.
            writer.WriteString(PropName_IdArticle, value.IdArticle);
            writer.WriteString(PropName_RefArticle, value.RefArticle);
            writer.WriteString(PropName_CodeVentil1, value.CodeVentil1);
            writer.WriteString(PropName_CodeVentil2, value.CodeVentil2);
            writer.WriteString(PropName_CodeVentil3, value.CodeVentil3);
            writer.WriteString(PropName_NumSerie, value.NumSerie);
            writer.WriteString(PropName_NumLot, value.NumLot);
            writer.WriteString(PropName_CodeStock, value.CodeStock);
            writer.WriteString(PropName_CodeCasier, value.CodeCasier);
            writer.WriteNumber(PropName_QuStock, value.QuStock);
            writer.WriteNumber(PropName_QuPrep, value.QuPrep);
            writer.WriteNumber(PropName_QuPret, value.QuPret);
            writer.WriteNumber(PropName_QuCas, value.QuCas);
            writer.WriteEndObject();
        }
        /// <summary>
        /// The first read stores the type info in the backing field through ??=, so later reads
        /// skip the lookup through Options.GetTypeInfo.
        /// </summary>
        public JsonTypeInfo<global::BelvaLio.Models.InventArtToCloseBundle> InventArtToCloseBundle
        {
            get => _InventArtToCloseBundle ??= (JsonTypeInfo<global::BelvaLio.Models.InventArtToCloseBundle>)Options.GetTypeInfo(typeof(global::BelvaLio.Models.InventArtToCloseBundle));
        }

        /// <summary>
        /// Builds the type info for InventArtToCloseBundle under the options it is given.
        /// </summary>
        private JsonTypeInfo<global::BelvaLio.Models.InventArtToCloseBundle> Create_InventArtToCloseBundle(JsonSerializerOptions options)
        {
            // When the helper returns true, its type info is used as it is: the object description
            // below is skipped and only the resolver link at the end is applied.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BelvaLio.Models.InventArtToCloseBundle>(options, out JsonTypeInfo<global::BelvaLio.Models.InventArtToCloseBundle> jsonTypeInfo))
            {
                // Describes a type made through its parameterless constructor. The creator calls
                // new, the property list is built on demand by the static PropInit with the
                // captured options, and the constructor is looked up by reflection only if its
                // attributes are requested.
                JsonObjectInfoValues<global::BelvaLio.Models.InventArtToCloseBundle> objectInfo = new()
                {
                    ObjectCreator = static () => new global::BelvaLio.Models.InventArtToCloseBundle(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => InventArtToCloseBundlePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventArtToCloseBundle).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Array.Empty<Type>(), modifiers: null),
                    SerializeHandler = InventArtToCloseBundleSerializeHandler
                };

                // The property initializer lambda ignores its own argument and uses the options
                // captured by this method, so the property infos match the options this type info
                // belongs to.
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
// Default here means no number-handling setting at type level, so the setting from the options
// applies.
jsonTypeInfo.NumberHandling = default;
            }

            // Set in both branches, so the type info always records this context as the resolver
            // that produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// Lists the two serializable members of InventArtToCloseBundle, in the same order the
        /// serialize handler writes them.
        /// </summary>
        private static JsonPropertyInfo[] InventArtToCloseBundlePropInit(JsonSerializerOptions options)
        {
// The length must equal the number of info blocks filled below; a larger size would leave a null
// slot in the returned array.
var properties = new JsonPropertyInfo[2];

            // ToCloseCount is a public int with both getter and setter, reached by casting the
            // object. Its attribute factory finds the property by name and type only when
            // attributes are asked for.
            var info0 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventArtToCloseBundle),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventArtToCloseBundle)obj).ToCloseCount,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventArtToCloseBundle)obj).ToCloseCount = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ToCloseCount",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventArtToCloseBundle).GetProperty("ToCloseCount", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null)
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            // ArtLotStocks is typed as the IList interface, so on reading, the library builds a
            // List for it and assigns that list through the setter.
            var info1 = new JsonPropertyInfoValues<global::System.Collections.Generic.IList<global::BelvaLio.Models.InventArtLotStock>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventArtToCloseBundle),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventArtToCloseBundle)obj).ArtLotStocks,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventArtToCloseBundle)obj).ArtLotStocks = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ArtLotStocks",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventArtToCloseBundle).GetProperty("ArtLotStocks", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(global::System.Collections.Generic.IList<global::BelvaLio.Models.InventArtLotStock>), Array.Empty<Type>(), modifiers: null)
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<global::System.Collections.Generic.IList<global::BelvaLio.Models.InventArtLotStock>>(options, info1);
// Both directions are marked non-nullable. When the options respect nullable annotations, a null
// list on writing or a JSON null on reading is rejected instead of being passed through.
properties[1].IsGetNullable = false;
properties[1].IsSetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes the count, then the list's property name, then hands the list to its handler, so
        /// that handler must produce exactly one JSON value to keep the object well-formed.
        /// </summary>
        private void InventArtToCloseBundleSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BelvaLio.Models.InventArtToCloseBundle value)
        {
            // Same null rule as the lot-stock writer: a JSON null and no object.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteNumber(PropName_ToCloseCount, value.ToCloseCount);
            writer.WritePropertyName(PropName_ArtLotStocks);
            IListInventArtLotStockSerializeHandler(writer, value.ArtLotStocks);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Cached in its backing field on first read, in the same way as the bundle's type info.
        /// </summary>
        public JsonTypeInfo<global::BelvaLio.Models.InventPosStats> InventPosStats
        {
            get => _InventPosStats ??= (JsonTypeInfo<global::BelvaLio.Models.InventPosStats>)Options.GetTypeInfo(typeof(global::BelvaLio.Models.InventPosStats));
        }

        /// <summary>
        /// Follows the same pattern as the bundle, here with InventPosStats' parameterless creator
        /// and its eight-member property list.
        /// </summary>
        private JsonTypeInfo<global::BelvaLio.Models.InventPosStats> Create_InventPosStats(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BelvaLio.Models.InventPosStats>(options, out JsonTypeInfo<global::BelvaLio.Models.InventPosStats> jsonTypeInfo))
            {
                JsonObjectInfoValues<global::BelvaLio.Models.InventPosStats> objectInfo = new()
                {
                    ObjectCreator = static () => new global::BelvaLio.Models.InventPosStats(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => InventPosStatsPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventPosStats).GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, Array.Empty<Type>(), modifiers: null),
                    SerializeHandler = InventPosStatsSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
        /// <summary>
        /// IdePos is declared on InventPosStats itself. The other seven members name InventStats as
        /// their declaring type and cast the object to InventStats, which works only because
        /// InventPosStats instances are InventStats.
        /// </summary>
        private static JsonPropertyInfo[] InventPosStatsPropInit(JsonSerializerOptions options)
        {
// The length eight matches the blocks info0 to info7 below.
var properties = new JsonPropertyInfo[8];

            var info0 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventPosStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventPosStats)obj).IdePos,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventPosStats)obj).IdePos = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "IdePos",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventPosStats).GetProperty("IdePos", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null)
            };

            properties[0] = JsonMetadataServices.CreatePropertyInfo<int>(options, info0);

            // ArtLotsDispo, ArtLotsOnInv and ArtLotsToCount have setters, so they are both written
            // out and assigned back when reading.
            var info1 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotsDispo,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventStats)obj).ArtLotsDispo = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ArtLotsDispo",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotsDispo", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null)
            };

            properties[1] = JsonMetadataServices.CreatePropertyInfo<int>(options, info1);

            var info2 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotsOnInv,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventStats)obj).ArtLotsOnInv = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ArtLotsOnInv",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotsOnInv", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null)
            };

            properties[2] = JsonMetadataServices.CreatePropertyInfo<int>(options, info2);

            var info3 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotsToCount,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InventStats)obj).ArtLotsToCount = value,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ArtLotsToCount",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotsToCount", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null)
            };

            properties[3] = JsonMetadataServices.CreatePropertyInfo<int>(options, info3);

            // ArtLotsTot has no setter, so it is written out, but a value for it in incoming JSON
            // is not assigned back.
            var info4 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotsTot,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ArtLotsTot",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotsTot", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(int), Array.Empty<Type>(), modifiers: null)
            };

            properties[4] = JsonMetadataServices.CreatePropertyInfo<int>(options, info4);

            // ArtLotRatioText is read-only as well, and its getter is marked non-nullable just
            // after it is created.
            var info5 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ArtLotRatioText,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ArtLotRatioText",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ArtLotRatioText", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(string), Array.Empty<Type>(), modifiers: null)
            };

            properties[5] = JsonMetadataServices.CreatePropertyInfo<string>(options, info5);
// When the options respect nullable annotations, a null ratio text makes serialization through
// this property metadata fail instead of writing JSON null.
properties[5].IsGetNullable = false;

            // ProgressPercent is a read-only double: it is written as a JSON number and not
            // assigned back when reading.
            var info6 = new JsonPropertyInfoValues<double>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ProgressPercent,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ProgressPercent",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ProgressPercent", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(double), Array.Empty<Type>(), modifiers: null)
            };

            properties[6] = JsonMetadataServices.CreatePropertyInfo<double>(options, info6);

            // ProgressColor has the MAUI graphics Color type and names no converter here, so its
            // conversion comes from what the options resolve for Color. Like the three members
            // before it, it is read-only.
            var info7 = new JsonPropertyInfoValues<global::Microsoft.Maui.Graphics.Color>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InventStats),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InventStats)obj).ProgressColor,
                Setter = null,
                IgnoreCondition = default,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = default,
                PropertyName = "ProgressColor",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InventStats).GetProperty("ProgressColor", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, binder: null, typeof(global::Microsoft.Maui.Graphics.Color), Array.Empty<Type>(), modifiers: null)
            };

            properties[7] = JsonMetadataServices.CreatePropertyInfo<global::Microsoft.Maui.Graphics.Color>(options, info7);
// Same non-nullable getter rule as the ratio text: under respected nullable annotations, a null
// colour fails.
properties[7].IsGetNullable = false;

            return properties;
        }

        /// <summary>
        /// Writes InventPosStats as one object: IdePos first, then the InventStats members, ending
        /// with the colour.
        /// </summary>
        private void InventPosStatsSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BelvaLio.Models.InventPosStats value)
        {
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();
            writer.WriteNumber(PropName_IdePos, value.IdePos);
            writer.WriteNumber(PropName_ArtLotsDispo, value.ArtLotsDispo);
            writer.WriteNumber(PropName_ArtLotsOnInv, value.ArtLotsOnInv);
            writer.WriteNumber(PropName_ArtLotsToCount, value.ArtLotsToCount);
            writer.WriteNumber(PropName_ArtLotsTot, value.ArtLotsTot);
            // A null ratio text is written as JSON null here, because this direct path does not
            // check nullability.
            writer.WriteString(PropName_ArtLotRatioText, value.ArtLotRatioText);
            // WriteNumber rejects NaN and infinities for a double, so a percent computed as such a
            // value throws at this step.
            writer.WriteNumber(PropName_ProgressPercent, value.ProgressPercent);
            // Only the name is written here; ColorSerializeHandler must write exactly one value
            // for it before the object is closed.
            writer.WritePropertyName(PropName_ProgressColor);
            ColorSerializeHandler(writer, value.ProgressColor);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Cached in its backing field on first read, like the two type-info properties above.
        /// </summary>
        public JsonTypeInfo<global::BelvaLio.Models.InventStats> InventStats
        {
            get => _InventStats ??= (JsonTypeInfo<global::BelvaLio.Models.InventStats>)Options.GetTypeInfo(typeof(global::BelvaLio.Models.InventStats));
        }

        /// <summary>
        /// Builds the type info for InventStats under the given options, using the same converter
        /// check and resolver link as the two methods above.
        /// </summary>
        private JsonTypeInfo<global::BelvaLio.Models.InventStats> Create_InventStats(JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BelvaLio.Models.InventStats>(options, out JsonTypeInfo<global::BelvaLio.Models.InventStats> jsonTypeInfo))
            {
                // Unlike the two descriptions above, this one gives no object creator or
                // constructor details, only the property initializer and the direct writer.
                JsonObjectInfoValues<global::BelvaLio.Models.InventStats> objectInfo = new()
                {
                    PropertyMetadataInitializer = _ => InventStatsPropInit(options),
                    SerializeHandler = InventStatsSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
jsonTypeInfo.NumberHandling = default;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore 8600, 8601, 8602, 8603, 8604, 8605, 8606, 8625, 8765, 8766, 8767, 8768, 8769
