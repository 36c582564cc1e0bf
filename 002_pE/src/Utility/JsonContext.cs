/*
 * Declares a System.Text.Json source-generated serializer context, so the generator emits
 * compile-time serialization metadata for every type named in the JsonSerializable attributes,
 * covering the app's models, their List forms and plain string-keyed dictionaries. All of those
 * types share the one set of options on the attribute below. Callers pass the generated type info,
 * such as JsonContext.Default plus a property for the type, to JsonSerializer instead of relying
 * on reflection. A type or List form that is not listed here has no generated metadata in this
 * context, so any new model must be added before it is serialized through it.
 */
#pragma warning disable CS1591 

namespace pE.Utility
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text.Json;
    using global::System.Text.Json.Serialization;
    using JsonSourceGenerationOptionsAttribute = global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute;
    using JsonSerializableAttribute = global::System.Text.Json.Serialization.JsonSerializableAttribute;

    // General defaults would match property names case-sensitively, so PropertyNameCaseInsensitive
    // reopens that, letting "userid" bind to UserId on read. The Unspecified naming policy writes
    // C# property names exactly as declared. With UseStringEnumConverter false, enums are written
    // and read as integers. AllowReadingFromString lets a quoted "42" be read into a number field,
    // while output stays unquoted. The listed converters are built for every type in this context
    // and take precedence over the built-in converters for whichever types they handle.
    [JsonSourceGenerationOptions(JsonSerializerDefaults.General,
        PropertyNamingPolicy = JsonKnownNamingPolicy.Unspecified,
        UseStringEnumConverter = false,
		PropertyNameCaseInsensitive = true,
		NumberHandling = JsonNumberHandling.AllowReadingFromString,
		Converters = new Type[] {
			typeof(SqliteBoolConverter),
			typeof(TolerantInt32Converter),
			typeof(TolerantNullableInt32Converter),
			typeof(TolerantInt64Converter),
			typeof(TolerantNullableInt64Converter),
			typeof(SqliteDateTimeOffsetConverter)
		})]
	[JsonSerializable(typeof(Services.GlobalState.ConnectionStringParametersModel))]
	[JsonSerializable(typeof(Services.SqlClient.ConnectionStringModel))]
	[JsonSerializable(typeof(Models.AppParameterModel))]
	[JsonSerializable(typeof(List<Models.AppParameterModel>))]
	[JsonSerializable(typeof(Models.SharingInfoModel))]
	[JsonSerializable(typeof(List<Models.SharingInfoModel>))]
	[JsonSerializable(typeof(Models.SharingInfoJsonModel))]
	[JsonSerializable(typeof(List<Models.SharingInfoJsonModel>))]

	[JsonSerializable(typeof(p11.UI.Models.FontSizeModel))]
	[JsonSerializable(typeof(p11.UI.Models.FontWeightModel))]

	[JsonSerializable(typeof(Services.Apis.UserWebApi))]
	[JsonSerializable(typeof(Services.Dam.ClientStorageModel))]
	[JsonSerializable(typeof(Services.SqlClient.ScalarModel))]
	[JsonSerializable(typeof(Services.SqlClient.ReaderDynamicModel))]
	[JsonSerializable(typeof(Dictionary<string, object>))]
	[JsonSerializable(typeof(Dictionary<string, string>))]
	[JsonSerializable(typeof(List<Dictionary<string, string>>))]
	[JsonSerializable(typeof(Models.SharingUsersModel))]
	[JsonSerializable(typeof(List<Models.SharingUsersModel>))]
	[JsonSerializable(typeof(DbApp.Models.AuthUsersExtendModel))]
	[JsonSerializable(typeof(List<DbApp.Models.AuthUsersExtendModel>))]
	[JsonSerializable(typeof(DbApp.Models.AuthUsersAuthUsersExtendModel))]
	[JsonSerializable(typeof(List<DbApp.Models.AuthUsersAuthUsersExtendModel>))]

	[JsonSerializable(typeof(Models.AuthUsersModel))]
	[JsonSerializable(typeof(List<Models.AuthUsersModel>))]
	[JsonSerializable(typeof(Models.AppParameterModel))]
	[JsonSerializable(typeof(List<Models.AppParameterModel>))]
	[JsonSerializable(typeof(Services.GlobalState.TranslationEntryModel))]
	[JsonSerializable(typeof(List<Services.GlobalState.TranslationEntryModel>))]
	[JsonSerializable(typeof(Services.AppState.PinsModel))]
	[JsonSerializable(typeof(List<Services.AppState.PinsModel>))]
	[JsonSerializable(typeof(Services.GlobalState.DownloadAppModel))]
	[JsonSerializable(typeof(List<Services.GlobalState.DownloadAppModel>))]
	[JsonSerializable(typeof(DbApp.Models.HairstyleModel))]
	[JsonSerializable(typeof(List<DbApp.Models.HairstyleModel>))]
	[JsonSerializable(typeof(DbApp.Models.AbsenceCompanyModel))]
	[JsonSerializable(typeof(List<DbApp.Models.AbsenceCompanyModel>))]
	[JsonSerializable(typeof(DbApp.Models.AbsenceReasonModel))]
	[JsonSerializable(typeof(List<DbApp.Models.AbsenceReasonModel>))]
	[JsonSerializable(typeof(DbApp.Models.AppointmentModel))]
	[JsonSerializable(typeof(List<DbApp.Models.AppointmentModel>))]
	[JsonSerializable(typeof(DbApp.Models.GalleryModel))]
	[JsonSerializable(typeof(List<DbApp.Models.GalleryModel>))]
	[JsonSerializable(typeof(DbApp.Models.NewsModel))]
	[JsonSerializable(typeof(List<DbApp.Models.NewsModel>))]
	[JsonSerializable(typeof(DbApp.Models.UserHairstyleModel))]
	[JsonSerializable(typeof(List<DbApp.Models.UserHairstyleModel>))]
	[JsonSerializable(typeof(DbApp.Models.WorktimeCompanyModel))]
	[JsonSerializable(typeof(List<DbApp.Models.WorktimeCompanyModel>))]
	[JsonSerializable(typeof(DbApp.Models.ChartHairstyleModel))]
	[JsonSerializable(typeof(List<DbApp.Models.ChartHairstyleModel>))]
	[JsonSerializable(typeof(DbApp.Models.BarberModel))]
	[JsonSerializable(typeof(List<DbApp.Models.BarberModel>))]
	public partial class JsonContext : JsonSerializerContext;
}
