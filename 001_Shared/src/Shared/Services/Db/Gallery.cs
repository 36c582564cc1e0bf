/*
 * Stores gallery entries through IDamBase and reads them back either as a list or, for one record,
 * as a single value via Scalar. An entry holds details, a full image, a thumbnail, and
 * AuthUsersExtend and Hairstyle keys. Each method builds a string dictionary with an "@Case_"
 * selector, awaits the data layer and reports problems in out_err. Save generates a UnixTS when
 * the item has none and writes it back into the item.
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
    public class Gallery
    {
        private readonly IAppState _appState;
        private readonly IDamBase _dam;

        public Gallery(IAppState appState, IDamBase dam)
        {
            _appState = appState;
            _dam = dam;
        }

        /// <summary>
        /// Rejects only a null item. Details, imgJpeg and imgJpegThumbnail are sent as the strings
        /// on item, and both link keys also come from item.
        /// </summary>
        public async Task<ScalarModel> Save(GalleryModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.NATIVE)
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
                    { "@Case_", "Save>>Gallery" },
                    { "@UnixTS", item.UnixTS },
                    { "@Details", item.Details },
                    { "@imgJpeg", item.imgJpeg },
                    { "@imgJpegThumbnail", item.imgJpegThumbnail },
                    { "@AuthUsersExtend_UnixTS", item.AuthUsersExtend_UnixTS },
                    { "@Hairstyle_UnixTS", item.Hairstyle_UnixTS },
                    { "cmd_nosqlite", "no_local_query" }
                };

                // Works by ref on the dictionary the save sends, so it has to precede _dam.Save.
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
        /// Deletes by UnixTS and ID. There is no null check, so a null item surfaces as out_err
        /// from the catch.
        /// </summary>
        public async Task<ScalarModel> Delete(GalleryModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Delete>>Gallery" },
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
        /// Reads one value for a record with the "SelectImgJpeg&gt;&gt;Gallery" case through Scalar
        /// rather than ReadData, so the caller gets it from a ScalarModel instead of a list. A null
        /// item or an empty UnixTS returns an empty ScalarModel without a query.
        /// </summary>
        public async Task<ScalarModel> LoadImgJpeg(GalleryModel item)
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
                    { "@Case_", "SelectImgJpeg>>Gallery" },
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
        /// Lists every gallery row with no filter. An error from the call sits in out_err of the
        /// returned model.
        /// </summary>
        public async Task<ReadModel<GalleryModel>> Load()
        {
            ReadModel<GalleryModel> result = new ReadModel<GalleryModel>();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>Gallery" }
                };

                result = await _dam.ReadData<GalleryModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<GalleryModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<GalleryModel>();
        }
    }
}
