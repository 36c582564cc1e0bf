/*
 * Wraps appointment storage behind the data-access object. Each method packs its arguments into a
 * string dictionary whose "@Case_" entry picks the operation, awaits IDamBase, and hands back a
 * ScalarModel or ReadModel whose out_err reports failure. Save and Delete write; the Load methods
 * read lists. LoadByRecordDate, LoadByPeriod and LoadChartHairstyle first refresh
 * list_userhairstyle through the injected UserHairstyle service. LoadByRecordDate then looks up a
 * hairstyle's duration in that list to send with its query. The cached list lives on the instance,
 * so calls on one Appointment share the rows from its last successful refresh.
 */
using pE.Services.AppState;
using pE.Services.Dam;
using Extensions.Services.AppState;
using pE.DbApp.Models;
using pE.Services.SqlClient;
using p11.UI;
using p11.UI.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using pE.Utility;

namespace Shared.Services.Db
{
    public class Appointment
    {
        private readonly IAppState _appState;
        private readonly IDamBase _dam;
        /// <summary>
        /// Source of the rows cached in list_userhairstyle; only its Load result is read here.
        /// </summary>
        private readonly UserHairstyle _userhairstyleService;

        private readonly IToastService _toastService;
        private readonly IMessageBoxService _messageBoxService;
        /// <summary>
        /// Holds the user-hairstyle rows from the last successful refresh. It starts empty and is
        /// replaced only when LoadUserHairstyle gets a non-null out_list, so a failed refresh keeps
        /// the previous rows, or none.
        /// </summary>
        private List<UserHairstyleModel> list_userhairstyle { get; set; } = new List<UserHairstyleModel>();


        public Appointment(IAppState appState, IDamBase dam, UserHairstyle userhairstyleService, IToastService toastService, IMessageBoxService messageBoxService)
        {
            _appState = appState;
            _dam = dam;
            _userhairstyleService = userhairstyleService;

            _toastService = toastService;
            _messageBoxService = messageBoxService;
        }
        /// <summary>
        /// Inserts or updates one appointment. A null item, or one without UserHairstyle_UnixTS,
        /// returns an empty ScalarModel and no query runs. A missing UnixTS is generated and
        /// written back into item, so the caller's object carries the key after the call.
        /// </summary>
        public async Task<ScalarModel> Save(AppointmentModel item, STORAGE_LOCATION storagelocation = STORAGE_LOCATION.NATIVE)
        {
            ScalarModel result = new ScalarModel();

            if (item == null || String.IsNullOrEmpty(item.UserHairstyle_UnixTS))
            {
                return result;
            }

            try
            {
                item.UnixTS = string.IsNullOrEmpty(item.UnixTS) ? _appState.GenerateUniqueId() : item.UnixTS;

                // RecordDate must have a value: .Value on an empty date throws, and the catch
                // turns that into out_err. AppointmentStatus goes out as "1" or "0". The owning
                // user is taken from the app state's UnixTS, not from item.
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Save>>Appointment" },
                    { "@UnixTS", item.UnixTS },
                    { "@RecordDate", item.RecordDate.Value.ToString("yyyy-MM-dd") },
                    { "@Details", item.Details },
                    { "@SlotStart", item.SlotStart.ToString() },
                    { "@UserHairstyle_UnixTS", item.UserHairstyle_UnixTS },
                    { "@AppointmentStatus", item.AppointmentStatus ? "1" : "0" },
                    { "@AuthUsers_UnixTS", _appState.UnixTS },
                    { "@AuthUsersExtend_UnixTS", item.AuthUsersExtend_UnixTS },
                    { "cmd_nosqlite", "no_local_query" }
                };

                // SetMigrationFlags receives the dictionary by ref, so whatever it sets for
                // storagelocation is part of what _dam.Save gets. It only affects this write if it
                // runs before the save.
                _dam.SetMigrationFlags(ref scalarParams, storagelocation);

                result = await _dam.Save(scalarParams);

                // An error and a success both return the same object here. A null result from the
                // data layer becomes a fresh empty ScalarModel at the final return.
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
                // No assignment follows a throw, so result is still the initial empty model and
                // reaches the caller with only out_err set.
                result.out_err = ex.Message;
            }

            return result ?? new ScalarModel();
        }
        /// <summary>
        /// Deletes by UnixTS and ID through ExecQuery. There is no null check on item: a null item
        /// throws inside the try and comes back as out_err.
        /// </summary>
        public async Task<ScalarModel> Delete(AppointmentModel item)
        {
            ScalarModel result = new ScalarModel();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Delete>>Appointment" },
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
        /// Reads appointments for one date and one AuthUsersExtend_UnixTS, sending the chosen
        /// hairstyle's duration with the query. The hairstyle list is refreshed before the guard,
        /// so it reloads even when the arguments are rejected. A null item, or a missing
        /// UserHairstyle_UnixTS, RecordDate or AuthUsersExtend_UnixTS, then returns an empty
        /// ReadModel.
        /// </summary>
        public async Task<ReadModel<AppointmentModel>> LoadByRecordDate(AppointmentModel item)
        {
            await LoadUserHairstyle();

            ReadModel<AppointmentModel> result = new ReadModel<AppointmentModel>();

            try
            {
                if (item == null || String.IsNullOrEmpty(item.UserHairstyle_UnixTS) || !item.RecordDate.HasValue || String.IsNullOrEmpty(item.AuthUsersExtend_UnixTS))
                {
                    return result;
                }

                // The row must match both the hairstyle's UnixTS and the same
                // AuthUsersExtend_UnixTS. If nothing matches, or the list never loaded, the
                // duration falls back to 0 and the query gets "@HairstyleDuration" = "0".
                var userHairstyle = list_userhairstyle.FirstOrDefault(h => h.UnixTS == item.UserHairstyle_UnixTS && h.AuthUsersExtend_UnixTS == item.AuthUsersExtend_UnixTS);

                int HairstyleDuration = userHairstyle?.HairstyleDuration ?? 0;

                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>LoadByRecordDate" },
                    { "@RecordDate", item.RecordDate.Value.ToString("yyyy-MM-dd") },
                    { "@AuthUsersExtend_UnixTS", item.AuthUsersExtend_UnixTS },
                    { "@HairstyleDuration", HairstyleDuration.ToString() }
                };

                result = await _dam.ReadData<AppointmentModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<AppointmentModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<AppointmentModel>();
        }
        /// <summary>
        /// Refreshes list_userhairstyle from the UserHairstyle service. Problems are shown to the
        /// user in an OK message box instead of being returned, so callers carry on either way with
        /// whatever list is cached.
        /// </summary>
        private async Task LoadUserHairstyle()
        {
            try
            {
                ReadModel<UserHairstyleModel> result = await _userhairstyleService.Load();

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        list_userhairstyle = result.out_list;
                        return;
                    }
                }

                // Reached when the result or its out_list is null. The translated "Description"
                // suffix is added only when out_err has text; an empty error shows just the
                // generic message.
                string errorDetails = result?.out_err ?? "";

                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error occurred.")
                    + (String.IsNullOrEmpty(errorDetails) ? "" : " " + _appState.T("Description") + ": " + errorDetails), DialogPurpose.Alert);
                return;
            }
            catch (Exception ex)
            {
                // Exceptions get their own wording, with context that ErrorHelper builds from the
                // message and this method's name.
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(ex.Message, "LoadUserHairstyle"), DialogPurpose.Alert);
                return;
            }
        }
        /// <summary>
        /// Reads one AuthUsersExtend_UnixTS's appointments from a start date derived from Period.
        /// An empty key returns an empty ReadModel without a query.
        /// </summary>
        public async Task<ReadModel<AppointmentModel>> LoadByPeriod(string AuthUsersExtend_UnixTS, int Period)
        {
            await LoadUserHairstyle();

            ReadModel<AppointmentModel> result = new ReadModel<AppointmentModel>();

            try
            {
                if (String.IsNullOrEmpty(AuthUsersExtend_UnixTS))
                {
                    return result;
                }

                DateTime now = DateTime.Now;
                // Period 0 means no lower bound: DateTime.MinValue formats as "0001-01-01". Any
                // other Period counts today in: Period 7 gives now minus 6 days, and Period 1
                // gives today. The local clock from DateTime.Now decides which day "today" is.
                DateTime periodDate = Period == 0 ? DateTime.MinValue : now.AddDays(1 - Period);

                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>LoadByPeriod" },
                    { "@RecordDate", periodDate.ToString("yyyy-MM-dd") },
                    { "@AuthUsersExtend_UnixTS", AuthUsersExtend_UnixTS }
                };

                result = await _dam.ReadData<AppointmentModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<AppointmentModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<AppointmentModel>();
        }
        /// <summary>
        /// Uses the same guard and date window as LoadByPeriod, but selects the
        /// "LoadChartHairstyle" case and maps rows to ChartHairstyleModel.
        /// </summary>
        public async Task<ReadModel<ChartHairstyleModel>> LoadChartHairstyle(string AuthUsersExtend_UnixTS, int Period)
        {
            await LoadUserHairstyle();

            ReadModel<ChartHairstyleModel> result = new ReadModel<ChartHairstyleModel>();

            try
            {
                if (String.IsNullOrEmpty(AuthUsersExtend_UnixTS))
                {
                    return result;
                }

                DateTime now = DateTime.Now;
                DateTime periodDate = Period == 0 ? DateTime.MinValue : now.AddDays(1 - Period);

                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "LoadChartHairstyle" },
                    { "@RecordDate", periodDate.ToString("yyyy-MM-dd") },
                    { "@AuthUsersExtend_UnixTS", AuthUsersExtend_UnixTS }
                };

                result = await _dam.ReadData<ChartHairstyleModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<ChartHairstyleModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<ChartHairstyleModel>();
        }
        /// <summary>
        /// Reads every row of the "Select&gt;&gt;Appointment" case; only the case string is sent.
        /// </summary>
        public async Task<ReadModel<AppointmentModel>> Load()
        {
            ReadModel<AppointmentModel> result = new ReadModel<AppointmentModel>();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>Appointment" }
                };

                result = await _dam.ReadData<AppointmentModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<AppointmentModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<AppointmentModel>();
        }
        /// <summary>
        /// Filters by the app state's current UnixTS rather than by an argument, so the rows follow
        /// whichever user the app state holds at call time.
        /// </summary>
        public async Task<ReadModel<AppointmentModel>> LoadByAuthUsers_UnixTS()
        {
            ReadModel<AppointmentModel> result = new ReadModel<AppointmentModel>();

            try
            {
                var scalarParams = new Dictionary<string, string>
                {
                    { "@Case_", "Select>>AppointmentByAuthUsers_UnixTS" },
                    { "@AuthUsers_UnixTS", _appState.UnixTS }
                };

                result = await _dam.ReadData<AppointmentModel>(scalarParams);

                if (result != null)
                {
                    if (result!.out_list != null)
                    {
                        return result ?? new ReadModel<AppointmentModel>();
                    }
                }
            }
            catch (Exception ex)
            {
                result.out_err = ex.Message;
            }

            return result ?? new ReadModel<AppointmentModel>();
        }
    }
}
