using pE.DbApp.Models;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace pE.Utility
{
    public partial class JsonContext : JsonSerializerContext
    {
        /// <summary>
        /// Builds the metadata for the nine UserHairstyleModel members that System.Text.Json uses
        /// to read and write the type without reflecting over it at runtime. The array length must
        /// equal the number of blocks below; an index past 8 throws, and a slot left unfilled stays
        /// null.
        /// </summary>
        private static JsonPropertyInfo[] UserHairstyleModelPropInit(JsonSerializerOptions options)
        {
            JsonPropertyInfo[] result = new JsonPropertyInfo[9];
            {
                JsonPropertyInfoValues<int> values = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).ID,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).ID = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "ID",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("ID", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[0] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            {
                // UnixTS is a string, not a number. JSON that carries it as a bare number will not
                // bind to it on read.
                JsonPropertyInfoValues<string> values = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).UnixTS,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).UnixTS = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "UnixTS",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("UnixTS", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[1] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            {
                // A string member; with Converter set to null the default string handling applies.
                JsonPropertyInfoValues<string> values = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).AuthUsersExtend_UnixTS,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).AuthUsersExtend_UnixTS = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "AuthUsersExtend_UnixTS",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("AuthUsersExtend_UnixTS", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[2] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            {
                JsonPropertyInfoValues<string> values = new JsonPropertyInfoValues<string>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).Hairstyle_UnixTS,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).Hairstyle_UnixTS = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Hairstyle_UnixTS",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("Hairstyle_UnixTS", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(string), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[3] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            {
                // Converter and NumberHandling are both null, so Price is read and written as a
                // plain JSON number and a quoted price is rejected on read under default options.
                JsonPropertyInfoValues<int> values = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).Price,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).Price = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "Price",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("Price", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[4] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            {
                JsonPropertyInfoValues<int> values = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).HairstyleDuration,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).HairstyleDuration = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "HairstyleDuration",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("HairstyleDuration", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[5] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            {
                // PassiveStart and PassiveDuration keep the same int and null-handling setup as
                // HairstyleDuration.
                JsonPropertyInfoValues<int> values = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).PassiveStart,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).PassiveStart = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PassiveStart",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("PassiveStart", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[6] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            {
                JsonPropertyInfoValues<int> values = new JsonPropertyInfoValues<int>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).PassiveDuration,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).PassiveDuration = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "PassiveDuration",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("PassiveDuration", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(int), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[7] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            {
                // LastUpdateUnixTS is the only long member. Values beyond the int range stay exact
                // here, so changing its type to int would break reading large timestamps.
                JsonPropertyInfoValues<long> values = new JsonPropertyInfoValues<long>
                {
                    IsProperty = true,
                    IsPublic = true,
                    IsVirtual = false,
                    DeclaringType = typeof(UserHairstyleModel),
                    Converter = null,
                    Getter = static obj => ((UserHairstyleModel)obj).LastUpdateUnixTS,
                    Setter = static (obj, value) => ((UserHairstyleModel)obj).LastUpdateUnixTS = value,
                    IgnoreCondition = null,
                    HasJsonInclude = false,
                    IsExtensionData = false,
                    NumberHandling = null,
                    PropertyName = "LastUpdateUnixTS",
                    JsonPropertyName = null,
                    AttributeProviderFactory = static () => typeof(UserHairstyleModel).GetProperty("LastUpdateUnixTS", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, typeof(long), global::System.Array.Empty<global::System.Type>(), null),
                };
                result[8] = JsonMetadataServices.CreatePropertyInfo(options, values);
            }
            // Each slot's position matches the order in which the serialize handler writes the
            // members.
            return result;
        }
        /// <summary>
        /// Fast-path writer used instead of the per-property metadata when the options allow it. It
        /// writes the nine members in the same order and under the same names as
        /// UserHairstyleModelPropInit, so a member added, renamed or reordered there must be
        /// changed here too, or the two paths produce different JSON.
        /// </summary>
        private void UserHairstyleModelSerializeHandler(Utf8JsonWriter writer, UserHairstyleModel? value)
        {
            // A null model becomes a JSON null rather than an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                // Return here so no object wrapper is written after the null token.
                return;
            }
            // Each member is written unconditionally, so a null string is written as a JSON null
            // rather than omitted.
            writer.WriteStartObject();
            // ID, Price, the durations and PassiveStart are int and LastUpdateUnixTS is long; all
            // are written as JSON numbers, never quoted.
            writer.WriteNumber(PropName_ID, value.ID);
            // The three timestamp members here are strings, unlike LastUpdateUnixTS, so they go
            // out as quoted JSON strings.
            writer.WriteString(PropName_UnixTS, value.UnixTS);
            writer.WriteString(PropName_AuthUsersExtend_UnixTS, value.AuthUsersExtend_UnixTS);
            writer.WriteString(PropName_Hairstyle_UnixTS, value.Hairstyle_UnixTS);
            writer.WriteNumber(PropName_Price, value.Price);
            writer.WriteNumber(PropName_HairstyleDuration, value.HairstyleDuration);
            writer.WriteNumber(PropName_PassiveStart, value.PassiveStart);
            writer.WriteNumber(PropName_PassiveDuration, value.PassiveDuration);
            writer.WriteNumber(PropName_LastUpdateUnixTS, value.LastUpdateUnixTS);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Lazily fetched from Options and cached in the backing field. The first access resolves
        /// the metadata through the options, and later reads return the cached instance.
        /// </summary>
        public JsonTypeInfo<WorktimeCompanyModel> WorktimeCompanyModel
        {
            get => _WorktimeCompanyModel ??= (JsonTypeInfo<WorktimeCompanyModel>)Options.GetTypeInfo(typeof(WorktimeCompanyModel));
        }

        private JsonTypeInfo<WorktimeCompanyModel> Create_WorktimeCompanyModel(JsonSerializerOptions options)
        {
            // A custom converter registered on the options at runtime takes precedence; only when
            // none is found is object metadata built here from the creator, property initializer
            // and serialize handler below.
            if (!TryGetTypeInfoForRuntimeCustomConverter<WorktimeCompanyModel>(options, out JsonTypeInfo<WorktimeCompanyModel> jsonTypeInfo))
            {
                JsonObjectInfoValues<WorktimeCompanyModel> objectInfo = new JsonObjectInfoValues<WorktimeCompanyModel>
                {
                    ObjectCreator = static () => new WorktimeCompanyModel(),
                    ObjectWithParameterizedConstructorCreator = null,
                    PropertyMetadataInitializer = _ => WorktimeCompanyModelPropInit(options),
                    ConstructorParameterMetadataInitializer = null,
                    ConstructorAttributeProviderFactory = static () => typeof(WorktimeCompanyModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, global::System.Array.Empty<global::System.Type>(), null),
                    SerializeHandler = WorktimeCompanyModelSerializeHandler
                };
                jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
                // Object-level number handling is reset to the default, so numbers in this type
                // are neither read from nor written as strings unless the options say otherwise.
                jsonTypeInfo.NumberHandling = default;
            }

            // Marks this context as the source of the metadata, whether it was built here or came
            // from a runtime converter.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
