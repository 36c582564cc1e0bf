/*
 * Data access for absence records: each method builds a string dictionary whose @Case_ entry names
 * the operation and passes it to the IDamBase instance. Save goes through SetMigrationFlags and
 * _dam.Save, Delete through ExecQuery, and both loads through ReadData. Each method catches
 * exceptions into out_err of the result it was building and never returns null, so callers check
 * out_err instead of catching.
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
    public class AbsenceCompany
    {
        private readonly IAppState _appState;
        private readonly IDamBase _dam;

        public AbsenceCompany(IAppState appState, IDamBase dam) { _appState = appState; _dam = dam; }

        // --- Save / Update Entry ---
        public async Task<ScalarModel> Save(AbsenceCompanyModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.LOCAL_STORAGE)
        {
            var result = new ScalarModel();
            // A null item returns an empty ScalarModel without reaching storage.
            if (item == null) return result;
            try
            {
                // The generated id is written back into item, so the caller's object keeps the key
                // used for the save.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

                // Dates are sent as yyyy-MM-dd text, and a null AuthUsersExtend_UnixTS is sent as
                // "0".
                Dictionary<string, string> parameters = new()
                {
                    { "@Case_", "Save>>AbsenceCompany" },
                    { "@UnixTS", item.UnixTS },
                    { "@RecordDate", item.RecordDate.ToString("yyyy-MM-dd") },
                    { "@AuthUsersExtend_UnixTS", item.AuthUsersExtend_UnixTS == null ? "0" : item.AuthUsersExtend_UnixTS },
                    { "@AbsenceReason_UnixTS", item.AbsenceReason_UnixTS },
                    { "@AbsenceStart", item.AbsenceStart.ToString() },
                    { "@AbsenceDuration", item.AbsenceDuration.ToString() },
                    { "cmd_nosqlite", "no_local_query" }
                };
                // SetMigrationFlags receives the dictionary by ref together with the storage
                // location, which defaults to LOCAL_STORAGE.
                _dam.SetMigrationFlags(ref parameters, storagelocation);
                result = await _dam.Save(parameters);

                if (result != null && !string.IsNullOrEmpty(result.out_err)) return result ?? new ScalarModel();
            }
            catch (Exception ex) { result.out_err = ex.Message; }
            return result ?? new ScalarModel();
        }

        // --- Delete Entry ---
        public async Task<ScalarModel> Delete(AbsenceCompanyModel item)
        {
            var result = new ScalarModel();
            try
            {
                // Unlike Save there is no null check, so a null item throws inside the try and the
                // message ends up in out_err.
                Dictionary<string, string> parameters = new()
                {
                    { "@Case_", "Delete>>AbsenceCompany" },
                    { "@UnixTS", item.UnixTS },
                    { "@ID", item.ID.ToString() }
                };
                // Delete sends UnixTS and ID through ExecQuery, with no migration flags.
                result = await _dam.ExecQuery(parameters);
                if (result != null && string.IsNullOrEmpty(result.out_err)) return result ?? new ScalarModel();
            }
            catch (Exception ex) { result.out_err = ex.Message; }
            return result ?? new ScalarModel();
        }

        // --- Load ALL ---
        public async Task<ReadModel<AbsenceCompanyModel>> Load()
        {
            var result = new ReadModel<AbsenceCompanyModel>();
            try
            {
                Dictionary<string, string> parameters = new()
                {
                    { "@Case_", "Select>>AbsenceCompany" }
                };

                result = await _dam.ReadData<AbsenceCompanyModel>(parameters);

                // A result with a null out_list is still returned as it is, carrying whatever
                // out_err the data layer set.
                if (result != null && result.out_list != null) return result ?? new ReadModel<AbsenceCompanyModel>();
            }
            catch (Exception ex) { result.out_err = ex.Message; }
            return result ?? new ReadModel<AbsenceCompanyModel>();
        }

        // --- Load by RecordDate ---
        public async Task<ReadModel<AbsenceCompanyModel>> LoadByRecordDate(DateTime date)
        {
            var result = new ReadModel<AbsenceCompanyModel>();
            try
            {
                // Only the date part is sent, so any time of day in date is ignored.
                Dictionary<string, string> parameters = new()
                {
                    { "@Case_", "Select>>AbsenceCompanyByRecordDate" },
                    { "@RecordDate", date.ToString("yyyy-MM-dd") }
                };

                result = await _dam.ReadData<AbsenceCompanyModel>(parameters);
                if (result != null && result.out_list != null) return result ?? new ReadModel<AbsenceCompanyModel>();
            }
            catch (Exception ex) { result.out_err = ex.Message; }
            return result ?? new ReadModel<AbsenceCompanyModel>();
        }
    }
}
