#pragma warning disable CS9113 // Parameter is unread.
#nullable disable annotations // Nullable annotations are overridden in Settings.StjCodeGenOptions

using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace pE.Utility
{
    public partial class JsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the metadata for the nine AbsenceCompanyModel properties. Each getter and setter
        /// is a static lambda that casts the object, so no reflection is used at runtime for
        /// property access; reflection is used only inside AttributeProviderFactory when attributes
        /// are asked for.
        /// </summary>
        private static JsonPropertyInfo[] AbsenceCompanyModelPropInit(JsonSerializerOptions options)
        {
            // The array size must equal the number of properties filled in below; adding or
            // removing a property on the model means changing this count, the indexes and the
            // serialize handler together.
            JsonPropertyInfo[] properties = new JsonPropertyInfo[9];

            var info0 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).ID,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).ID = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ID",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("ID", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), System.Array.Empty<Type>(), null)};
            // CreatePropertyInfo binds each entry to the passed options, so the result belongs to
            // that options instance and cannot be shared with another.
            properties[0] = JsonMetadataServices.CreatePropertyInfo(options, info0);

            var info1 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).UnixTS,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).UnixTS = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UnixTS",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("UnixTS", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null)};
            properties[1] = JsonMetadataServices.CreatePropertyInfo(options, info1);

            var info2 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).AuthUsersExtend_UnixTS,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).AuthUsersExtend_UnixTS = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AuthUsersExtend_UnixTS",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("AuthUsersExtend_UnixTS", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null)};
            properties[2] = JsonMetadataServices.CreatePropertyInfo(options, info2);

            var info3 = new JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).LastUpdateUnixTS,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).LastUpdateUnixTS = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LastUpdateUnixTS",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("LastUpdateUnixTS", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(long), System.Array.Empty<Type>(), null)};
            properties[3] = JsonMetadataServices.CreatePropertyInfo(options, info3);

            var info4 = new JsonPropertyInfoValues<global::System.DateTime>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).RecordDate,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).RecordDate = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "RecordDate",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("RecordDate", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(global::System.DateTime), System.Array.Empty<Type>(), null)};
            properties[4] = JsonMetadataServices.CreatePropertyInfo(options, info4);

            var info5 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).AbsenceStart,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).AbsenceStart = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AbsenceStart",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("AbsenceStart", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), System.Array.Empty<Type>(), null)};
            properties[5] = JsonMetadataServices.CreatePropertyInfo(options, info5);

            var info6 = new JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).AbsenceDuration,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).AbsenceDuration = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AbsenceDuration",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("AbsenceDuration", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(int), System.Array.Empty<Type>(), null)};
            properties[6] = JsonMetadataServices.CreatePropertyInfo(options, info6);

            // IsChecked is kept in the metadata so the property set stays complete, but with no
            // getter or setter and IgnoreCondition.Always it is never written or read; the
            // serialize handler below skips it for the same reason.
            var info7 = new JsonPropertyInfoValues<bool>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = null,
                Setter = null,
                IgnoreCondition = JsonIgnoreCondition.Always,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "IsChecked",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("IsChecked", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(bool), System.Array.Empty<Type>(), null)};
            properties[7] = JsonMetadataServices.CreatePropertyInfo(options, info7);

            var info8 = new JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.AbsenceCompanyModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).AbsenceReason_UnixTS,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.AbsenceCompanyModel)obj).AbsenceReason_UnixTS = value,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "AbsenceReason_UnixTS",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceCompanyModel).GetProperty("AbsenceReason_UnixTS", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, typeof(string), System.Array.Empty<Type>(), null)};
            properties[8] = JsonMetadataServices.CreatePropertyInfo(options, info8);
            // AbsenceReason_UnixTS is marked non-nullable in both directions, so a JSON null for
            // it is rejected on read and a null value is rejected on write, unlike the other
            // string properties which accept null.
            properties[8].IsGetNullable = false;
            properties[8].IsSetNullable = false;
            
            return properties;
        }

        /// <summary>
        /// These suppressions cover the reflection used in the attribute provider factories, which
        /// only runs when attribute data is requested.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("ReflectionAnalysis", "IL3050:RequiresDynamicCode", Justification = "Metadata initialization for reflection is only reachable from a code path that is annotated as requiring dynamic code.")]
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("TrimmingAnalysis", "IL2026:RequiresUnreferencedCode", Justification = "Any code that is reachable from 'JsonSerializerOptions.TypeInfoResolver' has its own annotations.")]
        private void AbsenceCompanyModelSerializeHandler(Utf8JsonWriter writer, global::pE.DbApp.Models.AbsenceCompanyModel value)
        {
            // A null model is written as a JSON null literal rather than an empty object, so
            // readers get null back instead of a default-filled instance.
            if (value is null)
            {
                writer.WriteNullValue();
                return;
            }

            // The write order here fixes the order of properties in the output JSON and follows
            // the order of the property metadata, leaving out IsChecked.
            writer.WriteStartObject();
            
            // The PropName_ fields hold the encoded property names shared with reading, so the
            // names written here match the PropertyName values set in the metadata above.
            writer.WriteNumber(PropName_ID, value.ID);

            writer.WriteString(PropName_UnixTS, value.UnixTS);

            writer.WriteString(PropName_AuthUsersExtend_UnixTS, value.AuthUsersExtend_UnixTS);

            // LastUpdateUnixTS is a long, so it is written as a JSON number and not quoted, unlike
            // UnixTS and the other timestamp keys, which are strings.
            writer.WriteNumber(PropName_LastUpdateUnixTS, value.LastUpdateUnixTS);

            // The DateTime is written as an ISO 8601 string, so RecordDate keeps its DateTimeKind
            // in the text and reads back through the same format.
            writer.WriteString(PropName_RecordDate, value.RecordDate);

            writer.WriteNumber(PropName_AbsenceStart, value.AbsenceStart);

            writer.WriteNumber(PropName_AbsenceDuration, value.AbsenceDuration);

            writer.WriteString(PropName_AbsenceReason_UnixTS, value.AbsenceReason_UnixTS);
            
            writer.WriteEndObject();
        }

        /// <summary>
        /// Created on first access and cached in the backing field; the ??= means a concurrent
        /// first access can build two instances, and the last one assigned is kept.
        /// </summary>
        public JsonTypeInfo<global::pE.DbApp.Models.AbsenceReasonModel> AbsenceReasonModel
        {
            get => _AbsenceReasonModel ??= (JsonTypeInfo<global::pE.DbApp.Models.AbsenceReasonModel>)Options.GetTypeInfo(typeof(global::pE.DbApp.Models.AbsenceReasonModel));
        }

        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("ReflectionAnalysis", "IL3050:RequiresDynamicCode", Justification = "Metadata initialization for reflection is only reachable from a code path that is annotated as requiring dynamic code.")]
        private JsonTypeInfo<global::pE.DbApp.Models.AbsenceReasonModel> Create_AbsenceReasonModel(JsonSerializerOptions options)
        {
            // A converter registered on the options at runtime wins over the generated metadata;
            // only when none is found is the object metadata built here.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::pE.DbApp.Models.AbsenceReasonModel>(options, out JsonTypeInfo<global::pE.DbApp.Models.AbsenceReasonModel> jsonTypeInfo))
            {
                var objectInfo = new JsonObjectInfoValues<global::pE.DbApp.Models.AbsenceReasonModel>
                {
                    // Deserialization needs the public parameterless constructor, since no
                    // parameterized creator or constructor parameter metadata is given.
                    ObjectCreator = static () => new global::pE.DbApp.Models.AbsenceReasonModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => AbsenceReasonModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.AbsenceReasonModel).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, binder: null, System.Array.Empty<Type>(), modifiers: null),
                    SerializeHandler = AbsenceReasonModelSerializeHandler
                };

                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo<global::pE.DbApp.Models.AbsenceReasonModel>(options, objectInfo);
                // NumberHandling is reset to default, so numbers are only read from and written as
                // JSON numbers, not quoted strings, unless the options say otherwise.
                jsonTypeInfo.NumberHandling = default;
            }

            // The resolver is recorded on the type info in both branches, including when a runtime
            // converter supplied it, so the options can tell which context produced it.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
#pragma warning restore CS9113 // Parameter is unread.
