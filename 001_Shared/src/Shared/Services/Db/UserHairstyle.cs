/*
 * Saves, deletes and lists the pairing of a user with a hairstyle, together with its price and
 * timing values. It uses a dictionary-to-data-access pattern in which an @Case_ entry names the
 * query and every value is sent as a string. Save needs both foreign keys, creates a UnixTS when
 * absent and applies storage flags before writing. Failures come back in out_err of a result that
 * is never null.
 */
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;
using Extensions.Services.AppState;

namespace Shared.Services.Db;

public class UserHairstyle {
  private readonly IAppState _appState;
  private readonly IDamBase _dam;

  public UserHairstyle(
    IAppState appState,
    IDamBase dam) {

    _appState = appState;
    _dam = dam;
  }

  /// <summary>
  /// Both AuthUsersExtend_UnixTS and Hairstyle_UnixTS must be non-empty. Otherwise an empty result
  /// is returned and nothing is stored.
  /// </summary>
  public async Task<ScalarModel> Save(UserHairstyleModel item,
    STORAGE_LOCATION storagelocation = STORAGE_LOCATION.BOTH) {

    ScalarModel result = new();

    if (item == null ||
      string.IsNullOrEmpty(item.AuthUsersExtend_UnixTS) ||
      string.IsNullOrEmpty(item.Hairstyle_UnixTS)) {

      return result;
    }

    try {
      // The generated key is assigned back to item, so the caller sees the UnixTS of the saved
      // row.
      item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ?
        _appState.GenerateUniqueId() : item.UnixTS;

      // Numeric fields go in through ToString() because the dictionary holds only strings. The
      // data layer receives them as text.
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Save>>UserHairstyle",
        ["@UnixTS"] = item.UnixTS,

        ["@Hairstyle_UnixTS"] = item.Hairstyle_UnixTS!,
        ["@Price"] = item.Price.ToString(),
        ["@HairstyleDuration"] = item.HairstyleDuration.ToString(),
        ["@PassiveStart"] = item.PassiveStart.ToString(),
        ["@PassiveDuration"] = item.PassiveDuration.ToString(),
        ["@AuthUsersExtend_UnixTS"] = item.AuthUsersExtend_UnixTS,

        ["cmd_nosqlite"] = "no_local_query",
      };

      // Must come after the dictionary is complete and before Save. The ref parameter lets this
      // call alter or replace the dictionary for the chosen storagelocation.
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
  /// Matches on both UnixTS and ID. A null item throws inside the try and is reported through
  /// out_err instead of escaping.
  /// </summary>
  public async Task<ScalarModel> Delete(UserHairstyleModel item) {
    ScalarModel result = new();

    try {
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Delete>>UserHairstyle",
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
  /// Lists with no filter. The same result object is returned on both paths, and errors sit in
  /// out_err.
  /// </summary>
  public async Task<ReadModel<UserHairstyleModel>> Load() {
    ReadModel<UserHairstyleModel> result = new();

    try {
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Select>>UserHairstyle",
      };

      #region === Execute ===
      result = await _dam.ReadData<UserHairstyleModel>(sqlParameters);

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
