/*
 * Stores, deletes and reads news entries. Each call builds a string-keyed parameter dictionary
 * whose @Case_ value picks the query, then hands it to the injected data-access object. Save fills
 * in a generated UnixTS when the item has none and adds storage-location flags before writing.
 * Delete, LoadImgJpeg and Load send their dictionaries directly. Every method catches exceptions
 * into out_err and returns a result object, never null.
 */
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;
using Extensions.Services.AppState;

namespace Shared.Services.Db;

public class News {
  private readonly IAppState _appState;
  private readonly IDamBase _dam;

  public News(
    IAppState appState,
    IDamBase dam) {

    _appState = appState;
    _dam = dam;
  }
  /// <summary>
  /// Returns an empty result without touching storage when the item is null or has no DisplayName.
  /// The error path and the success path return the same result object, and a null from the data
  /// layer becomes a new empty result.
  /// </summary>
  public async Task<ScalarModel> Save(NewsModel item,
    STORAGE_LOCATION storagelocation = STORAGE_LOCATION.BOTH) {

    ScalarModel result = new();

    if (item == null || string.IsNullOrEmpty(item.DisplayName)) {
      return result;
    }

    try {
      // The generated key is written back onto item, so after a save the caller's object carries
      // the UnixTS used for the row.
      item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ?
        _appState.GenerateUniqueId() : item.UnixTS;

      // A null RecordDate makes the Value access throw here, and the catch below turns that into
      // out_err, so nothing is written.
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Save>>News",
        ["@UnixTS"] = item.UnixTS,

        ["@DisplayName"] = item.DisplayName,
        ["@Details"] = item.Details,
        ["@imgJpeg"] = item.imgJpeg,
        ["@imgJpegThumbnail"] = item.imgJpegThumbnail,
        ["@RecordDate"] = item.RecordDate!.Value.ToString("yyyy-MM-dd"),
        ["@AuthUsersExtend_UnixTS"] = item.AuthUsersExtend_UnixTS,

        ["cmd_nosqlite"] = "no_local_query",
      };

      // Runs after every key is set and before the write. The dictionary is passed by ref, so this
      // call may change or replace it according to storagelocation.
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
  /// Sends both the UnixTS key and the ID of the item. A null item throws inside the try and comes
  /// back as out_err.
  /// </summary>
  public async Task<ScalarModel> Delete(NewsModel item) {
    ScalarModel result = new();

    try {
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Delete>>News",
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
  /// Asks the data layer for a single scalar value by UnixTS rather than whole rows. An item
  /// without a UnixTS gets an empty result and no query runs.
  /// </summary>
  public async Task<ScalarModel> LoadImgJpeg(NewsModel item) {
    if (item == null ||
      string.IsNullOrEmpty(item.UnixTS)) {
      return new();
    }

    ScalarModel result = new();

    try {
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "SelectImgJpeg>>News",
        ["@UnixTS"] = item.UnixTS!,
      };

      #region === Execute ===
      result = await _dam.Scalar(sqlParameters);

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
  /// Sends no filter parameter. Whether out_list is set or not, the same result is returned, so
  /// callers must check out_list and out_err themselves.
  /// </summary>
  public async Task<ReadModel<NewsModel>> Load() {
    ReadModel<NewsModel> result = new();

    try {
      var sqlParameters = new Dictionary<string, string> {
        ["@Case_"] = "Select>>News",
      };

      #region === Execute ===
      result = await _dam.ReadData<NewsModel>(sqlParameters);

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
