#pragma warning disable CS8618, IDE0300
namespace pE.Utility;

using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using p11.UI.Models;
using pE.DbApp.Models;
using pE.Models;
using pE.Services.Apis;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.SqlClient;

public partial class JsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    /// <summary>
    /// Metadata for type <see cref="pE.Models.SharingInfoJsonModel" />.
    /// </summary>
    public JsonTypeInfo<pE.Models.SharingInfoJsonModel> SharingInfoJsonModel
    {
        // The type info is built once and then cached in the field. The lookup goes through the
        // options, so a runtime converter still gets a say.
        get => _SharingInfoJsonModel ??= (JsonTypeInfo<pE.Models.SharingInfoJsonModel>)Options.GetTypeInfo(typeof(pE.Models.SharingInfoJsonModel));
    }

    private JsonTypeInfo<pE.Models.SharingInfoJsonModel> Create_SharingInfoJsonModel(JsonSerializerOptions options)
    {
        // If the options carry a converter for this type added at runtime, that converter is used
        // and the generated metadata below is skipped.
        if (!TryGetTypeInfoForRuntimeCustomConverter<pE.Models.SharingInfoJsonModel>(options, out JsonTypeInfo<pE.Models.SharingInfoJsonModel> jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<pE.Models.SharingInfoJsonModel>
            {
                ObjectCreator = static () => new pE.Models.SharingInfoJsonModel(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => SharingInfoJsonModelPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(pE.Models.SharingInfoJsonModel).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, Type.EmptyTypes, null),
                SerializeHandler = SharingInfoJsonModelSerializeHandler
            };

            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<pE.Models.SharingInfoJsonModel>(options, objectInfo);
            // Null means no per-type override, so the number handling set on the options applies.
            jsonTypeInfo.NumberHandling = null;
            
        }
        // This is set on both paths, so even a converter-backed type info reports this context as
        // its source.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
        
    }
    private static JsonPropertyInfo[] SharingInfoJsonModelPropInit(JsonSerializerOptions options)
    {
        // The array size must equal the number of properties filled below. The slot order is the
        // order in which the metadata lists the members.
        var properties = new JsonPropertyInfo[5];
        
        var info0 = new JsonPropertyInfoValues<System.String>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(pE.Models.SharingInfoJsonModel),
            Converter = null,
            Getter = static obj => ((pE.Models.SharingInfoJsonModel)obj).IsChecked,
            Setter = static (obj, value) => ((pE.Models.SharingInfoJsonModel)obj).IsChecked = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "IsChecked",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(pE.Models.SharingInfoJsonModel).GetProperty("IsChecked", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.String), Type.EmptyTypes, null),
        };
        properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);
        // Every property here is marked non-nullable. With RespectNullableAnnotations enabled, a
        // null string in any of them raises an error instead of being written or read.
        properties[0].IsGetNullable = false;
        properties[0].IsSetNullable = false;
        
        var info1 = new JsonPropertyInfoValues<System.String>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(pE.Models.SharingInfoJsonModel),
            Converter = null,
            Getter = static obj => ((pE.Models.SharingInfoJsonModel)obj).AuthUsers_UnixTS,
            Setter = static (obj, value) => ((pE.Models.SharingInfoJsonModel)obj).AuthUsers_UnixTS = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "AuthUsers_UnixTS",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(pE.Models.SharingInfoJsonModel).GetProperty("AuthUsers_UnixTS", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.String), Type.EmptyTypes, null),
        };
        properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);
        properties[1].IsGetNullable = false;
        properties[1].IsSetNullable = false;
        
        var info2 = new JsonPropertyInfoValues<System.String>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(pE.Models.SharingInfoJsonModel),
            Converter = null,
            Getter = static obj => ((pE.Models.SharingInfoJsonModel)obj).AuthUsers_ShareFrom_UnixTS,
            Setter = static (obj, value) => ((pE.Models.SharingInfoJsonModel)obj).AuthUsers_ShareFrom_UnixTS = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "AuthUsers_ShareFrom_UnixTS",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(pE.Models.SharingInfoJsonModel).GetProperty("AuthUsers_ShareFrom_UnixTS", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.String), Type.EmptyTypes, null),
        };
        properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);
        properties[2].IsGetNullable = false;
        properties[2].IsSetNullable = false;
        
        var info3 = new JsonPropertyInfoValues<System.String>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(pE.Models.SharingInfoJsonModel),
            Converter = null,
            Getter = static obj => ((pE.Models.SharingInfoJsonModel)obj).UnixTS,
            Setter = static (obj, value) => ((pE.Models.SharingInfoJsonModel)obj).UnixTS = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "UnixTS",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(pE.Models.SharingInfoJsonModel).GetProperty("UnixTS", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.String), Type.EmptyTypes, null),
        };
        properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);
        properties[3].IsGetNullable = false;
        properties[3].IsSetNullable = false;
        
        var info4 = new JsonPropertyInfoValues<System.String>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(pE.Models.SharingInfoJsonModel),
            Converter = null,
            Getter = static obj => ((pE.Models.SharingInfoJsonModel)obj).DisplayName,
            Setter = static (obj, value) => ((pE.Models.SharingInfoJsonModel)obj).DisplayName = value,
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "DisplayName",
            JsonPropertyName = null,
            AttributeProviderFactory = static () => typeof(pE.Models.SharingInfoJsonModel).GetProperty("DisplayName", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(System.String), Type.EmptyTypes, null),
        };
        properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);
        properties[4].IsGetNullable = false;
        properties[4].IsSetNullable = false;
        
        return properties;
    }

    /// <summary>
    /// This is the fast writer. It writes the properties in this fixed order and skips the property
    /// metadata, so renaming, adding or removing a member means changing this method too. A null
    /// model is written as a JSON null instead of an object.
    /// </summary>
    private void AuthUsersModelSerializeHandler(Utf8JsonWriter writer, pE.Models.AuthUsersModel value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        writer.WriteNumber(PropName_ID, value.ID);
        // UnixTS is written as a JSON string. LastUpdateUnixTS below is written as a number.
        // Clients must read the two differently.
        writer.WriteString(PropName_UnixTS, value.UnixTS);
        // The stored hashes are written as they are, so every payload built from this type
        // contains them.
        writer.WriteString(PropName_EmailHash, value.EmailHash);
        writer.WriteString(PropName_PasswordHash, value.PasswordHash);
        writer.WriteBoolean(PropName_active, value.active);
        writer.WriteBoolean(PropName_TermsAccepted, value.TermsAccepted);
        writer.WriteString(PropName_IdP, value.IdP);
        writer.WriteString(PropName_IdPClientIdent, value.IdPClientIdent);
        writer.WriteString(PropName_IdPToken, value.IdPToken);
        writer.WriteString(PropName_UserRole, value.UserRole);
        writer.WriteNumber(PropName_LastUpdateUnixTS, value.LastUpdateUnixTS);
        writer.WriteNumber(PropName_FailedLoginAttempts, value.FailedLoginAttempts);
        writer.WritePropertyName(PropName_LastLogin);
        // LastLogin is written through the serializer with its nullable DateTimeOffset type info.
        // A missing value therefore comes out as null, not as a default date.
        JsonSerializer.Serialize(writer, value.LastLogin, NullableDateTimeOffset);
        // The otp bytes are written as one Base64 string, for example three bytes become four
        // characters.
        writer.WriteBase64String(PropName_otp, value.otp);
        // The Int__ flags are written like any other field, so they travel in every payload.
        writer.WriteBoolean(PropName_Int__activateTask, value.Int__activateTask);
        writer.WriteBoolean(PropName_Int__MigrationToMSSQL, value.Int__MigrationToMSSQL);
        writer.WriteBoolean(PropName_Int__MigrationToSqLite, value.Int__MigrationToSqLite);
        writer.WriteNumber(PropName_sorter, value.sorter);
        writer.WriteEndObject();
    }


    /// <summary>
    /// This is the fast writer for SharingInfoJsonModel. It must list the same five properties that
    /// SharingInfoJsonModelPropInit declares, in matching order, so both paths produce the same
    /// JSON.
    /// </summary>
    private void SharingInfoJsonModelSerializeHandler(Utf8JsonWriter writer, pE.Models.SharingInfoJsonModel value)
    {
        if (value is null)
        {
            writer.WriteNullValue();
            return;
        }

        writer.WriteStartObject();
        // IsChecked is a string on this model, so it is written as a quoted value, not as a JSON
        // boolean.
        writer.WriteString(PropName_IsChecked, value.IsChecked);
        // Both timestamp fields are strings here, unlike the numeric timestamps on AuthUsersModel.
        writer.WriteString(PropName_AuthUsers_UnixTS, value.AuthUsers_UnixTS);
        writer.WriteString(PropName_AuthUsers_ShareFrom_UnixTS, value.AuthUsers_ShareFrom_UnixTS);
        writer.WriteString(PropName_UnixTS, value.UnixTS);
        writer.WriteString(PropName_DisplayName, value.DisplayName);
        writer.WriteEndObject();
    }


    /// <summary>
    /// Metadata for type <see cref="pE.Models.SharingInfoModel" />.
    /// </summary>
    public JsonTypeInfo<pE.Models.SharingInfoModel> SharingInfoModel
    {
        // The type info is built lazily and cached, the same way as SharingInfoJsonModel above.
        get => _SharingInfoModel ??= (JsonTypeInfo<pE.Models.SharingInfoModel>)Options.GetTypeInfo(typeof(pE.Models.SharingInfoModel));
    }

    private JsonTypeInfo<pE.Models.SharingInfoModel> Create_SharingInfoModel(JsonSerializerOptions options)
    {
        // A converter registered at runtime wins here as well, and then the generated metadata is
        // not used.
        if (!TryGetTypeInfoForRuntimeCustomConverter<pE.Models.SharingInfoModel>(options, out JsonTypeInfo<pE.Models.SharingInfoModel> jsonTypeInfo))
        {
            var objectInfo = new JsonObjectInfoValues<pE.Models.SharingInfoModel>
            {
                ObjectCreator = static () => new pE.Models.SharingInfoModel(),
                ObjectWithParameterizedConstructorCreator = null,
                PropertyMetadataInitializer = _ => SharingInfoModelPropInit(options),
                ConstructorParameterMetadataInitializer = null,
                ConstructorAttributeProviderFactory = static () => typeof(pE.Models.SharingInfoModel).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, Type.EmptyTypes, null),
                SerializeHandler = SharingInfoModelSerializeHandler
            };

            // The object is created through the parameterless constructor. Properties are filled
            // by SharingInfoModelPropInit after construction.
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<pE.Models.SharingInfoModel>(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
            
        }
        // The resolver is set regardless of which branch produced the type info.
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
        
    }
}

#pragma warning restore CS8618, IDE0300
