/*
 * Saves, deletes and lists barber records through IDamBase. Each call names its operation in the
 * "@Case_" entry of a string dictionary and reports failure through out_err on the returned model.
 * Save sends only the record key and the current user's UnixTS from the app state.
 */
using pE.Services.AppState;
using pE.Services.Dam;
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.SqlClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Shared.Services.Db
{
    public class Barber
    {
        private readonly IAppState _appState;
        private readonly IDamBase _dam;

        public Barber(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }



        /// <summary>
        /// Only a null item is rejected. A missing UnixTS is generated and stored on item. No other
        /// field of item is sent, and the owner comes from _appState.UnixTS.
        /// </summary>
        public async Task<ScalarModel> Save(BarberModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.NATIVE)
        {
            ScalarModel result = new ScalarModel();

            if (item == null)
            {
                return result;
            }

            try
            {
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>Barber" },
                    { "@UnixTS", item.UnixTS },
                    { "@AuthUsers_UnixTS", _appState.UnixTS },
                    { "cmd_nosqlite", "no_local_query" },
                };

                // Adjusts the dictionary by ref for storagelocation, so it must come before
                // _dam.Save to shape this write.
                _dam.SetMigrationFlags(ref scalarParams, storagelocation);

                result = await _dam.Save(scalarParams);

                if (result != null)
                {
                    if (!String.IsNullOrEmpty(result!.out_err))
                    {
                        return result ?? new ScalarModel();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }
        /// <summary>
        /// Deletes by UnixTS and ID. A null item throws inside the try and returns as out_err.
        /// </summary>
        public async Task<ScalarModel> Delete(BarberModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Delete>>Barber" },
                    { "@UnixTS", item.UnixTS },
                    { "@ID", item.ID.ToString() }
                };

                result = await _dam.ExecQuery(scalarParams);

                if (result != null)
                {
                    if (String.IsNullOrEmpty(result!.out_err))
                    {
                        return result ?? new ScalarModel();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }
        /// <summary>
        /// Lists every barber row. A null result from the data layer becomes an empty ReadModel,
        /// and an exception leaves the initial model with out_err set.
        /// </summary>
        public async Task<ReadModel<BarberModel>> Load()
        {
            ReadModel<BarberModel> result = new ReadModel<BarberModel>();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>Barber" }
                };

                result = await _dam.ReadData<BarberModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<BarberModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<BarberModel>();
        }
    }
}
