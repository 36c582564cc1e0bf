/*
 * Lets staff edit a barber's weekly working blocks and copy them onto one or more weeks. The page
 * first loads every staff member into a select. Picking one loads all worktime rows, keeps that
 * barber's rows in _stored, and projects the current week's rows into _week for WeeklyTimeSlots.
 * On save, each day of the chosen weeks loses its old rows from _stored and receives the edited
 * blocks of the same weekday. The page then reloads the week and reports the first error or a
 * success toast.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using p11.UI;
using p11.UI.Services;
using pE.DbApp.Models;
using pE.Pages;
using pE.Utility;
using Shared.Services.Db;

namespace Shared.Pages
{
    /// <summary>
    /// The working hours of a barber: his week as it is stored, edited in WeeklyTimeSlots and saved
    /// as worktime records onto the weeks chosen there.
    /// </summary>
    [Route("/workinghours")]
    public class WorkingHours : NativePage
    {
        /// <summary>
        /// Reads staff members, filtered by user role.
        /// </summary>
        [Inject] private AuthUsersExtend _staff { get; set; } = null!;
        /// <summary>
        /// Loads, deletes and saves worktime rows.
        /// </summary>
        [Inject] private WorktimeCompany _worktime { get; set; } = null!;
        [Inject] private IMessageBoxService _messageBoxService { get; set; } = null!;
        [Inject] private IToastService _toastService { get; set; } = null!;

        /// <summary>
        /// Filled once in OnInitializedAsync; a null out_list becomes an empty list.
        /// </summary>
        private List<AuthUsersExtendModel> _barbers = new();
        /// <summary>
        /// The UnixTS of the picked barber; empty means none is picked and WeeklyTimeSlots is not
        /// rendered.
        /// </summary>
        private string _barber = "";
        /// <summary>
        /// All stored rows of the picked barber on any date; SaveAsync looks here for the rows it
        /// must delete.
        /// </summary>
        private List<WorktimeCompanyModel> _stored = new();
        /// <summary>
        /// Only the rows that fall in the current Monday-to-Sunday week, as blocks for
        /// WeeklyTimeSlots.
        /// </summary>
        private List<TimeSlotsModel> _week = new();
        /// <summary>
        /// Computed once when the page is created, so a page left open past Sunday keeps editing
        /// the week it started in.
        /// </summary>
        private readonly DateTime _monday = MondayOf(DateTime.Today);

        protected override string Title => "Working hours";

        /// <summary>
        /// The radio texts are translated labels, and SaveAsync compares the returned RadioValue
        /// against these same strings, so both sides must use the same translation.
        /// </summary>
        private string ThisWeek => _appState.T("This week");
        private string NextFourWeeks => _appState.T("Next 4 weeks");
        private string ChosenWeeks => _appState.T("Chosen weeks");

        protected override async Task OnInitializedAsync()
        {
            _barbers = (await _staff.LoadByUserRole()).out_list ?? new();
        }

        protected override void BuildBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<P11Select<AuthUsersExtendModel, string>>(0);
            builder.AddComponentParameter(1, "Items", _barbers);
            // The select's value is the barber's UnixTS, which LoadWeekAsync then matches against
            // AuthUsersExtend_UnixTS.
            builder.AddComponentParameter(2, "ItemValueExpression", (Expression<Func<AuthUsersExtendModel, string>>)(b => b.UnixTS));
            builder.AddComponentParameter(3, "ItemTextExpression", (Expression<Func<AuthUsersExtendModel, string>>)(b => b.DisplayName));
            builder.AddComponentParameter(4, "PlaceholderText", _appState.T("Barber"));
            builder.AddComponentParameter(5, "Value", _barber);
            // No receiver: the page renders once, when the week is loaded, since WeeklyTimeSlots
            // imports its ImportList again on every parameter set.
            builder.AddComponentParameter(6, "ValueChanged", new EventCallback<string>(null, (Func<string, Task>)LoadWeekAsync));
            builder.CloseComponent();

            if (_barber.Length > 0)
            {
                builder.OpenComponent<WeeklyTimeSlots>(7);
                // Keying by barber makes Blazor create a fresh WeeklyTimeSlots when the barber
                // changes, instead of reusing the old one's inner state.
                builder.SetKey(_barber);
                builder.AddComponentParameter(8, "ImportList", _week);
                builder.AddComponentParameter(9, "Radios", new List<string> { ThisWeek, NextFourWeeks });
                builder.AddComponentParameter(10, "RadioValue", ThisWeek);
                builder.AddComponentParameter(11, "RadioCustomerText", ChosenWeeks);
                builder.AddComponentParameter(12, "IsOpenButtonHidden", true);
                builder.AddComponentParameter(13, "IsModalHidden", true);
                builder.AddComponentParameter(14, "Visible", true);
                builder.AddComponentParameter(15, "OnClickSave", EventCallback.Factory.Create<SaveResultEventArgsModel>(this, SaveAsync));
                // Cancel throws away the edits by reloading the barber's stored week.
                builder.AddComponentParameter(16, "OnClickCancel", EventCallback.Factory.Create(this, () => LoadWeekAsync(_barber)));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The barber's stored blocks of the current week. Both are set together after the load, so WeeklyTimeSlots gets the week in one parameter set.
        /// </summary>
        private async Task LoadWeekAsync(string barber)
        {
            // Loads every worktime row and filters by barber in memory.
            var loaded = await _worktime.Load();
            // A null barber becomes empty, which hides the editor.
            _barber = barber ?? "";
            _stored = (loaded.out_list ?? new()).Where(w => w.AuthUsersExtend_UnixTS == _barber).ToList();
            // The week is the half-open range [Monday, next Monday).
            _week = _stored.Where(w => w.RecordDate >= _monday && w.RecordDate < _monday.AddDays(7))
                .Select(w => new TimeSlotsModel { RecordDate = w.RecordDate, WorkingStart = w.WorkingStart, WorkingDuration = w.WorkingDuration })
                .ToList();
            // This is the render that shows the week after a pick, since the select callback has
            // no receiver to re-render the page.
            StateHasChanged();
        }

        /// <summary>
        /// Every day of each chosen week gets the blocks of its weekday; the blocks stored there
        /// before are removed, so a day without blocks is a day off.
        /// </summary>
        private async Task SaveAsync(SaveResultEventArgsModel result)
        {
            // For example, "Next 4 weeks" yields _monday plus 0, 7, 14 and 21 days. "Chosen weeks"
            // without WeekFrom, like any other value, falls back to this week alone. A missing
            // WeekTo means one week.
            List<DateTime> mondays = result.RadioValue == NextFourWeeks ? Enumerable.Range(0, 4).Select(w => _monday.AddDays(7 * w)).ToList()
                : result.RadioValue == ChosenWeeks && result.WeekFrom.HasValue ? Weeks(result.WeekFrom.Value, result.WeekTo ?? result.WeekFrom.Value)
                : new List<DateTime> { _monday };
            var errors = new List<string>();
            // Enumerates each day, Monday to Sunday, of each selected week.
            foreach (DateTime day in mondays.SelectMany(monday => Enumerable.Range(0, 7).Select(d => monday.AddDays(d))))
            {
                // Old rows are deleted only if they are in _stored, that is, rows loaded for this
                // barber.
                foreach (var old in _stored.Where(w => w.RecordDate.Date == day))
                    errors.Add((await _worktime.Delete(old)).out_err);
                // A block dated on a Tuesday is copied to every Tuesday in the selected weeks. A
                // block with no RecordDate matches no day and is skipped.
                foreach (var block in result.TimeSlots.Where(b => b.RecordDate?.DayOfWeek == day.DayOfWeek))
                    errors.Add((await _worktime.Save(new WorktimeCompanyModel { RecordDate = day, AuthUsersExtend_UnixTS = _barber, WorkingStart = block.WorkingStart, WorkingDuration = block.WorkingDuration })).out_err);
            }

            // Reloads before reporting, so the editor shows what is stored after this save,
            // including any partial writes.
            await LoadWeekAsync(_barber);
            // Null or empty out_err counts as success; only the first real error is shown.
            string? error = errors.FirstOrDefault(e => !string.IsNullOrEmpty(e));
            if (error != null)
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Appl.DefaultErrorText) + " " + error);
            else
                await _toastService.ShowSuccessAsync(_appState.T("The working hours are saved."), _appState.T("Working hours"));
        }

        private static List<DateTime> Weeks(DateTime from, DateTime to)
        {
            var mondays = new List<DateTime>();
            // Starts at the Monday on or before from and includes to's own week. For example, a
            // Wednesday from and a to five days later give two Mondays. If to is before that
            // Monday, the list is empty and nothing is written.
            for (DateTime monday = MondayOf(from); monday <= to.Date; monday = monday.AddDays(7)) mondays.Add(monday);
            return mondays;
        }

        /// <summary>
        /// DayOfWeek counts Sunday as 0, so (d+6)%7 gives the days since Monday. Monday gives 0,
        /// and Sunday gives 6, which steps back to the previous Monday.
        /// </summary>
        private static DateTime MondayOf(DateTime day) => day.Date.AddDays(-(((int)day.DayOfWeek + 6) % 7));
    }
}
