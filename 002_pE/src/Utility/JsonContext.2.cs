namespace pE.Utility
{
    public partial class JsonContext : global::System.Text.Json.Serialization.JsonSerializerContext, global::System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver
    {
        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::pE.DbApp.Models.ChartHairstyleModel> Create_ChartHairstyleModel(global::System.Text.Json.JsonSerializerOptions options)
        {
            // A converter registered on the options at run time takes precedence over the metadata
            // built here. In that case the object info below is skipped and the converter-backed
            // type info is returned instead.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::pE.DbApp.Models.ChartHairstyleModel>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::pE.DbApp.Models.ChartHairstyleModel> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::pE.DbApp.Models.ChartHairstyleModel>
                {
                    // Deserialization always builds the model through its parameterless
                    // constructor and then assigns the properties one by one, so the model must
                    // keep a public or reachable parameterless constructor.
                    ObjectCreator = () => new global::pE.DbApp.Models.ChartHairstyleModel(){},
                    PropertyMetadataInitializer = _ => ChartHairstyleModelPropInit(options),
                    ConstructorAttributeProviderFactory = () => typeof(global::pE.DbApp.Models.ChartHairstyleModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                    SerializeHandler = ChartHairstyleModelSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::pE.DbApp.Models.ChartHairstyleModel>(options, objectInfo);
                // Null means no type-level number handling override, so the options' setting
                // applies.
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set on both paths, including the converter path, so that the type info is
            // always attributed to this context.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }

        static global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[] ChartHairstyleModelPropInit(global::System.Text.Json.JsonSerializerOptions options)
        {
            // The order of entries here sets member order on the metadata path. The serialize
            // handler writes the same five members in the same order, so output matches on either
            // path.
            var propInfo = new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfo[5];

            propInfo[0] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.ChartHairstyleModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).DisplayName,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).DisplayName = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "DisplayName",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.ChartHairstyleModel).GetProperty("DisplayName", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            });

            // DisplayName is marked as non-nullable for both reading and writing. When the options
            // enforce nullable annotations, a JSON null for this member is rejected.
            propInfo[0].IsGetNullable = false;
            propInfo[0].IsSetNullable = false;

            // Int__TotalHairstyle is a nullable double despite its name, so a missing count
            // round-trips as JSON null rather than zero.
            propInfo[1] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<double?>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<global::System.Nullable<double>>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.ChartHairstyleModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).Int__TotalHairstyle,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).Int__TotalHairstyle = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "Int__TotalHairstyle",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.ChartHairstyleModel).GetProperty("Int__TotalHairstyle", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(global::System.Nullable<global::System.Double>), global::System.Type.EmptyTypes, modifiers: null),
            });

            // ID is a plain int. An absent ID stays at the constructor's default, and a value
            // outside the int range fails to read.
            propInfo[2] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<int>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<int>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.ChartHairstyleModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).ID,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).ID = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "ID",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.ChartHairstyleModel).GetProperty("ID", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(int), global::System.Type.EmptyTypes, modifiers: null),
            });

            // LastUpdateUnixTS is a long, while UnixTS below is a string. The two are read and
            // written with different JSON token types.
            propInfo[3] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<long>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<long>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.ChartHairstyleModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).LastUpdateUnixTS,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).LastUpdateUnixTS = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "LastUpdateUnixTS",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.ChartHairstyleModel).GetProperty("LastUpdateUnixTS", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(long), global::System.Type.EmptyTypes, modifiers: null),
            });

            // UnixTS is read as a JSON string, so a numeric token in this position fails to
            // deserialize.
            propInfo[4] = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreatePropertyInfo<string>(options, new global::System.Text.Json.Serialization.Metadata.JsonPropertyInfoValues<string>
            {
                IsProperty = true,
                IsPublic = true,
                IsVirtual = false,
                DeclaringType = typeof(global::pE.DbApp.Models.ChartHairstyleModel),
                Converter = null,
                Getter = static obj => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).UnixTS,
                Setter = static (obj, value) => ((global::pE.DbApp.Models.ChartHairstyleModel)obj).UnixTS = value!,
                IgnoreCondition = null,
                HasJsonInclude = false,
                IsExtensionData = false,
                NumberHandling = null,
                PropertyName = "UnixTS",
                JsonPropertyName = null,
                AttributeProviderFactory = static () => typeof(global::pE.DbApp.Models.ChartHairstyleModel).GetProperty("UnixTS", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, typeof(string), global::System.Type.EmptyTypes, modifiers: null),
            });

            return propInfo;
        }

        private void ChartHairstyleModelSerializeHandler(global::System.Text.Json.Utf8JsonWriter writer, global::pE.DbApp.Models.ChartHairstyleModel? value)
        {
            // A null model is written as a JSON null literal instead of an empty object.
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }

            writer.WriteStartObject();

            // A null DisplayName is written as a JSON null even though the metadata above declares
            // it non-nullable.
            writer.WriteString(PropName_DisplayName, value.DisplayName);
            // The nullable double is passed to its own type info rather than written with
            // WriteNumber. That way a missing value becomes null and the options' number rules
            // apply to it.
            writer.WritePropertyName(PropName_Int__TotalHairstyle);
            global::System.Text.Json.JsonSerializer.Serialize(writer, value.Int__TotalHairstyle, this.NullableDouble);
            writer.WriteNumber(PropName_ID, value.ID);
            writer.WriteNumber(PropName_LastUpdateUnixTS, value.LastUpdateUnixTS);
            writer.WriteString(PropName_UnixTS, value.UnixTS);

            writer.WriteEndObject();
        }

        /// <summary>
        /// The resolved type info is cached in the backing field on first access. Later reads skip
        /// the lookup through Options.
        /// </summary>
        public global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<pE.DbApp.Models.GalleryModel> GalleryModel
        {
            // Options.GetTypeInfo resolves through this context, which ends up calling
            // Create_GalleryModel for this type.
            get => _GalleryModel ??= (global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<pE.DbApp.Models.GalleryModel>)Options.GetTypeInfo(typeof(pE.DbApp.Models.GalleryModel));
        }

        private global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::pE.DbApp.Models.GalleryModel> Create_GalleryModel(global::System.Text.Json.JsonSerializerOptions options)
        {
            // As with the chart model, a run-time converter for GalleryModel replaces the
            // generated metadata.
            if (!TryGetTypeInfoForRuntimeCustomConverter<global::pE.DbApp.Models.GalleryModel>(options, out global::System.Text.Json.Serialization.Metadata.JsonTypeInfo<global::pE.DbApp.Models.GalleryModel> jsonTypeInfo))
            {
                var objectInfo = new global::System.Text.Json.Serialization.Metadata.JsonObjectInfoValues<global::pE.DbApp.Models.GalleryModel>
                {
                    // GalleryModel likewise needs a parameterless constructor, since properties
                    // are assigned after construction.
                    ObjectCreator = () => new global::pE.DbApp.Models.GalleryModel(){},
                    PropertyMetadataInitializer = _ => GalleryModelPropInit(options),
                    ConstructorAttributeProviderFactory = () => typeof(global::pE.DbApp.Models.GalleryModel).GetConstructor(global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, binder: null, global::System.Type.EmptyTypes, modifiers: null),
                    SerializeHandler = GalleryModelSerializeHandler
                };

                jsonTypeInfo = global::System.Text.Json.Serialization.Metadata.JsonMetadataServices.CreateObjectInfo<global::pE.DbApp.Models.GalleryModel>(options, objectInfo);
                jsonTypeInfo.NumberHandling = null;
            }

            // This is set whether the info came from the generated metadata or from a run-time
            // converter.
            jsonTypeInfo.OriginatingResolver = this;
            return jsonTypeInfo;
        }
    }
}
