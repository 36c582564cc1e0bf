/*
 * Saves, deletes and loads absence reasons through the data access service, passing it a
 * dictionary of named parameters per call. The "@Case_" entry names the operation. Every method
 * catches exceptions into the result's out_err rather than throwing.
 */
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.SqlClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Shared.Services.Db
{
    /// <summary>
    /// Uses the app state only to generate new keys.
    /// </summary>
    public class AbsenceReason
    {
        private readonly IAppState _appState;
        private readonly IDamBase _dam;
        public AbsenceReason(IAppState appState, IDamBase dam) { _appState = appState; _dam = dam; }

        // --- Save / Update Entry ---
        public async Task<ScalarModel> Save(AbsenceReasonModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.LOCAL_STORAGE)
        {
            var result = new ScalarModel();
            // A null item or empty DisplayName returns an empty result with no out_err, so callers
            // cannot tell it apart from success.
            if (item == null || string.IsNullOrEmpty(item.DisplayName)) return result;
            try
            {
                // Keeps an existing UnixTS, so saving a loaded item targets the same key; only a
                // new item gets a fresh one.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

                Dictionary<string, string> parameters = new()
                {
                    { "@Case_", "Save>>AbsenceReason" },
                    { "@UnixTS", item.UnixTS },
                    { "@DisplayName", item.DisplayName },
                    { "@RGB", item.RGB },
                    { "cmd_nosqlite", "no_local_query" }
                };
                // The dictionary is passed by ref, so the storage location step may add to it or
                // replace it before saving.
                _dam.SetMigrationFlags(ref parameters, storagelocation);
                result = await _dam.Save(parameters);

                if (result != null && !string.IsNullOrEmpty(result.out_err)) return result ?? new ScalarModel();
            }
            catch (Exception ex) { result.out_err = ex.Message; }
            // The null fallback covers the data access service returning null.
            return result ?? new ScalarModel();
        }

        // --- Delete Entry ---
        public async Task<ScalarModel> Delete(AbsenceReasonModel item)
        {
            var result = new ScalarModel();
            try
            {
                Dictionary<string, string> parameters = new()
                {
                    { "@Case_", "Delete>>AbsenceReason" },
                    { "@UnixTS", item.UnixTS },
                    { "@ID", item.ID.ToString() }
                };
                // A null item throws here and is caught below, leaving the message in out_err.
                result = await _dam.ExecQuery(parameters);
                if (result != null && string.IsNullOrEmpty(result.out_err)) return result ?? new ScalarModel();
            }
            catch (Exception ex) { result.out_err = ex.Message; }
            return result ?? new ScalarModel();
        }

        // --- Load ALL ---
        public async Task<ReadModel<AbsenceReasonModel>> Load()
        {
            var result = new ReadModel<AbsenceReasonModel>();
            try
            {
                Dictionary<string, string> parameters = new()
                {
                     { "@Case_", "Select>>AbsenceReason" }
                };
                // If the read throws, result is still the empty model created above, which
                // receives the message.
                result = await _dam.ReadData<AbsenceReasonModel>(parameters);

                if (result != null && result.out_list != null) return result ?? new ReadModel<AbsenceReasonModel>();
            }
            catch (Exception ex) { result.out_err = ex.Message; }
            return result ?? new ReadModel<AbsenceReasonModel>();
        }
    }
}
