/*
 * Keeps dated working-time records, each with a start value, a duration and an optional user key,
 * using the same @Case_ dictionary pattern. Save generates a UnixTS when missing, adds storage
 * flags and writes. Delete removes by UnixTS and ID. Reads come in three forms: all rows, the rows
 * of one date, and rows filtered by a user key and a cutoff date computed in LoadByPeriod. Dates
 * always reach the query as yyyy-MM-dd strings, so the time of day is dropped.
 */
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;
using Extensions.Services.AppState;

namespace Shared.Services.Db;

public class WorktimeCompany {
  private readonly IAppState _appState;
  private readonly IDamBase _dam;

  public WorktimeCompany(
    IAppState appState,
    IDamBase dam) {

    _appState = appState;
    _dam = dam;
  }

  /// <summary>
  /// Only a null item is rejected. No key field is required before saving.
  /// </summary>
  public async Task<ScalarModel> Save(WorktimeCompanyModel item,
    STORAGE_LOCATION storagelocation = STORAGE_LOCATION.BOTH) {

    ScalarModel result = new();

    if (item == null) {
      return result;
    }

    try {
      // The new UnixTS is stored on item, so the caller holds the key of the saved row.
      item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ?
        _appState.GenerateUniqueId() : item.UnixTS;

      // A null user key is sent as "0", while an empty string passes through unchanged. RecordDate
      // is formatted directly, giving for example "2024-03-10".
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Save>>WorktimeCompany",
        ["@UnixTS"] = item.UnixTS,

        ["@RecordDate"] = item.RecordDate.ToString("yyyy-MM-dd"),
        ["@AuthUsersExtend_UnixTS"] = item.AuthUsersExtend_UnixTS == null ? "0" : item.AuthUsersExtend_UnixTS,
        ["@WorkingStart"] = item.WorkingStart.ToString(),
        ["@WorkingDuration"] = item.WorkingDuration.ToString(),

        ["cmd_nosqlite"] = "no_local_query",
      };

      // Applied last, after all values are in the dictionary. Through ref it may modify or swap
      // the dictionary based on storagelocation.
      _dam.SetMigrationFlags(ref sqlParameters, storagelocation);

      #region === Execute ===
      result = await _dam.Save(sqlParameters);

      if (!string.IsNullOrEmpty(result?.out_err)) {
        return result ?? new();
      }
      #endregion
    }
    catch (Exception ex) {
      result.out_err = ex.Message;
    }
    return result ?? new();
  }

  /// <summary>
  /// Sends UnixTS and ID. A null item throws within the try, and the message returns in out_err.
  /// </summary>
  public async Task<ScalarModel> Delete(WorktimeCompanyModel item) {
    ScalarModel result = new();

    try {
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Delete>>WorktimeCompany",
        ["@UnixTS"] = item.UnixTS!,
        ["@ID"] = item.ID.ToString(),
      };

      #region === Execute ===
      result = await _dam.ExecQuery(sqlParameters);

      if (string.IsNullOrEmpty(result?.out_err)) {
        return result ?? new();
      }
      #endregion
    }
    catch (Exception ex) {
      result.out_err = ex.Message;
    }
    return result ?? new();
  }

  /// <summary>
  /// Unfiltered read. Whether or not out_list is set, the same result is returned.
  /// </summary>
  public async Task<ReadModel<WorktimeCompanyModel>> Load() {
    ReadModel<WorktimeCompanyModel> result = new();

    try {
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Select>>WorktimeCompany",
      };

      #region === Execute ===
      result = await _dam.ReadData<WorktimeCompanyModel>(sqlParameters);

      if (result?.out_list != null) {
        return result ?? new();
      }
      #endregion
    }
    catch (Exception ex) {
      result.out_err = ex.Message;
    }
    return result ?? new();
  }
  /// <summary>
  /// Only the date part of the argument is sent, so 2024-03-10 14:30 and 2024-03-10 00:00 select
  /// the same rows.
  /// </summary>
  public async Task<ReadModel<WorktimeCompanyModel>> LoadByRecordDate(DateTime date) {
    ReadModel<WorktimeCompanyModel> result = new();

    try {
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Select>>WorktimeCompanyByRecordDate",
        ["@RecordDate"] = date.ToString("yyyy-MM-dd")
      };

      #region === Execute ===
      result = await _dam.ReadData<WorktimeCompanyModel>(sqlParameters);

      if (result?.out_list != null) {
        return result ?? new();
      }
      #endregion
    }
    catch (Exception ex) {
      result.out_err = ex.Message;
    }
    return result ?? new();
  }
  /// <summary>
  /// The cutoff is the first local date of the last Period days, today included, without the time
  /// of day; for example, with Period 7 on 2024-03-10 the query gets "2024-03-04", and Period 0
  /// (all time) gets "0001-01-01". A negative Period moves the cutoff into the future.
  /// </summary>
  public async Task<ReadModel<WorktimeCompanyModel>> LoadByPeriod(string AuthUsersExtend_UnixTS, int Period) {
    ReadModel<WorktimeCompanyModel> result = new();

    try {
      // Uses the local clock of the running process, so the cutoff follows its time zone.
      DateTime dt_now = DateTime.Now;
      // 1 - Period counts today as the first day. For example, Period 1 keeps the cutoff at today,
      // and Period 30 moves it back 29 days.
      DateTime dt = Period == 0 ? DateTime.MinValue : dt_now.AddDays(1 - Period);

      // The user key is passed as given, null included. Unlike Save, no "0" is substituted here.
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Select>>WorktimeCompanyByPeriod",
        ["@RecordDate"] = dt.ToString("yyyy-MM-dd"),
        ["@AuthUsersExtend_UnixTS"] = AuthUsersExtend_UnixTS,
      };

      #region === Execute ===
      // Errors end up in out_err, and the result object is returned whether or not out_list was
      // filled.
      result = await _dam.ReadData<WorktimeCompanyModel>(sqlParameters);

      if (result?.out_list != null) {
        return result ?? new();
      }
      #endregion
    }
    catch (Exception ex) {
      result.out_err = ex.Message;
    }
    return result ?? new();
  }
}
