/*
 * Loads the data behind a Blazor dashboard component and turns it into summary totals and a bar
 * chart. On first render it fills the user-hairstyle, barber, appointment and worktime lists
 * through the injected services. Each load catches its own failures and shows a message box
 * instead of throwing. The appointment and worktime loads share the SelectedBarber and
 * SelectedPeriod filters: LoadByPeriod chains into LoadOccupancy and then CalculateTotals, which
 * joins appointments to the user-hairstyle list by UnixTS to sum prices and durations. LoadCharts
 * then fetches per-hairstyle counts for the same filters, and GenerateCharts builds or refreshes
 * one reusable bar chart config.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using pE.DbApp.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Services.SqlClient;
using pE.Utility;
using p11.UI;
using p11.UI.Filters;
using p11.UI.Models;
using p11.UI.Services;
using Shared.Helpers;
using Shared.Services.Db;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace Shared.Pages.Forms
{
    public partial class DashboardForm
    { 
        #region Parameters
        [Parameter]
        public bool LoadTrigger { get; set; } = false;
        [Parameter]
        public bool LoadMoreButton { get; set; } = false;
        [Parameter]
        public bool LoadMoreButtonScreen { get; set; } = false;
        [Parameter]
        public EventCallback OnClickSave { get; set; }
        [Parameter]
        public EventCallback OnClickCancel { get; set; }
        [Parameter]
        public EventCallback OnClickDelete { get; set; }

        #endregion

        #region Injects
        [Inject]
        private IDamBase _dam { get; set; } = default!;
        [Inject]
        private IGlobalStateBase _globalState { get; set; } = default!;
        [Inject]
        private IAppStateBase _appState { get; set; } = default!;
        [Inject]
        private IPlatformBase _platform { get; set; } = default!;
        [Inject]
        private IMessageBoxService _messageBoxService { get; set; } = default!;
        [Inject]
        private IToastService _toastService { get; set; } = default!;
        /// <summary>
        /// One service provides two things here: the appointment list used for the totals and the
        /// per-hairstyle counts used for the chart.
        /// </summary>
        [Inject]
        private Appointment _appointmentService { get; set; } = default!;
        [Inject]
        private UserHairstyle _userhairstyleService { get; set; } = default!;
        [Inject]
        private AuthUsersExtend _authuserextendService { get; set; } = default!;
        [Inject]
        private WorktimeCompany _worktimeCompanyService { get; set; } = default!;
        [Inject]
        private Hairstyle _hairstyleService { get; set; } = default!;
        [Inject]
        private NavigationManager Navigation { get; set; } = null!;
        #endregion

        #region Helpers

        /// <summary>
        /// Lookup table for CalculateTotals: each appointment's price and duration come from the
        /// entry whose UnixTS matches the appointment's UserHairstyle_UnixTS.
        /// </summary>
        List<UserHairstyleModel> list_userhairstyle { get; set; } = new();
        List<AuthUsersExtendModel> list_barber { get; set; } = new();
        List<AppointmentModel> list_appointment { get; set; } = new();
        /// <summary>
        /// Worktime rows for the selected barber and period; their WorkingDuration values sum to
        /// the denominator of TotalPercentage.
        /// </summary>
        public List<WorktimeCompanyModel> list_worktime { get; set; } = new();
        List<HairstyleModel> list_hairstyle { get; set; } = new();
        /// <summary>
        /// The card totals are zeroed and rebuilt on each CalculateTotals run, so they only change
        /// when both period loads succeed.
        /// </summary>
        private int TotalDuration;
        private int TotalAppointment;

        private int TotalWorktimeDuration;
        /// <summary>
        /// Booked minutes as a percent of worked minutes; nothing caps it, so it can exceed 100
        /// when bookings outlast the recorded worktime.
        /// </summary>
        private float TotalPercentage;
        private int TotalPrice;


        /// <summary>
        /// Not read: the progress bar width follows TotalPercentage.
        /// </summary>
        private DashboardOverviewModel stats = new DashboardOverviewModel();
        /// <summary>
        /// Passed as-is to the appointment, worktime and chart loads; LoadByPeriod turns an empty
        /// string back into "0" before any of them run.
        /// </summary>
        private string SelectedBarber = "0";
        private int SelectedPeriod = 30; // 1=Today, 7=Week, 30=Month, 90=Quarter, 365=Year, 0=All

        public class DashboardOverviewModel
        {
            public int CountAppointments { get; set; }
            public decimal TotalMoney { get; set; }
            public int OccupancyPercentage { get; set; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The loads run only on first render and in this order. CalculateTotals looks up prices and
        /// durations in list_userhairstyle, so that list must be filled before LoadByPeriod runs. A
        /// failed load shows a message and leaves the earlier list in place, and the later steps
        /// still run.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Data is loaded once here rather than in OnInitializedAsync, so the first render
            // shows empty lists and zero totals until the loads finish.
            if (firstRender)
            {
                await LoadUserHairstyle();
                await LoadBarber();
                // LoadByPeriod calls LoadOccupancy, which calls CalculateTotals. The totals are
                // therefore recomputed only when both the appointment and worktime loads return a
                // list; otherwise the cards keep their previous values.
                await LoadByPeriod();
                // Runs after LoadByPeriod, so the chart uses the same normalized SelectedBarber
                // value as the totals.
                await LoadCharts();
                // Changes made inside OnAfterRenderAsync do not trigger a render by themselves, so
                // this call is needed to show the loaded totals.
                StateHasChanged();
            }
        }


        /// <summary>
        /// Sums price and duration per appointment, counts appointments, sums worktime and derives
        /// the occupancy percent. Example: two appointments, one matching a hairstyle with duration
        /// 30 and price 20, one with no match; worktime of 120 gives TotalAppointment 2, TotalPrice
        /// 20, TotalDuration 30, TotalPercentage 25, then TotalDuration 150.
        /// </summary>
        private async Task CalculateTotals()
        {
            TotalDuration = 0;
            TotalAppointment = 0;
            TotalPrice = 0;
            TotalWorktimeDuration = 0;

            foreach (AppointmentModel _item in list_appointment)
            {
                // An appointment with no matching UnixTS adds 0 to duration and price but is still
                // counted in TotalAppointment; with duplicate UnixTS entries, only the first one
                // is used.
                int _duration = list_userhairstyle.FirstOrDefault(h => h.UnixTS == _item.UserHairstyle_UnixTS)?.HairstyleDuration ?? 0;
                int _price = list_userhairstyle.FirstOrDefault(h => h.UnixTS == _item.UserHairstyle_UnixTS)?.Price ?? 0;
                TotalPrice += _price;
                TotalDuration += _duration;
                TotalAppointment++;
            }

            foreach (var _item in list_worktime)
            {
                TotalWorktimeDuration += _item.WorkingDuration;
            }

            // The float cast keeps the fraction: without it 30 / 120 would be integer 0. A zero
            // worktime sum gives 0 rather than dividing by zero.
            TotalPercentage = TotalWorktimeDuration > 0
                            ? (float)TotalDuration / TotalWorktimeDuration * 100
                            : 0;

            // Applied after the percentage, so TotalPercentage uses the raw duration sum and only
            // the displayed TotalDuration is scaled.
            TotalDuration = TotalDuration * 5;
        }

        /// <summary>
        /// Loads appointments for the current filters and, on success, continues into
        /// LoadOccupancy. On failure the old list_appointment stays and the worktime load and
        /// totals are skipped.
        /// </summary>
        private async Task LoadByPeriod()
        {
            try
            {
                //Inicijalizacija ukoliko nije selektovan kalendar u prvom dizanju
                if(SelectedBarber == "")
                {
                    SelectedBarber = "0";
                }
                // The result carries either out_list or an error text in out_err; a null list
                // counts as failure even if out_err is empty.
                ReadModel<AppointmentModel> _result = await _appointmentService.LoadByPeriod(SelectedBarber, SelectedPeriod);
                if (_result != null && _result.out_list != null)
                {
                    list_appointment = _result.out_list;
                    await LoadOccupancy();
                }
                else
                {
                    string _desc = _result?.out_err ?? "";
                    // The error text is appended only when present, e.g. out_err "timeout" gives
                    // the translated "An unexpected error occurred. Description: timeout"; a null
                    // result gives the bare message.
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(_desc) ? "" : " " + _appState.T("Description") + ": " + _desc));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown rather than rethrown, so OnAfterRenderAsync still goes on
                // to LoadCharts.
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(ex.Message));
            }
        }

        /// <summary>
        /// Fills the lookup list that CalculateTotals needs; on failure the list stays empty, so
        /// every appointment then adds 0 price and 0 duration.
        /// </summary>
        private async Task LoadUserHairstyle()
        {
            try
            {
                ReadModel<UserHairstyleModel> _result = await _userhairstyleService.Load();
                if (_result != null && _result.out_list != null)
                {
                    list_userhairstyle = _result.out_list;
                }
                else
                {
                    string _desc = _result?.out_err ?? "";
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(_desc) ? "" : " " + _appState.T("Description") + ": " + _desc));
                }
            }
            catch (Exception ex)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(ex.Message));
            }
        }

        private async Task LoadBarber()
        {
            try
            {
                // The barber list comes from a role-based user query; on failure list_barber keeps
                // its previous contents.
                ReadModel<AuthUsersExtendModel> _result = await _authuserextendService.LoadByUserRole();
                if (_result != null && _result.out_list != null)
                {
                    list_barber = _result.out_list;
                }
                else
                {
                    string _desc = _result?.out_err ?? "";
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(_desc) ? "" : " " + _appState.T("Description") + ": " + _desc));
                }
            }
            catch (Exception ex)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(ex.Message));
            }
        }

        /// <summary>
        /// Loads worktime for the same barber and period as the appointments, then recalculates
        /// totals from both lists, so it must run after list_appointment is set.
        /// </summary>
        private async Task LoadOccupancy()
        {
            try
            {
                ReadModel<WorktimeCompanyModel> _result = await _worktimeCompanyService.LoadByPeriod(SelectedBarber, SelectedPeriod);
                if (_result != null && _result.out_list != null)
                {
                    list_worktime = _result.out_list;
                    // Only reached on success; on failure the previous list_worktime and the
                    // previous totals are kept.
                    await CalculateTotals();
                }
                else
                {
                    string _desc = _result?.out_err ?? "";
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(_desc) ? "" : " " + _appState.T("Description") + ": " + _desc));
                }
            }
            catch (Exception ex)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(ex.Message));
            }
        }

        /// <summary>
        /// Fetches per-hairstyle counts for the current filters and hands them to GenerateCharts,
        /// then re-renders so the chart appears.
        /// </summary>
        protected async Task LoadCharts()
        {
            try
            {
                ReadModel<ChartHairstyleModel> result_ChartHairstyle = await _appointmentService.LoadChartHairstyle(SelectedBarber, SelectedPeriod);
                // A non-empty out_err counts as failure even when a list came back. After the
                // message, execution still continues to GenerateCharts, which skips chart building
                // when the list is null.
                if (result_ChartHairstyle == null || result_ChartHairstyle.out_list == null || !string.IsNullOrEmpty(result_ChartHairstyle.out_err))
                {
                    // A null result gives an empty description, so the message carries no detail
                    // part.
                    string? _desc = result_ChartHairstyle != null ? result_ChartHairstyle.out_err : string.Empty;
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(_appState.T("An unexpected error occurred."
                        + (string.IsNullOrEmpty(_desc) ? "" : " " + _appState.T("Descrition") + ": " + _desc

                    ))));
                }
                ReadModel<ChartHairstyleModel> result_ChartHairstyle2 = new();
                await GenerateCharts(result_ChartHairstyle, result_ChartHairstyle2);
                // Runs even when the load reported an error, so the component re-renders with
                // whatever chart config it already had.
                StateHasChanged();
            }
            catch (Exception ex)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
            }
        }


        /// <summary>
        /// Null until the first successful GenerateCharts; after that the same object is kept and
        /// updated in place so the chart keeps one config across reloads.
        /// </summary>
        private P11ChartConfig? _configChartCountOfOrder;
        /// <summary>
        /// Builds the bar chart config on first call, then replaces only labels and data on later
        /// calls; the styles and options below are set again on every call.
        /// </summary>
        protected async Task GenerateCharts(ReadModel<ChartHairstyleModel> result_ChartHairstyle, ReadModel<ChartHairstyleModel> result_Chart2)
        {
            try
            {
                // Data preparation
                if (result_ChartHairstyle != null && result_ChartHairstyle.out_list != null)
                {
                    // Sort ascending by value to make the bar chart cleaner
                    var _chartCountOfOrder = result_ChartHairstyle.out_list
                        .OrderBy(x => x.Int__TotalHairstyle)
                        .ToList();

                    // Labels and values are taken from the same sorted list, so they stay
                    // index-aligned; e.g. A with 3 and B with 1 give labels [B, A] and values [1,
                    // 3].
                    var categories = _chartCountOfOrder.Select(x => x.DisplayName).ToList();
                    var values = _chartCountOfOrder.Select(x => x.Int__TotalHairstyle).ToList();

                    // Both lists come from ToList and are never null here, so this branch always
                    // runs and the config is always non-null for the styling below.
                    if (categories != null && values != null)
                    {
                        if (_configChartCountOfOrder == null)
                        {
                            // The dataset styles below are applied after creation, on top of
                            // whatever the factory sets up from the given colour.
                            _configChartCountOfOrder = p11.UI.Services.P11ChartService.CreateQuickBar(_appState.T("Number of appointments"), categories, values, "rgba(212, 163, 115, 0.15)");
                        }
                        else
                        {
                            // The in-place update relies on the existing config already holding a
                            // first dataset at index 0.
                            _configChartCountOfOrder.Data.Labels = categories;
                            _configChartCountOfOrder.Data.Datasets[0].Data = values;
                        }
                    }


                    // Theming: primary color bars and rounded edges
                    if (_configChartCountOfOrder.Data.Datasets.Count > 0)
                    {
                        // Only the first dataset is styled; the chart is built with a single
                        // series of counts.
                        var dataset = _configChartCountOfOrder.Data.Datasets[0];

                        // The copper/gold primary color for the bars
                        dataset.SetStyle("backgroundColor", "#D4A373");
                        // A darker border than the fill keeps bar edges visible against the faint
                        // background grid.
                        dataset.SetStyle("borderColor", "#B08151");
                        dataset.SetStyle("borderWidth", 1);

                        // Highlight on hover with a brighter/lighter tone or dark slate
                        dataset.SetStyle("hoverBackgroundColor", "#C29262");
                        // On hover the bar gets a white, thicker border so the hovered bar stands
                        // out from its neighbours.
                        dataset.SetStyle("hoverBorderColor", "#ffffff");
                        dataset.SetStyle("hoverBorderWidth", 2);

                        // Rounded like the stylesheet's fields
                        dataset.SetStyle("borderRadius", 4);
                    }

                    // Theming: faint grid lines for dark mode
                    _configChartCountOfOrder.SetOption("scales.y.grid.color", "rgba(255, 255, 255, 0.08)"); // Very faint
                    // Grid lines stay, but the axis border line on the y side is hidden.
                    _configChartCountOfOrder.SetOption("scales.y.grid.drawBorder", false);

                    // Make Y-axis steps whole numbers since it's a count
                    _configChartCountOfOrder.SetOption("scales.y.ticks.precision", 0);
                    // Together with precision 0, a step of 1 keeps ticks on whole counts such as
                    // 0, 1, 2 rather than 0.5.
                    _configChartCountOfOrder.SetOption("scales.y.ticks.stepSize", 1);
                    _configChartCountOfOrder.SetOption("scales.y.beginAtZero", true);

                    _configChartCountOfOrder.SetOption("responsive", true);
                    // With maintainAspectRatio off, the chart takes its height from its container
                    // instead of from its width.
                    _configChartCountOfOrder.SetOption("maintainAspectRatio", false);
                    // The animation length is in milliseconds, so bars animate over one second on
                    // each update.
                    _configChartCountOfOrder.SetOption("animation.duration", 1000);

                    // Theming: labels and axis text
                    _configChartCountOfOrder.SetOption("scales.x.ticks.color", "#a0aec0");
                    _configChartCountOfOrder.SetOption("scales.x.ticks.font.size", 12);
                    // Vertical grid lines are hidden; only the horizontal ones from the y axis
                    // stay.
                    _configChartCountOfOrder.SetOption("scales.x.grid.display", false);


                    _configChartCountOfOrder.SetOption("scales.y.ticks.color", "#a0aec0");
                    _configChartCountOfOrder.SetOption("scales.y.beginAtZero", true);

                    // Clean up Grid lines for Dark Mode (faint white lines)
                    _configChartCountOfOrder.SetOption("scales.y.grid.color", "rgba(255, 255, 255, 0.05)");
                    _configChartCountOfOrder.SetOption("scales.y.grid.lineWidth", 1);

                    // Theming: legend and tooltips
                    _configChartCountOfOrder.SetOption("plugins.legend.display", true);
                    _configChartCountOfOrder.SetOption("plugins.legend.position", "top");
                    // White legend text is meant for the dark background used by the rest of the
                    // theme.
                    _configChartCountOfOrder.SetOption("plugins.legend.labels.color", "#ffffff");
                    _configChartCountOfOrder.SetOption("plugins.legend.labels.font.size", 14);
                    _configChartCountOfOrder.SetOption("plugins.legend.labels.usePointStyle", true);

                    // Tooltip styling to match:
                    _configChartCountOfOrder.SetOption("plugins.tooltip.backgroundColor", "#1A242F");
                    // The tooltip title uses the same copper tone as the bars so the hovered
                    // category matches its bar.
                    _configChartCountOfOrder.SetOption("plugins.tooltip.titleColor", "#D4A373");
                    _configChartCountOfOrder.SetOption("plugins.tooltip.titleFont.size", 14);
                    _configChartCountOfOrder.SetOption("plugins.tooltip.bodyColor", "#ffffff");
                    _configChartCountOfOrder.SetOption("plugins.tooltip.borderColor", "rgba(255, 255, 255, 0.2)");
                    _configChartCountOfOrder.SetOption("plugins.tooltip.borderWidth", 1);
                    _configChartCountOfOrder.SetOption("plugins.tooltip.padding", 12);
                    _configChartCountOfOrder.SetOption("plugins.tooltip.cornerRadius", 8);
                }
            }
            catch (Exception ex)
            {
                // Exceptions during chart setup are caught here, so LoadCharts still goes on to
                // call StateHasChanged afterwards.
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error has occurred. Please contact support.") + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message));
            }
        }
        #endregion
    }
}
