using Microsoft.AspNetCore.Components.Authorization;
using System.Text.Json.Serialization;

namespace pE.Utility;
// Source-generated serializer context: every type serialized or deserialized through this context
// must be listed with JsonSerializable here, and a model is not covered by its List<> entry alone,
// which is why each type is registered both bare and as a List. These options apply to every
// listed type. The converters let loosely typed database values bind where a strict reader would
// throw, such as booleans and dates held in SQLite form and integers arriving in forms a plain
// Int32 or Int64 read would reject. AllowReadingFromString accepts quoted numbers such as "42" for
// numeric properties, and PropertyNameCaseInsensitive binds "UserId" and "userid" to the same
// property, so two JSON names differing only by case target one member. The Dictionary<string,
// object> entry receives values as JsonElement rather than CLR primitives.
[JsonSourceGenerationOptions(
    Converters = [
        typeof(SqliteBoolConverter),
        typeof(TolerantInt32Converter),
        typeof(TolerantNullableInt32Converter),
        typeof(TolerantInt64Converter),
        typeof(TolerantNullableInt64Converter),
        typeof(SqliteDateTimeOffsetConverter)],

    PropertyNameCaseInsensitive = true,
    NumberHandling = JsonNumberHandling.AllowReadingFromString
    
)]
[JsonSerializable(typeof(pE.Services.GlobalState.ConnectionStringParametersModel))]
[JsonSerializable(typeof(pE.Services.SqlClient.ConnectionStringModel))]

[JsonSerializable(typeof(pE.Models.AppParameterModel))]
[JsonSerializable(typeof(List<pE.Models.AppParameterModel>))]

[JsonSerializable(typeof(pE.Models.SharingInfoModel))]
[JsonSerializable(typeof(List<pE.Models.SharingInfoModel>))]
[JsonSerializable(typeof(pE.Models.SharingInfoJsonModel))]
[JsonSerializable(typeof(List<pE.Models.SharingInfoJsonModel>))]


[JsonSerializable(typeof(p11.UI.Models.FontSizeModel))]
[JsonSerializable(typeof(p11.UI.Models.FontWeightModel))]

//Login
[JsonSerializable(typeof(pE.Services.Apis.UserWebApi))]

//Storage
[JsonSerializable(typeof(pE.Services.Dam.ClientStorageModel))]

//SQL Server
[JsonSerializable(typeof(pE.Services.SqlClient.ScalarModel))]
[JsonSerializable(typeof(pE.Services.SqlClient.ReaderDynamicModel))]
[JsonSerializable(typeof(Dictionary<string, object>))]
[JsonSerializable(typeof(Dictionary<string, string>))]
[JsonSerializable(typeof(List<Dictionary<string, string>>))]
[JsonSerializable(typeof(pE.Models.SharingUsersModel))]
[JsonSerializable(typeof(List<pE.Models.SharingUsersModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.AuthUsersExtendModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.AuthUsersExtendModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.AuthUsersAuthUsersExtendModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.AuthUsersAuthUsersExtendModel>))]
[JsonSerializable(typeof(pE.Models.AuthUsersModel))]
[JsonSerializable(typeof(List<pE.Models.AuthUsersModel>))]

[JsonSerializable(typeof(pE.Models.AppParameterModel))]
[JsonSerializable(typeof(List<pE.Models.AppParameterModel>))]

//Translation Service
[JsonSerializable(typeof(pE.Services.GlobalState.TranslationEntryModel))]
[JsonSerializable(typeof(List<pE.Services.GlobalState.TranslationEntryModel>))]

[JsonSerializable(typeof(pE.Services.AppState.PinsModel))]
[JsonSerializable(typeof(List<pE.Services.AppState.PinsModel>))]
 
[JsonSerializable(typeof(pE.Services.GlobalState.DownloadAppModel))]
[JsonSerializable(typeof(List<pE.Services.GlobalState.DownloadAppModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.HairstyleModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.HairstyleModel>))]

[JsonSerializable(typeof(pE.DbApp.Models.AbsenceCompanyModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.AbsenceCompanyModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.AbsenceReasonModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.AbsenceReasonModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.AppointmentModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.AppointmentModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.GalleryModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.GalleryModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.NewsModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.NewsModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.UserHairstyleModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.UserHairstyleModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.WorktimeCompanyModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.WorktimeCompanyModel>))]
[JsonSerializable(typeof(pE.DbApp.Models.ChartHairstyleModel))]
[JsonSerializable(typeof(List<pE.DbApp.Models.ChartHairstyleModel>))]
public partial class JsonContext : JsonSerializerContext { }
