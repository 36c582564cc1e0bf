/*
 * A Blazor component edits a weekly working-time plan. Each day is a row of hour buttons, and each
 * hour holds twelve on/off five-minute segments stored as a bool array. Generating or importing
 * fills the shared Days list: GenerateDays builds seven consecutive days with one button per hour
 * between the opening and closing hour, and TransformTimeSlotsToDays maps incoming start/duration
 * blocks, counted in slots of a 288-slot day, back onto those buttons. Segment edits go through a
 * per-day working copy, are stored only on accept, and then CalculateWorkingInfo rebuilds the
 * day's badges. Saving runs TransformDaysToTimeSlots the other way and hands the blocks to
 * OnClickSave.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using p11.UI;
using p11.UI.Services;
using pE.Services.AppState;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace pE.Pages
{
    /// <summary>
    /// Rendering reads Days and SelectedHoursPerDay directly, so every handler changes them in
    /// place and the render after the event shows the result. The only copies of the week are the
    /// per-day edit buffer and the clones made while saving and importing.
    /// </summary>
    public class WeeklyTimeSlots : ComponentBase
    {
        /// <summary>
        /// Slots in a day: 24 hours × 12 segments of 5 minutes = 288. Slot n lies in hour n / 12 at
        /// segment n % 12, e.g. slot 102 is hour 8, segment 6, the 08:30–08:35 segment.
        /// </summary>
        private const int totalSlotsPerDay = 288;

        #region params
        [Parameter]
        public List<TimeSlotsModel> ImportList { get; set; }
        [Parameter]
        public List<string> Radios { get; set; } = new List<string>();
        [Parameter]
        public string RadioValue { get; set; } = string.Empty;
        [Parameter]
        public string RadioCustomerText { get; set; } = string.Empty;
        [Parameter]
        public string CssClassButton { get; set; } = "";
        /// <summary>
        /// Minutes per segment. Each hour still has exactly 12 segments; this value only enters the
        /// aria labels and the minute arithmetic in CalculateWorkingInfo, where 12 segments × 5
        /// make the 60 minutes of an hour.
        /// </summary>
        [Parameter]
        public int TimeSlot { get; set; } = 5;
        /// <summary>
        /// Pixel width of each hour button column in a day card; the trailing closing-hour column
        /// has a fixed 70px.
        /// </summary>
        [Parameter]
        public int ButtonWidth { get; set; } = 65;
        /// <summary>
        /// Text of the open button; a blank value gets a default in OnParametersSetAsync.
        /// </summary>
        [Parameter]
        public string OpenButtonText { get; set; } = string.Empty;
        /// <summary>
        /// Modal header text; a blank value gets a default in OnParametersSetAsync.
        /// </summary>
        [Parameter]
        public string ModalTitle { get; set; } = string.Empty;
        #endregion

        #region props
        /// <summary>
        /// Options for the opening-hour select, filled once in OnInitializedAsync with 25 entries
        /// whose Id is the hour 0 to 24.
        /// </summary>
        private List<HoursModel> HoursFrom = new();
        /// <summary>
        /// Same 25 entries as HoursFrom, held in a separate list for the closing-hour select.
        /// </summary>
        private List<HoursModel> HoursUntil = new();
        /// <summary>
        /// Opening and closing hour picked in the selects. GenerateDays and ChangeDay read it to
        /// size the button rows, an import overwrites it, and CalculateWorkingInfo and the trailing
        /// column of each day read SelectedCloseHours.
        /// </summary>
        private SelectedHoursPerDayModel SelectedHoursPerDay = new();
        /// <summary>
        /// The week being edited. It starts empty, so until Generate or an import fills it only the
        /// hour configurator renders and the accordion with save and cancel stays hidden.
        /// </summary>
        private List<DayModel> Days = new();
        /// <summary>
        /// Holds the last imported list for the ReferenceEquals check in OnParametersSetAsync; a
        /// new list instance with equal content is imported again.
        /// </summary>
        private List<TimeSlotsModel>? _importedList;
        /// <summary>
        /// Week range from the pickers; it does not influence which dates Days holds and is only
        /// shown and passed on in OnSave.
        /// </summary>
        private DateTime? WeekPickerFrom { get; set; }
        private DateTime? WeekPickerTo { get; set; }
        /// <summary>
        /// Modal id, created once per component instance so it stays the same across renders.
        /// </summary>
        private Guid _idGuid = Guid.NewGuid();
        [Inject]
        private IAppStateBase _appState { get; set; }
        [Inject]
        private IMessageBoxService _messageBoxService { get; set; }
        #endregion
        /// <summary>
        /// Two parts render independently: the open button unless IsOpenButtonHidden, and, while
        /// Visible, the form from CreatedForm, either inline when IsModalHidden or inside a
        /// P11Modal.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (!IsOpenButtonHidden)
            {
            __builder.OpenComponent<p11.UI.P11Button>(0);
            __builder.AddComponentParameter(1, "CssClass", (object?)(CssClassButton));
            __builder.AddComponentParameter(2, "Text", (object?)(OpenButtonText));
            __builder.AddComponentParameter(3, "OnClick", (object?)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                        () => 
                        {
                            // Sets the parameter from inside the component to open the form; a
                            // parent render that passes Visible again replaces this value.
                            Visible = true;
                            return;
                        }
                        ))!);
            __builder.CloseComponent();
                        }
            // While Visible is false no form is rendered, but Days stays in memory, so reopening
            // shows the same week with its edits.
            if (Visible)
            {
                // Inline mode has no modal close button, and nothing else in the component sets
                // Visible back to false, so closing the inline form is left to the parent.
                if (IsModalHidden)
                    { __builder.AddContent(4, CreatedForm()); }
                else
                {
                
                    __builder.OpenComponent<p11.UI.P11Modal>(5);
                    __builder.AddComponentParameter(6, "Id", (object?)(_idGuid));
                    // Points at the h5 that HeaderContent renders with the same id.
                    __builder.AddComponentParameter(7, "AriaLabelledby", (object?)("modalTitleLogin")!);
                    __builder.AddComponentParameter(8, "ShowDevelopmentErrors", (object?)(true)!);
                    __builder.AddComponentParameter(9, "Size", (object?)(p11.UI.Size.Lg));
                    __builder.AddComponentParameter(10, "ShowCloseButton", (object?)(true)!);
                    __builder.AddComponentParameter(11, "Visible", (object?)(Visible));
                    // Two-way binding: closing the modal writes false into Visible, so the next
                    // render drops the modal from the tree.
                    __builder.AddComponentParameter(12, "VisibleChanged", (object?)(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Visible = __value, Visible)))!);
                    __builder.AddAttribute(13, "HeaderContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                    {
            __builder2.OpenElement(14, "h5");
            __builder2.AddAttribute(15, "id", ("modalTitleLogin")!);
            __builder2.AddAttribute(16, "class", ("modal-title")!);
            __builder2.AddContent(17, ModalTitle);
            __builder2.CloseElement();
                    }));
                    __builder.AddAttribute(18, "BodyContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                    {
                        // Same fragment as in the inline case, so both modes share one form and
                        // one set of state.
                        __builder2.AddContent(19, CreatedForm());
                    }));
                
                    __builder.CloseComponent();
                }
            }
        }
        /// <summary>
        /// Built as a RenderFragment so BuildRenderTree can place it inline or in the modal body.
        /// From top to bottom it renders the accordion with import options and save/cancel, the
        /// default-week configurator, and one card per day with its hour buttons and, for the hour
        /// being edited, the 12-segment panel. Event lambdas capture itemDay and itemButtons, so
        /// each handler acts on its own day and hour.
        /// </summary>
        private RenderFragment CreatedForm() => __builder =>
        {
            // P11UI Accordion Komponente
            if (Days != null && Days.Count > 0)
            {
                // Save and cancel live in this accordion, so saving is only possible once Generate
                // or an import has produced days.
                __builder.OpenComponent<P11AccordionNative>(20);
                __builder.AddComponentParameter(21, "HeaderBackgroundVariant", (object?)(BackgroundVariant.Light));
                __builder.AddComponentParameter(22, "AutoTextColor", (object?)(true)!);
                __builder.AddAttribute(23, "Title", (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenElement(24, "span");
                    __builder2.AddContent(25, _appState.T("Open the data management settings"));
                    __builder2.CloseElement();
                }));
                __builder.AddAttribute(26, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenElement(27, "div");
                    __builder2.AddAttribute(28, "class", "row");
                    // Einlese-Optionen
                    __builder2.OpenElement(29, "div");
                    __builder2.AddAttribute(30, "class", "col-12 col-md-8 border-end pe-4");
                    // Week pickers appear only for the customer option or when no option is chosen
                    // yet. Choosing one of the Radios hides them, but WeekPickerFrom and
                    // WeekPickerTo keep their values and still go out with the save.
                    if (string.IsNullOrEmpty(RadioValue) || RadioValue == RadioCustomerText)
                    {
                        __builder2.OpenElement(31, "h6");
                        __builder2.AddAttribute(32, "class", "mb-3 text-primary");
                        __builder2.AddContent(33, _appState.T("Manual week selection"));
                        __builder2.CloseElement();
                        __builder2.OpenElement(35, "div");
                        __builder2.AddAttribute(36, "class", "row mb-4");
                        __builder2.OpenElement(37, "div");
                        __builder2.AddAttribute(38, "class", "col-6");
                        __builder2.OpenComponent<P11WeekPicker>(39);
                        __builder2.AddComponentParameter(40, "Value", (object?)(WeekPickerFrom));
                        __builder2.AddComponentParameter(41, "ValueChanged", (object?)(EventCallback.Factory.Create<DateTime?>(this, (DateTime? newWeek) => WeekPickerFrom = newWeek))!);
                        __builder2.AddComponentParameter(42, "Label", (object?)(_appState.T("From week"))!);
                        __builder2.AddComponentParameter(43, "Description", (object?)(_appState.T("Insert working hours from week"))!);
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                        __builder2.OpenElement(45, "div");
                        __builder2.AddAttribute(46, "class", "col-6");
                        __builder2.OpenComponent<P11WeekPicker>(47);
                        __builder2.AddComponentParameter(48, "Value", (object?)(WeekPickerTo));
                        __builder2.AddComponentParameter(49, "ValueChanged", (object?)(EventCallback.Factory.Create<DateTime?>(this, (DateTime? newWeek) => WeekPickerTo = newWeek))!);
                        __builder2.AddComponentParameter(50, "Label", (object?)(_appState.T("To week"))!);
                        __builder2.AddComponentParameter(51, "Description", (object?)(_appState.T("Insert working hours until week"))!);
                        __builder2.CloseComponent();
                        __builder2.CloseElement();
                        __builder2.CloseElement();
                    }
                    __builder2.OpenElement(52, "h6");
                    __builder2.AddAttribute(53, "class", "mt-4 mb-3 text-primary");
                    __builder2.AddContent(54, _appState.T("Quick selection"));
                    __builder2.CloseElement();
                    // The radio value is bound two-way; changing it re-renders the form and
                    // toggles the week pickers above.
                    __builder2.OpenComponent<P11Radio<string>>(56);
                    __builder2.AddComponentParameter(57, "Name", (object?)("CSVdelimiterRadio")!);
                    __builder2.AddComponentParameter(58, "CssClass", (object?)("mb-3")!);
                    __builder2.AddComponentParameter(59, "Value", (object?)(RadioValue));
                    __builder2.AddComponentParameter(60, "ValueChanged", (object?)(EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => RadioValue = __value, RadioValue)))!);
                    __builder2.AddAttribute(61, "ChildContent", (RenderFragment)((__builder3) =>
                    {
                        __builder3.OpenElement(62, "div");
                        __builder3.AddAttribute(63, "class", "d-flex flex-wrap gap-3");
                        // The customer option always comes first, ahead of the caller's Radios; if
                        // Radios also contains that text, two options share one value.
                        __builder3.OpenComponent<P11RadioOption<string>>(64);
                        __builder3.AddComponentParameter(65, "Value", (object?)(RadioCustomerText));
                        __builder3.AddComponentParameter(66, "IconPosition", (object?)(IconPosition.Left));
                        __builder3.AddComponentParameter(67, "Text", (object?)(RadioCustomerText));
                        __builder3.CloseComponent();
                        foreach (var item in Radios)
                        {
                            __builder3.OpenComponent<P11RadioOption<string>>(68);
                            __builder3.AddComponentParameter(69, "Value", (object?)(item));
                            __builder3.AddComponentParameter(70, "IconPosition", (object?)(IconPosition.Left));
                            __builder3.AddComponentParameter(71, "Text", (object?)(item));
                            __builder3.CloseComponent();
                        }
                        __builder3.CloseElement();
                    }));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();

                    // Aktionen
                    __builder2.OpenElement(73, "div");
                    __builder2.AddAttribute(74, "class", "col-12 col-md-4 d-flex flex-column justify-content-start align-items-center pt-3 pt-md-5");
                    __builder2.OpenComponent<P11Button>(75);
                    __builder2.AddComponentParameter(76, "Text", (object?)(_appState.T("Save week"))!);
                    __builder2.AddComponentParameter(77, "CssClass", (object?)("w-100 mb-2")!);
                    // OnSave builds the blocks from Days at the moment of the click.
                    __builder2.AddComponentParameter(78, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, OnSave))!);
                    __builder2.CloseComponent();
                    __builder2.OpenComponent<P11Button>(80);
                    __builder2.AddComponentParameter(81, "Text", (object?)(_appState.T("Cancel week"))!);
                    __builder2.AddComponentParameter(82, "CssClass", (object?)("w-100")!);
                    // Cancel only forwards the click to the parent; Days and the modal stay as
                    // they are.
                    __builder2.AddComponentParameter(83, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel))!);
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                }));
                __builder.CloseComponent();
            }

            // Weekly Configurator
            __builder.OpenElement(84, "div");
            __builder.AddAttribute(85, "class", "card shadow-sm my-4");
            __builder.OpenElement(86, "div");
            __builder.AddAttribute(87, "class", "card-header bg-light");
            __builder.OpenElement(88, "h6");
            __builder.AddAttribute(89, "class", "mb-0");
            __builder.AddContent(90, _appState.T("Default setting for the week (Mon-Sun)"));
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.OpenElement(92, "div");
            __builder.AddAttribute(93, "class", "card-body");
            __builder.OpenElement(94, "div");
            __builder.AddAttribute(95, "class", "row align-items-end");

            __builder.OpenElement(96, "div");
            __builder.AddAttribute(97, "class", "col-12 col-md-2 mb-3 mb-md-0");
            __builder.OpenElement(98, "label");
            __builder.AddAttribute(99, "class", "form-label fw-bold");
            __builder.AddContent(100, _appState.T("Hours"));
            __builder.CloseElement();
            // The selects bind the hour number (HoursModel.Id), not its label, so
            // SelectedOpenHours receives 0 to 24 directly. A new value changes the days only after
            // Generate or Change is clicked.
            __builder.OpenComponent<P11Select<HoursModel, int>>(102);
            __builder.AddComponentParameter(103, "Items", (object?)(HoursFrom));
            __builder.AddComponentParameter(104, "ItemValueExpression", (object?)((Expression<Func<HoursModel, int>>)(p => p.Id))!);
            __builder.AddComponentParameter(105, "ItemTextExpression", (object?)((Expression<Func<HoursModel, string>>)(p => p.Hour))!);
            __builder.AddComponentParameter(106, "PlaceholderText", (object?)("--" + _appState.T("Opening hour") + "--")!);
            __builder.AddComponentParameter(107, "AriaLabel", (object?)(_appState.T("Opening hour"))!);
            __builder.AddComponentParameter(108, "Value", (object?)(SelectedHoursPerDay.SelectedOpenHours));
            __builder.AddComponentParameter(109, "ValueChanged", (object?)(EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => SelectedHoursPerDay.SelectedOpenHours = __value, SelectedHoursPerDay.SelectedOpenHours)))!);
            __builder.AddComponentParameter(110, "ValueExpression", (object?)((Expression<Func<int>>)(() => SelectedHoursPerDay.SelectedOpenHours))!);
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.OpenElement(112, "div");
            __builder.AddAttribute(113, "class", "col-12 col-md-2 mb-3 mb-md-0");
            // A closing hour below the opening hour still works, because GenerateButtonsPerDay
            // starts from the smaller of the two.
            __builder.OpenComponent<P11Select<HoursModel, int>>(114);
            __builder.AddComponentParameter(115, "Items", (object?)(HoursUntil));
            __builder.AddComponentParameter(116, "ItemValueExpression", (object?)((Expression<Func<HoursModel, int>>)(p => p.Id))!);
            __builder.AddComponentParameter(117, "ItemTextExpression", (object?)((Expression<Func<HoursModel, string>>)(p => p.Hour))!);
            __builder.AddComponentParameter(118, "PlaceholderText", (object?)("--" + _appState.T("Closing hour") + "--")!);
            __builder.AddComponentParameter(119, "AriaLabel", (object?)(_appState.T("Closing hour"))!);
            __builder.AddComponentParameter(120, "Value", (object?)(SelectedHoursPerDay.SelectedCloseHours));
            __builder.AddComponentParameter(121, "ValueChanged", (object?)(EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => SelectedHoursPerDay.SelectedCloseHours = __value, SelectedHoursPerDay.SelectedCloseHours)))!);
            __builder.AddComponentParameter(122, "ValueExpression", (object?)((Expression<Func<int>>)(() => SelectedHoursPerDay.SelectedCloseHours))!);
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.OpenElement(124, "div");
            __builder.AddAttribute(125, "class", "col-12 col-md-3 mb-2 mb-md-0");
            __builder.OpenComponent<P11Button>(126);
            __builder.AddComponentParameter(127, "Text", (object?)(_appState.T("Generate"))!);
            __builder.AddComponentParameter(128, "IconClass", (object?)("bi bi-gear")!);
            // Generate rebuilds all seven days with fresh, fully active hours, and asks first when
            // any segment is switched off.
            __builder.AddComponentParameter(129, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, async () => await GenerateDays(Days, SelectedHoursPerDay)))!);
            __builder.AddComponentParameter(130, "ButtonVariant", (object?)(ButtonVariant.Primary));
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.OpenElement(132, "div");
            __builder.AddAttribute(133, "class", "col-12 col-md-3");
            __builder.OpenComponent<P11Button>(134);
            __builder.AddComponentParameter(135, "Text", (object?)(_appState.T("Change"))!);
            __builder.AddComponentParameter(136, "IconClass", (object?)("bi bi-pencil-square")!);
            // Change keeps the days and the segment edits of hours that stay in range. It only
            // adds and drops hour buttons to fit the new range, and it does not ask first.
            __builder.AddComponentParameter(137, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, async () => await ChangeDay(Days, SelectedHoursPerDay)))!);
            __builder.AddComponentParameter(138, "ButtonVariant", (object?)(ButtonVariant.Dark));
            __builder.CloseComponent();
            __builder.CloseElement();

            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();

            // Days
            __builder.OpenElement(139, "div");
            __builder.AddAttribute(140, "class", "jaltetor-weekly-time-slots");
            if (Days != null)
            {
                // One card per day in the order of Days, which is the weekday order GenerateDays
                // produced.
                foreach (var itemDay in Days)
                {
                    __builder.OpenElement(141, "div");
                    __builder.AddAttribute(142, "class", "card mb-3 border-primary");
                    __builder.AddAttribute(143, "id", "card_montag");
                    // Header
                    __builder.OpenElement(144, "div");
                    __builder.AddAttribute(145, "class", "card-header bg-light py-2");
                    __builder.OpenElement(146, "div");
                    __builder.AddAttribute(147, "class", "d-flex align-items-center justify-content-between");
                    // Check + Label
                    __builder.OpenElement(148, "div");
                    __builder.AddAttribute(149, "class", "d-flex align-items-center");
                    __builder.OpenElement(150, "div");
                    __builder.AddAttribute(151, "class", "form-check me-3");
                    __builder.OpenComponent<P11Checkbox<bool>>(152);
                    // Bound to the day's own flag, which GenerateDays sets true and an import sets
                    // only for weekdays that have data.
                    __builder.AddComponentParameter(153, "Checked", (object?)(itemDay.IsSelectedDay));
                    // Unchecking a day resets every hour to fully active, clears the edit flag on
                    // its buttons, which also closes an open segment panel, and empties the
                    // badges. Checking the day again does not rebuild the badges; they come back
                    // the next time CalculateWorkingInfo runs for the day, for example after an
                    // accept or Change.
                    __builder.AddComponentParameter(154, "CheckedChanged", (object?)(EventCallback.Factory.Create<bool>(this, async (bool val) =>
                    {
                        itemDay.IsSelectedDay = val;
                        if (!itemDay.IsSelectedDay && itemDay.List_ButtonsPerDay != null)
                        {
                            // One all-true array is assigned to every button of the day; the
                            // accept handler later replaces SlotStatus with its own clone instead
                            // of writing into it.
                            var res = new bool[12];
                            Array.Fill(res, true);
                            foreach (var item in itemDay.List_ButtonsPerDay)
                            {
                                item.IsEdit = false;
                                item.SlotStatus = res;
                            }
                            itemDay.Int__List_WorkingTimeDisplay.Clear();
                        }
                    }))!);
                    __builder.AddComponentParameter(155, "AriaLabel", (object?)(_appState.T("The day is activated"))!);
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.OpenElement(157, "h6");
                    __builder.AddAttribute(158, "class", "mt-2 mb-0 fw-bold text-primary");
                    __builder.OpenComponent<P11Label>(159);
                    // Shows the weekday name from the day's date, e.g. "Monday" from
                    // DayOfWeek.ToString(); the date itself is not shown.
                    __builder.AddComponentParameter(160, "Text", (object?)(itemDay.RecordDate != null ? itemDay.RecordDate.Value.DayOfWeek.ToString() : "")!);
                    __builder.CloseComponent();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    // Wie lange arbeitet der Mitarbeiter
                    if (itemDay.IsSelectedDay)
                    {
                        __builder.OpenElement(161, "div");
                        __builder.AddAttribute(162, "class", "d-flex flex-wrap justify-content-end gap-1");
                        foreach (var info in itemDay.Int__List_WorkingTimeDisplay)
                        {
                            __builder.OpenElement(163, "span");
                            // Red badges mark break runs (inactive segments) and blue ones working
                            // runs, in the order CalculateWorkingInfo produced them.
                            __builder.AddAttribute(164, "class", "badge fw-light small " + (info.IsBreaking ? "bg-danger" : "bg-primary"));
                            __builder.AddContent(165, info.DisplayInfo);
                            __builder.CloseElement();
                        }
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                    // Body
                    if (itemDay.IsSelectedDay && itemDay.List_ButtonsPerDay != null)
                    {
                        // Hour buttons render only for an active day; an unchecked day shows just
                        // its header.
                        __builder.OpenElement(166, "div");
                        __builder.AddAttribute(167, "class", "card-body");
                        __builder.OpenElement(168, "div");
                        __builder.AddAttribute(169, "class", "d-flex flex-wrap gap-2");
                        foreach (var itemButtons in itemDay.List_ButtonsPerDay)
                        {
                            __builder.OpenElement(170, "div");
                            __builder.AddAttribute(171, "class", "d-flex flex-column min-w-0");
                            // Column width comes from ButtonWidth, 65px by default.
                            __builder.AddAttribute(172, "style", "width: " + ButtonWidth + "px;");
                            __builder.OpenComponent<P11Button>(173);
                            // While any hour of this day is being edited, every hour button of the
                            // day is disabled, so a day has at most one open edit buffer. Other
                            // days keep their own buffer in their own Int__CurrentSelectedButton.
                            __builder.AddComponentParameter(174, "IsDisabled", (object?)(itemDay.Int__CurrentSelectedButton.WeeklyButton.IsEdit));
                            __builder.AddComponentParameter(175, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                            {
                                // Opening an hour marks it as edited and makes it the day's
                                // current button; the panel below then works on the copy made in
                                // the next step.
                                itemButtons.IsEdit = true;
                                itemDay.Int__CurrentSelectedButton.WeeklyButton = itemButtons;
                                // Clone() makes a separate array, so panel edits reach the button
                                // only on accept. Assigning SlotStatus directly would change the
                                // button with every click in the panel.
                                itemDay.Int__CurrentSelectedButton.SlotStatusClone = (bool[])itemButtons.SlotStatus.Clone();
                                StateHasChanged();
                            }))!);
                            // Red whenever any segment is off, even while the hour is being
                            // edited. Otherwise the button is dark outline during editing and
                            // primary when fully active; for example, one false segment gives
                            // Danger regardless of IsEdit.
                            __builder.AddComponentParameter(176, "ButtonVariant", (object?)(itemButtons.SlotStatus.Contains(false) ? ButtonVariant.Danger : itemButtons.IsEdit ? ButtonVariant.DarkOutline : ButtonVariant.Primary)!);
                            __builder.AddAttribute(177, "ChildContent", (RenderFragment)((__builder2) =>
                            {
                                __builder2.AddContent(178, itemButtons.ButtonText);
                                __builder2.OpenElement(180, "div");
                                __builder2.AddAttribute(181, "class", "d-flex");
                                __builder2.AddAttribute(182, "style", "height: 5px; border: 1px solid #FFF;");
                                // One thin bar per segment, twelve in a row, red for an inactive
                                // segment.
                                for (int i = 0; i < 12; i++)
                                {
                                    __builder2.OpenElement(183, "div");
                                    __builder2.AddAttribute(184, "class", "flex-fill " + (itemButtons.SlotStatus[i] ? "bg-primary" : "bg-danger"));
                                    __builder2.CloseElement();
                                }
                                __builder2.CloseElement();
                            }));
                            __builder.CloseComponent();
                            __builder.CloseElement();
                        }
                        // The trailing disabled column labels the closing hour from the
                        // component-wide SelectedCloseHours rather than from this day's buttons;
                        // closing hour 16 reads "16:00".
                        __builder.OpenElement(185, "div");
                        __builder.AddAttribute(186, "class", "d-flex flex-column min-w-0");
                        __builder.AddAttribute(187, "style", "width: 70px;");
                        __builder.OpenComponent<P11Button>(188);
                        __builder.AddComponentParameter(189, "IsDisabled", (object?)(true)!);
                        __builder.AddAttribute(190, "ChildContent", (RenderFragment)((__builder2) =>
                        {
                            __builder2.AddContent(191, SelectedHoursPerDay.SelectedCloseHours);
                            __builder2.AddMarkupContent(192, ":00");
                            __builder2.OpenElement(193, "div");
                            __builder2.AddAttribute(194, "class", "d-flex");
                            __builder2.AddAttribute(195, "style", "height: 5px; border: 1px solid #FFF;");
                            // Twelve uncoloured bars, matching the bar row of the hour buttons
                            // beside it.
                            for (int i = 0; i < 12; i++)
                            {
                                __builder2.AddMarkupContent(196, "<div class=\"flex-fill\"></div>");
                            }
                            __builder2.CloseElement();
                        }));
                        __builder.CloseComponent();
                        __builder.CloseElement();
                        __builder.CloseElement();
                        // The segment panel shows below the buttons while the day has an hour in
                        // edit, and every control in it reads and writes SlotStatusClone, not the
                        // button.
                        if (itemDay.Int__CurrentSelectedButton.WeeklyButton.IsEdit)
                        {
                            __builder.OpenElement(197, "small");
                            __builder.AddAttribute(198, "class", "text-muted mt-2 d-block fw-bold");
                            __builder.AddContent(199, _appState.T("Enable/disable the 5-minute segments within this hour."));
                            __builder.CloseElement();
                            // Headers & Segments
                            __builder.OpenElement(200, "div");
                            __builder.AddAttribute(201, "class", "row g-0");
                            // Erste Sechs
                            __builder.OpenElement(202, "div");
                            __builder.AddAttribute(203, "class", "col-12 col-md-6");
                            // Zeit-Labels
                            __builder.OpenElement(204, "div");
                            __builder.AddAttribute(205, "class", "row g-0 mt-2 mb-1");
                            // Labels give the end minute of each segment: segment 0 (minutes 0–5)
                            // reads 05 and segment 5 reads 30. The hour is written unpadded, e.g.
                            // "8:05".
                            for (int i = 0; i < 6; i++)
                            {
                                __builder.OpenElement(206, "div");
                                __builder.AddAttribute(207, "class", "col-2");
                                __builder.OpenElement(208, "div");
                                __builder.AddAttribute(209, "class", "text-center fw-bold text-muted");
                                __builder.AddAttribute(210, "style", "font-size: 0.7rem;");
                                __builder.AddContent(211, itemDay.Int__CurrentSelectedButton.WeeklyButton.ButtonHour.ToString());
                                __builder.AddContent(212, ":");
                                __builder.AddContent(213, i == 0 ? "05" : i == 1 ? "10" : i == 2 ? "15" : i == 3 ? "20" : i == 4 ? "25" : i == 5 ? "30" : "00");
                                __builder.CloseElement();
                                __builder.CloseElement();
                            }
                            __builder.CloseElement();
                            // Minuten-Segmente
                            __builder.OpenElement(215, "div");
                            __builder.AddAttribute(216, "class", "row g-0 border rounded p-1 mb-2");
                            // Indices 0–5 cover the first half hour; the second block below adds 6
                            // to reach segments 6–11.
                            for (int idx = 0; idx < 6; idx++)
                            {
                                var index = idx; // Lokale Kopie für Lambda
                                __builder.OpenElement(217, "div");
                                __builder.AddAttribute(218, "class", "col-2");
                                __builder.OpenElement(219, "div");
                                // The background follows the buffer, so the panel previews a
                                // change before it is accepted.
                                __builder.AddAttribute(220, "class", "segment-container p-1 h-100 d-flex flex-column justify-content-center align-items-center " + (itemDay.Int__CurrentSelectedButton.SlotStatusClone[index] ? "bg-primary" : "bg-danger"));
                                __builder.AddAttribute(221, "style", "border-right: 1px solid rgba(255, 255, 255, 0.3); height: 35px;");
                                __builder.OpenElement(222, "div");
                                __builder.AddAttribute(223, "class", "m-0");
                                __builder.OpenComponent<P11Checkbox<bool>>(224);
                                __builder.AddComponentParameter(225, "Style", (object?)("width: 31px; height: 17px; margin-bottom: 3px;")!);
                                // The aria label is the segment state plus its end minute: index 2
                                // with TimeSlot 5 gives "True:15" or "False:15".
                                __builder.AddComponentParameter(226, "AriaLabel", (object?)(itemDay.Int__CurrentSelectedButton.SlotStatusClone[index].ToString() + ":" + ((index + 1) * TimeSlot))!);
                                __builder.AddComponentParameter(227, "Checked", (object?)(itemDay.Int__CurrentSelectedButton.SlotStatusClone[index])!);
                                // Writes only into the buffer; the hour button keeps its stored
                                // segments and colour until accept.
                                __builder.AddComponentParameter(228, "CheckedChanged", (object?)(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => itemDay.Int__CurrentSelectedButton.SlotStatusClone[index] = __value, itemDay.Int__CurrentSelectedButton.SlotStatusClone[index])))!);
                                __builder.CloseComponent();
                                __builder.CloseElement();
                                __builder.CloseElement();
                                __builder.CloseElement();
                            }
                            __builder.CloseElement();
                            __builder.CloseElement();

                            // Zweite Sechs
                            __builder.OpenElement(230, "div");
                            __builder.AddAttribute(231, "class", "col-12 col-md-6");
                            // Zeit-Labels
                            __builder.OpenElement(232, "div");
                            __builder.AddAttribute(233, "class", "row g-0 mt-2 mb-1");
                            for (int i = 0; i < 6; i++)
                            {
                                __builder.OpenElement(234, "div");
                                __builder.AddAttribute(235, "class", "col-2");
                                __builder.OpenElement(236, "div");
                                __builder.AddAttribute(237, "class", "text-center fw-bold text-muted");
                                __builder.AddAttribute(238, "style", "font-size: 0.7rem;");
                                __builder.AddContent(239, itemDay.Int__CurrentSelectedButton.WeeklyButton.ButtonHour.ToString());
                                __builder.AddContent(240, ":");
                                // The second half reads 35 to 55, and the twelfth segment ends at
                                // 59 rather than 60, the same convention CalculateWorkingInfo uses
                                // for end minutes.
                                __builder.AddContent(241, i == 0 ? "35" : i == 1 ? "40" : i == 2 ? "45" : i == 3 ? "50" : i == 4 ? "55" : i == 5 ? "59" : "00");
                                __builder.CloseElement();
                                __builder.CloseElement();
                            }
                            __builder.CloseElement();
                            // Minuten-Segmente
                            __builder.OpenElement(243, "div");
                            __builder.AddAttribute(244, "class", "row g-0 border rounded p-1");
                            for (int idx = 0; idx < 6; idx++)
                            {
                                var index = idx; // Lokale Kopie für Lambda
                                __builder.OpenElement(245, "div");
                                __builder.AddAttribute(246, "class", "col-2");
                                __builder.OpenElement(247, "div");
                                __builder.AddAttribute(248, "class", "segment-container p-1 h-100 d-flex flex-column justify-content-center align-items-center " + (itemDay.Int__CurrentSelectedButton.SlotStatusClone[index + 6] ? "bg-primary" : "bg-danger"));
                                __builder.AddAttribute(249, "style", "border-right: 1px solid rgba(255, 255, 255, 0.3); height: 35px;");
                                __builder.OpenElement(250, "div");
                                __builder.AddAttribute(251, "class", "m-0");
                                __builder.OpenComponent<P11Checkbox<bool>>(252);
                                __builder.AddComponentParameter(253, "Style", (object?)("width: 31px; height: 17px; margin-bottom: 3px;")!);
                                // (index + 7) × TimeSlot gives the end minute for segments 6–11;
                                // index 5 gives 12 × 5 = 60, unlike the 59 label above.
                                __builder.AddComponentParameter(254, "AriaLabel", (object?)(itemDay.Int__CurrentSelectedButton.SlotStatusClone[index + 6].ToString() + ":" + ((index + 7) * TimeSlot))!);
                                __builder.AddComponentParameter(255, "Checked", (object?)(itemDay.Int__CurrentSelectedButton.SlotStatusClone[index + 6])!);
                                __builder.AddComponentParameter(256, "CheckedChanged", (object?)(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback(this, __value => itemDay.Int__CurrentSelectedButton.SlotStatusClone[index + 6] = __value, itemDay.Int__CurrentSelectedButton.SlotStatusClone[index + 6])))!);
                                __builder.CloseComponent();
                                __builder.CloseElement();
                                __builder.CloseElement();
                                __builder.CloseElement();
                            }
                            __builder.CloseElement();
                            __builder.CloseElement();
                            __builder.CloseElement();

                            // Action Buttons
                            __builder.OpenElement(257, "div");
                            __builder.AddAttribute(258, "class", "d-flex align-items-center justify-content-between");
                            __builder.OpenElement(259, "div");
                            __builder.AddAttribute(260, "class", "btn-group");
                            __builder.AddAttribute(261, "role", "group");
                            __builder.OpenComponent<P11Button>(262);
                            __builder.AddComponentParameter(263, "IconClass", (object?)("bi bi-check2")!);
                            __builder.AddComponentParameter(264, "AriaLabel", (object?)(_appState.T("Accept changes"))!);
                            __builder.AddComponentParameter(265, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                            {
                                // Accept finds the hour by its text, e.g. "09:00", and stores a
                                // fresh copy of the buffer, so later buffer edits do not reach the
                                // button. If ChangeDay has removed the hour in the meantime,
                                // nothing is stored, but the edit still ends.
                                var index = itemDay.List_ButtonsPerDay.FindIndex(x => x.ButtonText == itemDay.Int__CurrentSelectedButton.WeeklyButton.ButtonText);
                                if (index != -1)
                                {
                                    itemDay.List_ButtonsPerDay.FirstOrDefault(x => x.ButtonText == itemDay.Int__CurrentSelectedButton.WeeklyButton.ButtonText).SlotStatus = (bool[])itemDay.Int__CurrentSelectedButton.SlotStatusClone.Clone();
                                }
                                // Clearing IsEdit on the current button closes the panel and
                                // re-enables the day's hour buttons. The buffer is reset to all
                                // active, and the next open overwrites it with that hour's
                                // segments.
                                itemDay.Int__CurrentSelectedButton.WeeklyButton.IsEdit = false;
                                var res = new bool[12];
                                Array.Fill(res, true);
                                itemDay.Int__CurrentSelectedButton.SlotStatusClone = res;
                                // Rebuilds the badges from the stored segments; StateHasChanged
                                // then renders them together with the new button colour.
                                await CalculateWorkingInfo(itemDay);
                                StateHasChanged();
                            }))!);
                            __builder.AddComponentParameter(266, "Size", (object?)(p11.UI.Size.Sm));
                            __builder.AddComponentParameter(267, "Title", (object?)(_appState.T("Accept"))!);
                            __builder.AddComponentParameter(268, "ButtonVariant", (object?)(ButtonVariant.SuccessOutline));
                            __builder.CloseComponent();
                            __builder.OpenComponent<P11Button>(270);
                            __builder.AddComponentParameter(271, "IconClass", (object?)("bi bi-x")!);
                            __builder.AddComponentParameter(272, "AriaLabel", (object?)(_appState.T("Cancel changes"))!);
                            __builder.AddComponentParameter(273, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                            {
                                // Cancel drops the buffer without touching the hour, so its
                                // segments and colour stay as they were before the edit.
                                itemDay.Int__CurrentSelectedButton.WeeklyButton.IsEdit = false;
                                var res = new bool[12];
                                Array.Fill(res, true);
                                itemDay.Int__CurrentSelectedButton.SlotStatusClone = res;
                                StateHasChanged();
                            }))!);
                            __builder.AddComponentParameter(274, "Size", (object?)(p11.UI.Size.Sm));
                            __builder.AddComponentParameter(275, "Title", (object?)(_appState.T("Cancel changes"))!);
                            __builder.AddComponentParameter(276, "ButtonVariant", (object?)(ButtonVariant.DangerOutline));
                            __builder.CloseComponent();
                            __builder.CloseElement();

                            __builder.OpenElement(278, "div");
                            __builder.AddAttribute(279, "class", "d-flex flex-wrap justify-content-end gap-2");
                            __builder.OpenComponent<P11Button>(280);
                            // Inverts rather than sets the first six segments: [T,T,F,T,T,T]
                            // becomes [F,F,T,F,F,F]. It works on the buffer only, so accept still
                            // has to store the result.
                            __builder.AddComponentParameter(281, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, () => { for (int i = 0; i < 6; i++) { itemDay.Int__CurrentSelectedButton.SlotStatusClone[i] = !(itemDay.Int__CurrentSelectedButton.SlotStatusClone[i]); } }))!);
                            __builder.AddComponentParameter(282, "IconClass", (object?)("bi bi-box-arrow-in-left")!);
                            __builder.AddComponentParameter(283, "AriaLabel", (object?)(_appState.T("Check-in/Check-out on the left"))!);
                            __builder.AddComponentParameter(284, "Title", (object?)(_appState.T("Check-in/Check-out on the left"))!);
                            __builder.AddComponentParameter(285, "ButtonVariant", (object?)(ButtonVariant.DarkOutline));
                            __builder.CloseComponent();
                            __builder.OpenComponent<P11Button>(287);
                            // Inverts all twelve segments of the buffer; a second click restores
                            // them.
                            __builder.AddComponentParameter(288, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, () => { for (int i = 0; i < 12; i++) { itemDay.Int__CurrentSelectedButton.SlotStatusClone[i] = !(itemDay.Int__CurrentSelectedButton.SlotStatusClone[i]); } }))!);
                            __builder.AddComponentParameter(289, "IconClass", (object?)("bi bi-box-arrow-in-left")!);
                            __builder.AddComponentParameter(290, "AriaLabel", (object?)(_appState.T("Check-in/Check-out all"))!);
                            __builder.AddComponentParameter(291, "Title", (object?)(_appState.T("Check-in/Check-out all"))!);
                            __builder.AddComponentParameter(292, "ButtonVariant", (object?)(ButtonVariant.DarkOutline));
                            __builder.CloseComponent();
                            __builder.OpenComponent<P11Button>(294);
                            // Inverts segments 6–11, the second half hour, in the buffer only.
                            __builder.AddComponentParameter(295, "OnClick", (object?)(EventCallback.Factory.Create<MouseEventArgs>(this, () => { for (int i = 0; i < 6; i++) { itemDay.Int__CurrentSelectedButton.SlotStatusClone[(i + 6)] = !(itemDay.Int__CurrentSelectedButton.SlotStatusClone[(i + 6)]); } }))!);
                            __builder.AddComponentParameter(296, "IconClass", (object?)("bi bi-box-arrow-in-left")!);
                            __builder.AddComponentParameter(297, "AriaLabel", (object?)(_appState.T("Check-in/check-out on the right"))!);
                            __builder.AddComponentParameter(298, "Title", (object?)(_appState.T("Check-in/check-out on the right"))!);
                            __builder.AddComponentParameter(299, "ButtonVariant", (object?)(ButtonVariant.DarkOutline));
                            __builder.CloseComponent();
                            __builder.CloseElement();
                            __builder.CloseElement();
                        }
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
            }
            __builder.CloseElement();
        }; //RenderFragment
        /// <summary>
        /// Runs on every parameter set. It fills blank texts first and then defaults RadioValue to
        /// the customer text, which must already be filled at that point, so a blank RadioValue and
        /// a blank RadioCustomerText end up with the same text. After that it imports ImportList
        /// when it is a new, non-empty list.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (string.IsNullOrWhiteSpace(RadioCustomerText))
            {
                // The null-conditional call and ?? fall back to the literal when _appState or its
                // result is null.
                RadioCustomerText = _appState?.T("Customer") ?? "Customer";
            }
            if (string.IsNullOrWhiteSpace(OpenButtonText))
            {
                OpenButtonText = _appState?.T("Working time") ?? "Working time";
            }
            if (string.IsNullOrWhiteSpace(ModalTitle))
            {
                ModalTitle = _appState?.T("Weekly time slots") ?? "Weekly time slots";
            }
            if (string.IsNullOrEmpty(RadioValue))
            {
                RadioValue = RadioCustomerText;
            }
            // An empty or null ImportList leaves the current days as they are.
            // TransformTimeSlotsToDays relies on this because it reads the first element
            // unguarded.
            // A list is imported once, so a parent that renders again keeps the edits.
            if (ImportList != null && ImportList.Count > 0 && !ReferenceEquals(ImportList, _importedList))
            {
                // The reference is stored before the import awaits, so a parameter set that
                // arrives during the import with the same list does not start it again.
                _importedList = ImportList;
                await TransformTimeSlotsToDays(ImportList);
            }
            await base.OnParametersSetAsync();
        }
        /// <summary>
        /// Builds 25 hour options, 00:00 to 24:00, so a closing hour of 24 can end a day at
        /// midnight. Blazor runs this before the first OnParametersSetAsync, so the lists exist
        /// before any import sets the selected hours.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                //Uhrzeit Liste im 24-Stunden-Format erstellen
                for (int i = 0; i < 25; i++)
                {
                    // Id is the hour number the selects bind to, and Hour is its two-digit label,
                    // e.g. 7 gives "07:00".
                    HoursFrom.Add(new HoursModel { Id = i, Hour = $"{i.ToString("00")}:00" });
                    HoursUntil.Add(new HoursModel { Id = i, Hour = $"{i.ToString("00")}:00" });
                }
            }
            catch (Exception ex)
            {
                // A failure is shown in a message box instead of being thrown, and the lists keep
                // whatever was added before it.
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(pE.Utility.Appl.DefaultErrorText)+" "+pE.Utility.ErrorHelper.GetErrorContext(ex.Message));
            }
        }
        /// <summary>
        /// Flattens each active, dated day into a 288-slot array and emits one block per run of
        /// active slots, with WorkingStart and WorkingDuration counted in slots. Unchecked or
        /// undated days emit nothing, and hours without a button count as inactive. For example,
        /// hours 08–15 all active give start 96, duration 96; switching off the second half of
        /// 09:00 gives start 96, duration 18 and start 120, duration 72.
        /// </summary>
        private List<TimeSlotsModel> TransformDaysToTimeSlots()
        {
            // Works on a deep copy, so the scan below cannot change the buttons on screen; the
            // copy carries only the date, selection, hour, text and segments.
            List<DayModel> daysClone = new List<DayModel>();
            foreach (var originalDay in Days)
            {
                // Neues DayModel, das am Anfang alle Daten des Original-Objekts übernimmt
                DayModel weeklyButtonsModelClone = new DayModel
                {
                    RecordDate = originalDay.RecordDate,
                    IsSelectedDay = originalDay.IsSelectedDay,

                    // WICHTIG: Liste der Buttons für die Manipulation neu erstellen
                    List_ButtonsPerDay = new List<WeeklyButtonsModel>(),
                };

                // Die Buttons müssen manuell geklont werden, da wir sie gleich manipulieren
                foreach (var originalButton in originalDay.List_ButtonsPerDay)
                {
                    WeeklyButtonsModel clonedButton = new WeeklyButtonsModel
                    {
                        ButtonHour = originalButton.ButtonHour,
                        ButtonText = originalButton.ButtonText,

                        // SlotStatus (bool[]) ist ein Referenztyp und muss als neues Array kopiert werden
                        SlotStatus = (bool[])originalButton.SlotStatus.Clone()
                    };
                    weeklyButtonsModelClone.List_ButtonsPerDay.Add(clonedButton);
                }
                daysClone.Add(weeklyButtonsModelClone);
            }
            // 3. Neuberechnung auf dem sicheren Klon
            List<TimeSlotsModel> timeSlotsModelList = new List<TimeSlotsModel>();
            foreach (var item in daysClone)
            {
                if (item.IsSelectedDay && item.RecordDate!=null)
                {
                    // Unset slots stay false, so time outside the day's buttons reads as not
                    // working.
                    bool[] slots = new bool[totalSlotsPerDay];
                    foreach (var button in item.List_ButtonsPerDay)
                    {
                        // Hour h fills slots h × 12 to h × 12 + 11; for example, 09:00 fills slots
                        // 108–119.
                        int firstSlot = button.ButtonHour * 12;
                        for (int i = 0; i < 12; i++)
                        {
                            int slotIndex = firstSlot + i;
                            // The bound drops the segments of any hour above 23, because hour 24
                            // would start at slot 288.
                            if (slotIndex < totalSlotsPerDay)
                            {
                                slots[slotIndex] = button.SlotStatus[i];
                            }
                        }
                    }
                    // Iteriere durch die 288 Slots des Tages, um zusammenhängende 'true'-Blöcke zu finden.
                    int timeSlotSegment = 0;
                    // Each pass either consumes a whole run of true slots or skips one false slot,
                    // so the index only moves forward and the loop ends at 288.
                    while(timeSlotSegment < totalSlotsPerDay) // Wir verwenden eine externe Laufvariable
                    {
                        if (slots[timeSlotSegment] == true)
                        {
                            // 1. Start des Blocks merken (Startzeit)
                            int startBlock = timeSlotSegment;
                            int countSlots = 0;
                            // 2. Innere Schleife: Zählt die Dauer und stoppt, wenn das Array endet ODER 'false' gefunden wird.
                            // timeSlotSegment wird hier um 1 erhöht
                            while (timeSlotSegment < totalSlotsPerDay && slots[timeSlotSegment] == true)
                            {
                                countSlots++;
                                timeSlotSegment++;
                            }
                            // 3. Block speichern
                            // Zeit berechnen: Startzeit ist startBlock * 5. Dauer ist countSlots * 5.
                            timeSlotsModelList.Add(new TimeSlotsModel
                            {
                                RecordDate = item.RecordDate,
                                WorkingStart = startBlock,
                                WorkingDuration = countSlots,
                            });
                            // timeSlotSegment steht jetzt auf dem Index, wo das while-Schleifenprädikat 'false' ist
                            // ODER kurz vor der Array-Grenze (288).
                        }
                        else
                        {
                            // Nur wenn der Slot 'false' ist, muss timeSlotSegment manuell erhöht werden, um den nächsten Slot zu prüfen.
                            timeSlotSegment++;
                        }
                    }
                }
            }
            // Blocks come out day by day in the order of Days, and within a day by start; a day
            // with breaks yields several blocks for the same date.
            return timeSlotsModelList;
        }
        /// <summary>
        /// Rebuilds the week from saved blocks. The opening hour comes from the earliest start and
        /// the closing hour from the latest end of any block, both converted from slots to whole
        /// hours.
        /// </summary>
        private async Task TransformTimeSlotsToDays(List<TimeSlotsModel> importedTimeSlots)
        {
            // Works on copies of the entries, so the caller's objects are only read.
            List<TimeSlotsModel> importedTimeSlotsClone = importedTimeSlots.Select(ts => new TimeSlotsModel
            {
                RecordDate = ts.RecordDate,
                WorkingStart = ts.WorkingStart,
                WorkingDuration = ts.WorkingDuration,
            }).ToList();
            // OrderBy followed by FirstOrDefault yields the smallest WorkingStart; entries without
            // a date count here as well as in the latest end below.
            int minWorkingStart = importedTimeSlotsClone.OrderBy(x => x.WorkingStart).FirstOrDefault().WorkingStart;
            // Latest end of any block, in slots. Example: start 180, duration 12 gives 192.
            int maxWorkingStart = importedTimeSlotsClone.Max(x => x.WorkingStart + x.WorkingDuration);
            // Truncation keeps a block that starts mid-hour inside the range: 102 / 12 = 8.5 gives
            // 8, so the 08:00 button holds slots 96–107 and the block begins at its segment 6.
            SelectedHoursPerDay.SelectedOpenHours = (int)Math.Truncate((Convert.ToDecimal((minWorkingStart) / 12.0)));
            // Rounded up: 192 / 12 gives 16, and an end of 198 gives 17, so a block ending mid-hour
            // keeps its last hour. The last button shown is then the hour before closing.
            SelectedHoursPerDay.SelectedCloseHours = (int)Math.Ceiling((Convert.ToDecimal((maxWorkingStart) / 12.0)));
            // Days is emptied before GenerateDays, so GenerateDays finds no inactive segment and
            // its overwrite question does not appear during an import.
            Days.Clear();
            await GenerateDays(Days, SelectedHoursPerDay);
            // Every day starts unchecked, and only weekdays with imported data are checked again
            // below.
            Days.ForEach(d => d.IsSelectedDay = false);
            // Gruppe nach Datum
            var groupedByDay = importedTimeSlotsClone
                .Where(s => s.RecordDate != null)
                .GroupBy(s => s.RecordDate!.Value.Date)
                .ToDictionary(g => g.Key, g => g.ToList());
            List<ImportedSlotsPerDayModel> slotsPerDay = new List<ImportedSlotsPerDayModel>();
            // Imported dates are matched to the generated days by weekday only, and the matched
            // day takes over the imported date. When two imported dates fall on the same weekday,
            // the day keeps the date assigned last, and only that date's slots are written back.
            foreach (var entry in groupedByDay)
            {
                DateTime date = entry.Key;
                DayOfWeek targetDayOfWeek = date.DayOfWeek;
                var existingDay = Days.FirstOrDefault(d => d.RecordDate != null && d.RecordDate.Value.DayOfWeek == targetDayOfWeek);
                if (existingDay != null)
                {
                    existingDay.RecordDate = date;
                    existingDay.IsSelectedDay = true;
                }
                // One flat 288-slot array per date, all false until the blocks mark it.
                ImportedSlotsPerDayModel importedSlotsPerDayModel = new ImportedSlotsPerDayModel { RecordDate = date, };
                foreach (var item in entry.Value)
                {
                    // Blocks with zero or negative duration mark nothing, and overlapping blocks
                    // both set true. Start 96 with duration 18 marks slots 96–113, and the 288
                    // bound cuts a block that runs past midnight.
                    if (item.WorkingDuration > 0)
                    {
                        int startHour = item.WorkingStart;
                        int endHour = startHour + item.WorkingDuration;

                        for (int i = startHour; i < endHour && i < totalSlotsPerDay; i++)
                        {
                            importedSlotsPerDayModel.SlotStatus[i] = true;
                        }
                    }
                }
                slotsPerDay.Add(importedSlotsPerDayModel);
            }

            // Lookup: Date → SlotStatus
            var flatSlotsLookup = slotsPerDay
                .Where(s => s.RecordDate != null)
                .ToDictionary(s => s.RecordDate!.Value.Date, s => s.SlotStatus);

            // Slots zurückschreiben in Days
            foreach (var itemDay in Days)
            {
                // Only the days checked above receive slots; until this point their buttons hold
                // the all-true arrays from GenerateDays.
                if (itemDay.IsSelectedDay && itemDay.RecordDate != null)
                {
                    DateTime date = itemDay.RecordDate.Value.Date;
                    // Abrufen der Datenwerte false=nicht Aktiv, true=Aktiv
                    if (flatSlotsLookup.TryGetValue(date, out var flatSlots))
                    {
                        foreach (var itemButtons in itemDay.List_ButtonsPerDay)
                        {
                            int hi = itemButtons.ButtonHour;
                            // Each button copies its hour's 12 slots, e.g. 09:00 takes slots
                            // 108–119. Because the hours run from the earliest start to the latest
                            // end, every marked slot lands on some button.
                            int startSlot = hi * 12;
                            // Bindung an CheckButton, durch die Werte vom Progamm bekommt der Anwender die Information wie lang ist ein Arbeits-produktiver
                            // Zeitblock
                            for (int j = 0; j < 12; j++)
                            {
                                int origIndex = startSlot + j;
                                if (origIndex < totalSlotsPerDay)
                                    itemButtons.SlotStatus![j] = flatSlots![origIndex];
                            }
                        }
                    }
                    //Erst hier ist der Zeitblock ein Arbeits-produktiver
                    await CalculateWorkingInfo(itemDay);
                }
            }
            StateHasChanged();
        }
        /// <summary>
        /// Replaces the contents of the given list with seven consecutive days, each checked, fully
        /// active and with its own button list. The dates only carry the weekday: they are the
        /// first seven days from the first Monday, or Sunday with StartWithSunday, of the current
        /// year. If any existing hour has an inactive segment, the user is asked first.
        /// </summary>
        private async Task GenerateDays(List<DayModel> days, SelectedHoursPerDayModel selectedHoursPerDay)
        {
            try
            {
                // A null list is ignored without an error.
                if (days != null)
                {
                    // Only hours with an inactive segment trigger the question; a week of fully
                    // active hours is replaced silently.
                    if (days.Any(day => day.List_ButtonsPerDay.Any(btn => btn.SlotStatus.Contains(false))))
                    {
                        var result = await _messageBoxService.ShowYesNoAsync(_appState.T("Continue generation"), _appState.T("The current working hours will be overwritten. Do you want to continue generating?"), DialogPurpose.Question, _appState.T("Yes"), _appState.T("No"), true);
                        // None is handled like No, so only an explicit Yes continues and the
                        // existing days stay untouched otherwise.
                        if (result == MessageBoxResult.None || result == MessageBoxResult.No)
                        {
                            return;
                        }
                    }
                    DateTime firstDate = new DateTime(DateTime.Now.Year, 1, 1);
                    // Starten mit dem ersten Montag
                    while (true)
                    {
                        // Walks forward at most six days from the first day of the current year;
                        // if the year starts on a Wednesday, five steps reach Monday.
                        if ((StartWithSunday && firstDate.DayOfWeek == DayOfWeek.Sunday) || (!StartWithSunday && firstDate.DayOfWeek == DayOfWeek.Monday))
                        {
                            break;
                        }
                        firstDate = firstDate.AddDays(1);
                    }
                    // The list is cleared only after the question, so declining keeps the old
                    // days.
                    days.Clear();
                    // Montag bis Sonntag -> 7 Tage
                    for (int i = 0; i < 7; i++)
                    {
                        // GenerateButtonsPerDay runs once per day, so no two days share button
                        // objects and an edit on one day cannot show up on another.
                        var buttonsPerDay = await GenerateButtonsPerDay(selectedHoursPerDay);
                        days.Add(new DayModel
                        {
                            RecordDate = firstDate,
                            List_ButtonsPerDay = buttonsPerDay,
                            IsSelectedDay = true,
                        });
                        firstDate = firstDate.AddDays(1);
                    }
                }
            }
            catch (Exception ex)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(pE.Utility.Appl.DefaultErrorText)+" "+pE.Utility.ErrorHelper.GetErrorContext(ex.Message));
            }
        }
        /// <summary>
        /// Creates one fully active button per hour from the lower of the two selected hours up to,
        /// but not including, the higher one. Open 8 and close 16 give eight buttons, 08:00 to
        /// 15:00, and open 16 with close 8 gives the same. Equal hours give none, because the
        /// difference minus one is -1.
        /// </summary>
        private async Task<List<WeeklyButtonsModel>> GenerateButtonsPerDay(SelectedHoursPerDayModel selectedHoursPerDay)
        {
            List<WeeklyButtonsModel> result = new List<WeeklyButtonsModel>();
            try
            {
                int differense = Math.Abs(selectedHoursPerDay.SelectedCloseHours - selectedHoursPerDay.SelectedOpenHours) - 1;
                int buttonHour = Math.Min(selectedHoursPerDay.SelectedCloseHours, selectedHoursPerDay.SelectedOpenHours);
                if (differense >= 0)
                {
                    for (int i = 0; i <= differense; i++)
                    {
                        // Each button gets its own all-true array, so editing one hour cannot
                        // change another.
                        bool[] res = new bool[12];
                        Array.Fill(res, true);
                        // ButtonSlot is stored as the hour plus 12, e.g. 20 for the 08:00 button.
                        result.Add(new WeeklyButtonsModel { ButtonHour = (buttonHour + i), ButtonText = $"{(buttonHour + i).ToString("00")}:00", ButtonSlot = ((buttonHour + i) + 12), SlotStatus = res });
                    }
                }
            }
            catch (Exception ex)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(pE.Utility.Appl.DefaultErrorText)+" "+pE.Utility.ErrorHelper.GetErrorContext(ex.Message));
            }
            return result;
        }
        /// <summary>
        /// Fits every day, checked or not, to the selected hour range while keeping the segments of
        /// hours that stay. Hours outside the range are dropped, missing ones are added fully
        /// active in hour order, and each day's badges are rebuilt. For example, a day with 08–15
        /// and a new range of 6 to 18 gains 06 and 07 at the front and 16 and 17 at the end, and
        /// its edited 09:00 stays as it was.
        /// </summary>
        private async Task ChangeDay(List<DayModel> days, SelectedHoursPerDayModel selectedHoursPerDay)
        {
            try
            {
                // Alle Tage durchgehen
                foreach (var day in days)
                {
                    // Neue Buttons anhand der Einstellungen erstellen, für jeden Tag eigene, damit
                    // eine Änderung an einem Tag nicht an allen erscheint
                    List<WeeklyButtonsModel> newButtons = await GenerateButtonsPerDay(selectedHoursPerDay);
                    // Entfernen nicht benötigter Buttons
                    foreach (var btn in day.List_ButtonsPerDay)
                    {
                        // Wenn der Button in den neuen Buttons NICHT vorkommt → statt entfernen auf -1 setzen
                        if (!newButtons.Any(x => x.ButtonHour == btn.ButtonHour))
                        {
                            // Buttons are only marked inside this loop and removed after it,
                            // because removing items from a List while enumerating it throws.
                            btn.ButtonHour = -1;
                        }
                    }
                    // Markierte Buttons entfernen
                    day.List_ButtonsPerDay.RemoveAll(x => x.ButtonHour == -1);
                    // Buttons einfügen und richtige Reihenfolge sicherstellen
                    foreach (var nb in newButtons)
                    {
                        // Existiert dieser Button bereits?
                        if (day.List_ButtonsPerDay.FirstOrDefault(x => x.ButtonHour == nb.ButtonHour) is null)
                        {
                            // Noch keine Buttons → einfach hinzufügen
                            if (day.List_ButtonsPerDay.Count == 0)
                            {
                                // An empty day (for example, one whose earlier range produced no
                                // buttons) simply takes the new hours in the order
                                // GenerateButtonsPerDay made them.
                                day.List_ButtonsPerDay.Add(nb);
                            }
                            // Neuer Button ist früher als der letzte → vor dem ersten späteren einfügen
                            else if (nb.ButtonHour < day.List_ButtonsPerDay.Last().ButtonHour)
                            {
                                // A later hour exists because the new hour is below the last one.
                                // With 08–15 present, 06 goes to index 0 and then 07 to index 1,
                                // so the list stays ascending.
                                day.List_ButtonsPerDay.Insert(day.List_ButtonsPerDay.FindIndex(x => x.ButtonHour > nb.ButtonHour), nb);
                            }
                            // Neuer Button ist später als der letzte
                            else if (nb.ButtonHour > day.List_ButtonsPerDay.Last().ButtonHour)
                            {
                                // An hour equal to the last one cannot reach this branch, because
                                // existing hours were skipped by the null check above.
                                day.List_ButtonsPerDay.Add(nb);
                            }
                        }
                    }
                    // Damit der Button nicht nach dem Schließen bleibt, muss in erster Linie das Arbeitszeit-Array neu berechnet werden.
                    // Sekundär werden die Buttons neu erzeugt, da (-1)-Werts-Buttons entfernt, und fehlende Buttons hinzugefügt werden müssen
                    await CalculateWorkingInfo(day);
                }
            }
            catch (Exception ex)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(pE.Utility.Appl.DefaultErrorText)+" "+pE.Utility.ErrorHelper.GetErrorContext(ex.Message));
            }
        }
        /// <summary>
        /// Turns the day's segments into badges, one per run of equal segments, with working runs
        /// and break runs alternating. Each segment first gets a timestamp that changes whenever
        /// its value differs from the previous segment, then its end minute within the hour;
        /// grouping by timestamp then gives each run's first start and last end. The buttons must
        /// be in ascending hour order. For example, hours 08–15 with 12:00 off give 08:00 - 11:59,
        /// 12:00 - 12:59 as a break, and 13:00 - 16:00.
        /// </summary>
        private async Task CalculateWorkingInfo(DayModel itemDay)
        {
            try
            {
                // The old badges are dropped first, so a failure further on leaves the day without
                // badges rather than with outdated ones.
                itemDay.Int__List_WorkingTimeDisplay.Clear();
                DateTime epoch = new DateTime(2025, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Quick wichtig, da der Zeit-Bereich innerhalb einer Stunden-Schicht dargestellt werden soll
                long timestamp = (long)(DateTime.UtcNow - epoch).TotalMilliseconds;
                List<WorkingTimeModel> workingTime = new List<WorkingTimeModel>();
                foreach (var button in itemDay.List_ButtonsPerDay)
                {
                    if (button.SlotStatus!=null && button.SlotStatus.Length > 0)
                    {
                        // The first hour has no earlier segment, so its own last segment stands
                        // in; if that differs from its first segment, the first run simply starts
                        // with a fresh timestamp.
                        bool tmpLast = button.SlotStatus.Last(); // falsche Wert muss überschrieben werden
                        if(itemDay.List_ButtonsPerDay.Any(x => x.ButtonHour < button.ButtonHour))
                        {
                            // Das eingelesene Arbeitszeit-Array ist chronologisch aufgebaut.
                            // Deshalb kann vorhergehende Button.SlotStatus.Last() verwendet werden, da wir so von der letzten Stunde den letzten 
                            // Wert prüfen
                            int lastHour = itemDay.List_ButtonsPerDay.Where(x => x.ButtonHour < button.ButtonHour).LastOrDefault().SlotStatus.Length;
                            tmpLast = itemDay.List_ButtonsPerDay.Where(x => x.ButtonHour < button.ButtonHour).LastOrDefault().SlotStatus[lastHour - 1];
                        }
                        foreach (var slot in button.SlotStatus)
                        {
                            if (slot != tmpLast)
                            {
                                // The 5 ms wait lets the next millisecond reading differ from the
                                // previous run's, which gives the new run its own key. Each change
                                // of value therefore adds at least 5 ms to the method's run time.
                                await Task.Delay(5);
                                timestamp = (long)(DateTime.UtcNow - epoch).TotalMilliseconds;
                            }
                            // Entweder Arbeitszeit (Active) oder Pause (False)
                            // Wird am Ende durch ein Gruppenierung auf diese Bedingung zusammengefasst
                            if (slot)
                                workingTime?.Add(new WorkingTimeModel { Timestamp = timestamp, Hour = button.ButtonHour, IsBreaking = false, TimeSlot = TimeSlot });
                            else
                                workingTime?.Add(new WorkingTimeModel { Timestamp = timestamp, Hour = button.ButtonHour, IsBreaking = true, TimeSlot = TimeSlot });

                            // Für das erste initialisieren, da sonst der falsche Wert überprüft wird
                            tmpLast = slot;
                        }
                    }
                }
                if (workingTime!=null)
                {
                    // Umwandlung
                    // Die eingelesenen Arbeitszeitblöcke Chrosnologisch durchgehen und Check-In / Check-out Zeiten errechnen
                    //              08:00   08:05   08:10   08:15   08:20   08:25   08:30   08:35   08:40   08:45   08:50   08:55
                    // Arbeit        0       5       10      15      20      25      30      35      40      45      50      55
                    foreach (var hour in workingTime.GroupBy(x => x.Hour))
                    {
                        // TimeSlot zwischenspeichern
                        int tmpSlot = 0;
                        // Items of one hour come in segment order, so the running sum turns 5, 5,
                        // 5… into 5, 10, …, 55, and the twelfth becomes 59 instead of 60. Each
                        // value is the end minute of its segment, and the objects are changed in
                        // place, so the grouping below sees these values.
                        foreach (var item in workingTime.Where(x=>x.Hour==hour.Key))
                        {
                            // tmpSlot is 0 only for the hour's first segment, which keeps TimeSlot
                            // (5) as its end minute.
                            if (tmpSlot == 0)
                            {
                                tmpSlot = item.TimeSlot;
                            }
                            else
                            {
                                // Ausnahmeregel, letzter CheckOut-Zeitpunkt wird immer um 1min verkürzt, da sonst 1 Stunde überschritten wird.
                                // aus 10:00 wird somit 09:59
                                if (tmpSlot == 55)
                                {
                                    item.TimeSlot = 59;
                                }
                                else
                                    item.TimeSlot = tmpSlot+item.TimeSlot;
                                // Die neuen Werte in TimeSlot zwischenspeichern
                                tmpSlot = item.TimeSlot;
                            }
                        }
                    }
                    // Es werden durch die Arbeitszeitblöcke immer 2 Zeitblöcke erzeugt Check-In und Check-Out
                    //       08:00 - 08:05 , Check-In und Check-Out und so weiter....
                    // 00:00 (Check-In) - 00:05 (Check-Out)
                    itemDay.Int__List_WorkingTimeDisplay = new List<WorkingTimeDisplayModel>();
                    // GroupBy keeps the order of first appearance, so badges come out in time
                    // order. Each group is one run and may span several hours.
                    foreach (var group in workingTime.GroupBy(x => x.Timestamp))
                    {
                       // All segments of a run share one value, so the first segment's IsBreaking
                       // holds for the whole run.
                       bool IsBreaking = workingTime.Where(x => x.Timestamp == group.Key).FirstOrDefault().IsBreaking;
                        // The twelfth segment ends at 59, not 60, so its start is taken from 60:
                        // 55, not 59 - 5 = 54.
                        int fromSlot = workingTime.Where(x => x.Timestamp == group.Key).FirstOrDefault().TimeSlot;
                        // The start minute is the first segment's end minute minus TimeSlot,
                        // paired with that segment's hour: an end of 5 gives :00 and an end of 35
                        // gives :30, so a run starting at 09:30 reads "09:30".
                        var workingTimeHoursFrom = workingTime.Where(x => x.Timestamp == group.Key).FirstOrDefault().Hour.ToString("00") +":"+ ((fromSlot == 59 ? 60 : fromSlot) - TimeSlot).ToString("00");
                        // The end is the last segment's hour and end minute, e.g. hour 11 with 59
                        // reads "11:59".
                        var workingTimeHoursUntil = workingTime.Where(x => x.Timestamp == group.Key).LastOrDefault().Hour.ToString("00") + ":" + (workingTime.Where(x => x.Timestamp == group.Key).LastOrDefault().TimeSlot ).ToString("00");
                        itemDay.Int__List_WorkingTimeDisplay.Add(new WorkingTimeDisplayModel { IsBreaking = IsBreaking,DisplayInfo = IsBreaking ? $"{workingTimeHoursFrom} - {workingTimeHoursUntil}" : $"{workingTimeHoursFrom} - {workingTimeHoursUntil}" });
                    }
                    // Folgendes wird durchgeführt da sonst aus 08:55 - 08:59 wird 08-55 - 09:00 wird erzeugt.
                    // Nun wird das ausgebesserte Format für das letzte Key umgeschrieben, 08:55 - 08:59 bleibt 08:55 - 08:59
                    if(itemDay.Int__List_WorkingTimeDisplay.Count>0)
                    {
                        // The first Replace moves a start written as the hour before closing at
                        // :54 to :55 on the last badge, e.g. "15:54 - " becomes "15:55 - " when
                        // the closing hour is 16.
                        var checkIn = itemDay.Int__List_WorkingTimeDisplay.LastOrDefault().DisplayInfo;
                        itemDay.Int__List_WorkingTimeDisplay.LastOrDefault().DisplayInfo
                            = checkIn.Replace((SelectedHoursPerDay.SelectedCloseHours - 1).ToString("00") + ":54 - ", (SelectedHoursPerDay.SelectedCloseHours - 1).ToString("00") + ":55 - ");
                        // The second Replace rounds the last badge's end up to the closing hour: "
                        // - 15:59" becomes " - 16:00" for closing hour 16. It uses
                        // SelectedCloseHours as currently selected, and earlier badges that end at
                        // :59 keep that ending.
                        var checkOut = itemDay.Int__List_WorkingTimeDisplay.LastOrDefault().DisplayInfo;
                        itemDay.Int__List_WorkingTimeDisplay.LastOrDefault().DisplayInfo
                            = checkOut.Replace(" - " + (SelectedHoursPerDay.SelectedCloseHours - 1).ToString("00") + ":59", " - " + SelectedHoursPerDay.SelectedCloseHours.ToString("00") + ":00");
                    }
                }
            }
            catch (Exception ex)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(pE.Utility.Appl.DefaultErrorText)+" "+pE.Utility.ErrorHelper.GetErrorContext(ex.Message));
            }
        }
        /// <summary>
        /// Without a subscribed OnClickSave nothing is computed. An hour still open in the segment
        /// panel is saved with its last accepted segments, because the buffer is not read here.
        /// </summary>
        private async Task OnSave()
        {
            if (OnClickSave.HasDelegate)
            {
                SaveResultEventArgsModel saveResultEventArgsModel = new SaveResultEventArgsModel();
                // Built fresh on each click from the days on screen; the form stays open
                // afterwards, since Visible is not touched.
                saveResultEventArgsModel.TimeSlots = TransformDaysToTimeSlots();
                saveResultEventArgsModel.WeekFrom = WeekPickerFrom;
                saveResultEventArgsModel.WeekTo = WeekPickerTo;
                saveResultEventArgsModel.RadioValue = RadioValue;
                await OnClickSave.InvokeAsync(saveResultEventArgsModel);
            }
        }
        /// <summary>
        /// Forwards the click only; Days and Visible stay as they are.
        /// </summary>
        private async Task OnCancel()
        {
            if (OnClickCancel.HasDelegate)
            {
                await OnClickCancel.InvokeAsync();
            }
        }
        #region subClasses
        #region params
        /// <summary>
        /// Receives the blocks, the week range and the quick-selection value built in OnSave.
        /// </summary>
        [Parameter]
        public EventCallback<SaveResultEventArgsModel> OnClickSave { get; set; }
        [Parameter]
        public EventCallback OnClickCancel { get; set; }
        /// <summary>
        /// Shows the form; bound two-way with the modal and set to true by the open button.
        /// </summary>
        [Parameter]
        public bool Visible { get; set; } = false;
        /// <summary>
        /// Hides the open button, so only the parent can set Visible to show the form.
        /// </summary>
        [Parameter]
        public bool IsOpenButtonHidden { get; set; } = false;
        /// <summary>
        /// Renders the form inline instead of inside a modal.
        /// </summary>
        [Parameter]
        public bool IsModalHidden { get; set; } = false;
        /// <summary>
        /// Makes GenerateDays start the week on a Sunday, and the day cards follow that order;
        /// matching imported dates by weekday is unaffected.
        /// </summary>
        [Parameter]
        public bool StartWithSunday { get; set; } = false;
        #endregion
        #region Subclasses
        /// <summary>
        /// Option for the hour selects: Id is the hour 0–24 and Hour its label.
        /// </summary>
        private class HoursModel
        {
            public int Id { get; set; } = 0;
            public string Hour { get; set; } = string.Empty;
        }
        /// <summary>
        /// The defaults 8 and 16 give the hours 08:00 to 15:00 on the first Generate.
        /// </summary>
        private class SelectedHoursPerDayModel
        {
            public int SelectedOpenHours { get; set; } = 8;
            public int SelectedCloseHours { get; set; } = 16;
        }
        /// <summary>
        /// One hour of a day. ButtonText is its label and also the key accept uses to find it,
        /// IsEdit marks the hour open in the segment panel, and SlotStatus holds its 12 segments in
        /// time order, with index 0 covering minutes 0–5.
        /// </summary>
        public class WeeklyButtonsModel
        {
            public int ButtonHour { get; set; }
            public int ButtonSlot { get; set; }
            public string ButtonText { get; set; } = string.Empty;
            public bool IsEdit { get; set; }
            public bool[] SlotStatus { get; set; } = new bool[12]; // false=nicht Aktiv, true=Aktiv      
        }
        /// <summary>
        /// Edit state of one day: WeeklyButton points at the hour being edited and is a fresh,
        /// unlisted button until the first click, and SlotStatusClone is the copy the panel edits
        /// and accept stores back.
        /// </summary>
        public class CurrentSelectedButtonModel
        {
            public WeeklyButtonsModel WeeklyButton = new WeeklyButtonsModel();
            public bool IsHourPanelVisible { get; set; }
            public bool[] SlotStatusClone { get; set; } = new bool[12];
        }
        /// <summary>
        /// One day. RecordDate supplies the weekday label, the weekday match on import and the date
        /// of saved blocks; unchecked days keep their buttons, reset to fully active, but produce
        /// no blocks.
        /// </summary>
        public class DayModel
        {
            public DateTime? RecordDate { get; set; } = null!;
            public bool IsSelectedDay { get; set; } = true;
            /// <summary>
            /// Hours in ascending order; CalculateWorkingInfo and the insertion in ChangeDay depend
            /// on that order.
            /// </summary>
            public List<WeeklyButtonsModel> List_ButtonsPerDay = new List<WeeklyButtonsModel>();
            public CurrentSelectedButtonModel Int__CurrentSelectedButton = new CurrentSelectedButtonModel();
            /// <summary>
            /// Badges for the day, replaced by CalculateWorkingInfo and emptied when the day is
            /// unchecked.
            /// </summary>
            public List<WorkingTimeDisplayModel> Int__List_WorkingTimeDisplay = new List<WorkingTimeDisplayModel>();
        }
        /// <summary>
        /// One segment while the badges are built: Timestamp is its run key and Hour its hour, and
        /// TimeSlot starts as the segment length and becomes its end minute.
        /// </summary>
        private class WorkingTimeModel
        {
            public long Timestamp { get; set; }
            public bool IsBreaking { get; set; }
            public int Hour { get; set; }
            public int TimeSlot { get; set; }
            public string DisplayInfo { get; set; } = string.Empty;
        }
        /// <summary>
        /// Text and colour of one badge; IsBreaking selects red.
        /// </summary>
        public class WorkingTimeDisplayModel
        {
            public bool IsBreaking { get; set; }
            public string DisplayInfo { get; set; } = string.Empty;
        }
        /// <summary>
        /// 288 flat slots for one imported date, where the index is hour × 12 + segment.
        /// </summary>
        public class ImportedSlotsPerDayModel
        {
            public DateTime? RecordDate { get; set; } = null!;
            public bool[] SlotStatus { get; set; } = new bool[288];
        }
        #endregion
    }
}
#endregion
