/*
 * Manages hairstyle rows through IDamBase. Save writes the name, details, images and the standard
 * price, duration and passive-time values; Delete removes by key; LoadImgJpeg reads one value for
 * a record; Load lists all rows. Each call names its operation in an "@Case_" dictionary entry and
 * reports failure through out_err on the returned model. Save needs a DisplayName and gives the
 * item a UnixTS if it lacks one.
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
    public class Hairstyle
    {
        private readonly IAppState _appState;
        private readonly IDamBase _dam;

        public Hairstyle(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }

        /// <summary>
        /// Returns an empty ScalarModel when item is null or DisplayName is empty. The four *_std
        /// values are turned into text with parameterless ToString(), which follows the current
        /// culture.
        /// </summary>
        public async Task<ScalarModel> Save(HairstyleModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.NATIVE)
        {
            ScalarModel result = new ScalarModel();

            if (item == null || String.IsNullOrEmpty(item.DisplayName))
            {
                return result;
            }

            try
            {
                // The generated key is written back to the caller's item, so it is visible after
                // the call.
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>Hairstyle" },
                    { "@UnixTS", item.UnixTS },
                    { "@DisplayName", item.DisplayName },
                    { "@Details", item.Details },
                    { "@imgJpeg", item.imgJpeg },
                    { "@imgJpegThumbnail", item.imgJpegThumbnail },
                    { "@Price_std", item.Price_std.ToString() },
                    { "@HairstyleDuration_std", item.HairstyleDuration_std.ToString() },
                    { "@PassiveStart_std", item.PassiveStart_std.ToString() },
                    { "@PassiveDuration_std", item.PassiveDuration_std.ToString() },
                    { "cmd_nosqlite", "no_local_query" }
                };

                // Works by ref on the dictionary the save sends, so it has to run first.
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
        /// Deletes by UnixTS and ID. A null item throws inside the try and is reported as out_err.
        /// </summary>
        public async Task<ScalarModel> Delete(HairstyleModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Delete>>Hairstyle" },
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
        /// Fetches one value for a record through Scalar under "SelectImgJpeg&gt;&gt;Hairstyle". It
        /// returns an empty ScalarModel without a query when item or its UnixTS is missing.
        /// </summary>
        public async Task<ScalarModel> LoadImgJpeg(HairstyleModel item)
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
                    { "@Case_", "SelectImgJpeg>>Hairstyle" },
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
        /// Lists every hairstyle row; only the case string is sent.
        /// </summary>
        public async Task<ReadModel<HairstyleModel>> Load()
        {
            ReadModel<HairstyleModel> result = new ReadModel<HairstyleModel>();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>Hairstyle" }
                };

                result = await _dam.ReadData<HairstyleModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<HairstyleModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                // result is still the initially created ReadModel here, so the caller gets it back
                // with out_err set.
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<HairstyleModel>();
        }
    }
}
