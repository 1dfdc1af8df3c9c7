namespace BelvaLio.Http
{
    using System;
    using System.Buffers;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.Text.Json.Serialization.Converters;
    using System.Text.Json.Serialization.Metadata;
    using static System.Text.Json.JsonSerializer;
    
    public partial class BelvaLioJsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InvGroup> Create_InvGroup(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BelvaLio.Models.InvGroup>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InvGroup> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BelvaLio.Models.InvGroup> objectInfo = new()
                {
                    ObjectCreator = static () => new global::BelvaLio.Models.InvGroup(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => InvGroupPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::BelvaLio.Models.InvGroup).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = InvGroupSerializeHandler
                };
    
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
    
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] InvGroupPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];
    
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InvGroup),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InvGroup)obj).Id,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InvGroup)obj).Id = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Id",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InvGroup).GetProperty("Id", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(int), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InvGroup),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InvGroup)obj).StartDate,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InvGroup)obj).StartDate = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StartDate",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InvGroup).GetProperty("StartDate", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.DateTime), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InvGroup),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InvGroup)obj).EndDate,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InvGroup)obj).EndDate = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "EndDate",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InvGroup).GetProperty("EndDate", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::System.DateTime), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InvGroup),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InvGroup)obj).IsNew,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InvGroup)obj).IsNew = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsNew",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InvGroup).GetProperty("IsNew", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
            var info4 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BelvaLio.Models.InvGroupStatus>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.InvGroup),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.InvGroup)obj).Status,
                Setter = static (obj, value) => ((global::BelvaLio.Models.InvGroup)obj).Status = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Status",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.InvGroup).GetProperty("Status", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::BelvaLio.Models.InvGroupStatus), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info4);
    
            return properties;
        }

        private void InvGroupSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BelvaLio.Models.InvGroup? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
    
            writer.WriteStartObject();
    
            writer.WriteNumber(PropName_Id, value.Id);
            writer.WriteString(PropName_StartDate, value.StartDate);
            writer.WriteString(PropName_EndDate, value.EndDate);
            writer.WriteBoolean(PropName_IsNew, value.IsNew);
            writer.WritePropertyName(PropName_Status);
            JsonSerializer.Serialize(writer, value.Status, InvGroupStatus);
    
            writer.WriteEndObject();
        }

    
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InvGroupStatus> InvGroupStatus
        {
            get => _InvGroupStatus ?? (_InvGroupStatus = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InvGroupStatus>)Options.GetTypeInfo(typeof(global::BelvaLio.Models.InvGroupStatus)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InvGroupStatus> Create_InvGroupStatus(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BelvaLio.Models.InvGroupStatus>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.InvGroupStatus> jsonTypeInfo))
            {
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateValueInfo<global::BelvaLio.Models.InvGroupStatus>(options, global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.GetEnumConverter<global::BelvaLio.Models.InvGroupStatus>(options));
            }
    
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    
        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.LocalStore> LocalStore
        {
            get => _LocalStore ?? (_LocalStore = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.LocalStore>)Options.GetTypeInfo(typeof(global::BelvaLio.Models.LocalStore)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.LocalStore> Create_LocalStore(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::BelvaLio.Models.LocalStore>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::BelvaLio.Models.LocalStore> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::BelvaLio.Models.LocalStore> objectInfo = new()
                {
                    ObjectCreator = static () => new global::BelvaLio.Models.LocalStore(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => LocalStorePropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::BelvaLio.Models.LocalStore).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = LocalStoreSerializeHandler
                };
    
                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }
    
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    
        private static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] LocalStorePropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            var properties = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[4];
    
            var info0 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BelvaLio.Models.InvGroup>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.LocalStore),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.LocalStore)obj).InvGroup,
                Setter = static (obj, value) => ((global::BelvaLio.Models.LocalStore)obj).InvGroup = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "InvGroup",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.LocalStore).GetProperty("InvGroup", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::BelvaLio.Models.InvGroup), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info0);
            properties[0].IsGetNullable = false;
            properties[0].IsSetNullable = false;
            var info1 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::BelvaLio.Models.InventStockCasierStats>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.LocalStore),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.LocalStore)obj).StockCasier,
                Setter = static (obj, value) => ((global::BelvaLio.Models.LocalStore)obj).StockCasier = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "StockCasier",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.LocalStore).GetProperty("StockCasier", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(global::BelvaLio.Models.InventStockCasierStats), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info1);
            properties[1].IsGetNullable = false;
            properties[1].IsSetNullable = false;
            var info2 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.LocalStore),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.LocalStore)obj).IsClosing,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsClosing",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.LocalStore).GetProperty("IsClosing", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info2);
            var info3 = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::BelvaLio.Models.LocalStore),
                Converter = null,
                Getter = static obj => ((global::BelvaLio.Models.LocalStore)obj).IsClosingOrClosed,
                Setter = null,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsClosingOrClosed",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::BelvaLio.Models.LocalStore).GetProperty("IsClosingOrClosed", global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, typeof(bool), global::System.Array.Empty<global::System.Type>(), modifiers: null)
            };
            properties[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo(options, info3);
    
            return properties;
        }

        private void LocalStoreSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::BelvaLio.Models.LocalStore? value)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
    
            writer.WriteStartObject();
    
            writer.WritePropertyName(PropName_InvGroup);
            InvGroupSerializeHandler(writer, value.InvGroup);
            writer.WritePropertyName(PropName_StockCasier);
            InventStockCasierStatsSerializeHandler(writer, value.StockCasier);
            writer.WriteBoolean(PropName_IsClosing, value.IsClosing);
            writer.WriteBoolean(PropName_IsClosingOrClosed, value.IsClosingOrClosed);
    
            writer.WriteEndObject();
        }

        /// <summary>
        /// Defines the source generated JSON serialization contract metadata for a given type.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.Maui.Graphics.Color> Color
        {
            get => _Color ?? (_Color = (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.Maui.Graphics.Color>)Options.GetTypeInfo(typeof(global::Microsoft.Maui.Graphics.Color)));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.Maui.Graphics.Color> Create_Color(global::System.Text.Json.JsonSerializerOptions options)
        {
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::Microsoft.Maui.Graphics.Color>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::Microsoft.Maui.Graphics.Color> jsonTypeInfo))
            {
                global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::Microsoft.Maui.Graphics.Color> objectInfo = new()
                {
                    ObjectCreator = static () => new global::Microsoft.Maui.Graphics.Color(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => ColorPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = () => typeof(global::Microsoft.Maui.Graphics.Color).GetConstructor(global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance, binder: null, global::System.Array.Empty<global::System.Type>(), modifiers: null),
                    SerializeHandler = ColorSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
