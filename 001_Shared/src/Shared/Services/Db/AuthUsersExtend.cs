/*
 * Stores and reads extended user records through IDamBase, in the same way as the other Db
 * services. A string dictionary's "@Case_" entry selects the operation, and the returned
 * ScalarModel or ReadModel reports failure in out_err. Save needs a DisplayName and assigns a
 * UnixTS when one is missing. Delete sends the role and owning user along with the keys.
 * LoadImgJpeg fetches a single value for one record, and the three list readers differ only in the
 * case they select.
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
    public class AuthUsersExtend
    {
        private readonly IAppState _appState;
        private readonly IDamBase _dam;

        public AuthUsersExtend(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }

        /// <summary>
        /// Returns an empty ScalarModel when item is null or DisplayName is empty. Phone,
        /// ActiveUntilDate, Std_WorkDayTime, UserRole and the thumbnail are sent as the strings
        /// held on item. AuthUsers_UnixTS also comes from item here, not from the app state.
        /// </summary>
        public async Task<ScalarModel> Save(AuthUsersExtendModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.NATIVE)
        {
            ScalarModel result = new ScalarModel();

            if (item == null || String.IsNullOrEmpty(item.DisplayName))
            {
                return result;
            }

            try
            {
                // The generated key is written back into the caller's item, so the caller can read
                // it after the call.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>AuthUsersExtend" },
                    { "@UnixTS", item.UnixTS },
                    { "@DisplayName", item.DisplayName },
                    { "@Phone", item.Phone },
                    { "@ActiveUntilDate", item.ActiveUntilDate },
                    { "@Std_WorkDayTime", item.Std_WorkDayTime },
                    { "@UserRole", item.UserRole },
                    { "@imgJpegThumbnail", item.imgJpegThumbnail },
                    { "@AuthUsers_UnixTS", item.AuthUsers_UnixTS },
                    { "cmd_nosqlite", "no_local_query" }
                };

                // Works by ref on the dictionary the save sends, so it has to run before
                // _dam.Save.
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
        /// Removes a record under the "DeleteByRole" case, sending UserRole and AuthUsers_UnixTS
        /// along with UnixTS and ID. A null item throws inside the try and is reported as out_err.
        /// </summary>
        public async Task<ScalarModel> Delete(AuthUsersExtendModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "DeleteByRole>>AuthUsersExtend" },
                    { "@UnixTS", item.UnixTS },
                    { "@UserRole", item.UserRole },
                    { "@AuthUsers_UnixTS", item.AuthUsers_UnixTS },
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
        /// Fetches one scalar value for a record by UnixTS. Without an item or a UnixTS it returns
        /// an empty ScalarModel before any query. On error the same result object comes back with
        /// out_err set.
        /// </summary>
        public async Task<ScalarModel> LoadImgJpeg(AuthUsersExtendModel item)
        {
            if (item == null || String.IsNullOrEmpty(item.UnixTS))
            {
                return new ScalarModel();
            }

            ScalarModel result = new ScalarModel();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "SelectImgJpegByRole>>AuthUsersExtend" },
                    { "@UnixTS", item.UnixTS }
                };

                result = await _dam.Scalar(scalarParams);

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
        /// Lists rows for the "SelectByRole" case; no parameters besides the case are sent.
        /// </summary>
        public async Task<ReadModel<AuthUsersExtendModel>> LoadByUserRole()
        {
            ReadModel<AuthUsersExtendModel> result = new ReadModel<AuthUsersExtendModel>();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "SelectByRole>>AuthUsersExtend" }
                };

                result = await _dam.ReadData<AuthUsersExtendModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<AuthUsersExtendModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                // A throw leaves result as the initially created model, which now carries only
                // out_err.
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<AuthUsersExtendModel>();
        }
        /// <summary>
        /// Works like LoadByUserRole but selects the
        /// "SelectByRole&gt;&gt;AuthUsersExtendByUserHairstyle" case.
        /// </summary>
        public async Task<ReadModel<AuthUsersExtendModel>> LoadByUserRoleAndUserHairstyle()
        {
            ReadModel<AuthUsersExtendModel> result = new ReadModel<AuthUsersExtendModel>();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "SelectByRole>>AuthUsersExtendByUserHairstyle" }
                };

                result = await _dam.ReadData<AuthUsersExtendModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<AuthUsersExtendModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<AuthUsersExtendModel>();
        }
        /// <summary>
        /// Selects the "SelectByDisplayName" case, yet takes no display name, so only the case
        /// string is sent.
        /// </summary>
        public async Task<ReadModel<AuthUsersExtendModel>> Load()
        {
            ReadModel<AuthUsersExtendModel> result = new ReadModel<AuthUsersExtendModel>();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "SelectByDisplayName>>AuthUsersExtend" }
                };

                result = await _dam.ReadData<AuthUsersExtendModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<AuthUsersExtendModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<AuthUsersExtendModel>();
        }
    }
}
