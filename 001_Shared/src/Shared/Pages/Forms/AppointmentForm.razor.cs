/*
 * Runs a barber booking flow as a Blazor component. It loads barbers, per-barber hairstyle offers
 * and hairstyles whenever parameters are set, renders the barbers as cards, and walks the user
 * through three modals: hairstyle, date and time slot, and confirmation. Every choice is written
 * into the shared item_edit draft: a barber click stores its UnixTS, a hairstyle click stores the
 * offer's UnixTS, the date picker stores RecordDate and reloads list_appointment, and the slot
 * radio stores SlotStart. Saving passes item_edit to the Appointment service and, on success,
 * opens the confirmation modal, whose OK button closes all three modals and starts a fresh draft.
 * Service failures are shown in a message box instead of being thrown.
 */
namespace Shared.Pages.Forms
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using p11.UI;
    using p11.UI.Services;
    using pE.DbApp.Models;
    using pE.Services.Dam;
    using pE.Services.GlobalState;
    using pE.Services.AppState;
    using pE.Services.Platform;
    using pE.Utility;
    using Shared.Services.Db;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;



    /// <summary>
    /// Builds its markup in BuildRenderTree rather than in a template. Each handler is created with
    /// EventCallback.Factory using this component as receiver, so the component re-renders after
    /// every handler; a flag or draft change made inside a handler shows up without an explicit
    /// StateHasChanged.
    /// </summary>
    public class AppointmentForm : ComponentBase
    {
        /// <summary>
        /// OnParametersSetAsync overwrites this with true before reading it, so a false value
        /// passed by a parent does not skip the loads.
        /// </summary>
        [Parameter]
        public bool LoadTrigger { get; set; }
        [Parameter]
        public bool LoadMoreButton { get; set; }
        [Parameter]
        public bool LoadMoreButtonScreen { get; set; }
        /// <summary>
        /// Invoked only after a save that comes back with an empty out_err, and only if the parent
        /// bound a handler.
        /// </summary>
        [Parameter]
        public EventCallback OnClickSave { get; set; }
        [Parameter]
        public EventCallback OnClickCancel { get; set; }
        [Parameter]
        public EventCallback OnClickDelete { get; set; }

        /// <summary>
        /// Starts empty and is replaced only by a non-null out_list from LoadBarber, so the shown
        /// code never sets it to null. It feeds the card grid and the barber name on the
        /// confirmation.
        /// </summary>
        List<AuthUsersExtendModel> list_barber { get; set; } = new List<AuthUsersExtendModel>();
        /// <summary>
        /// Each entry ties a barber (AuthUsersExtend_UnixTS) to a hairstyle (Hairstyle_UnixTS) and
        /// carries its own Price and HairstyleDuration. The hairstyle modal shows only the entries
        /// of the picked barber.
        /// </summary>
        List<UserHairstyleModel> list_userhairstyle { get; set; } = new List<UserHairstyleModel>();
        /// <summary>
        /// Used only as a lookup by UnixTS for the name, details and image of a hairstyle; a miss
        /// falls back to an empty HairstyleModel instead of failing.
        /// </summary>
        List<HairstyleModel> list_hairstyle { get; set; } = new List<HairstyleModel>();
        /// <summary>
        /// Holds the slots returned for the picked date, and each entry's SlotStart becomes one
        /// radio option. It is emptied when the time modal is closed with its Close button.
        /// </summary>
        List<AppointmentModel> list_appointment { get; set; } = new List<AppointmentModel>();

        /// <summary>
        /// Shared draft that collects the barber, the hairstyle offer, the date and the slot across
        /// the modals. OnSave sends this same instance, and the confirmation OK replaces it with a
        /// new model.
        /// </summary>
        AppointmentModel item_edit { get; set; } = new AppointmentModel();

        #region block | Services

        [Inject] IDamBase _dam { get; set; } = default!;
        [Inject] IGlobalStateBase _globalState { get; set; } = default!;
        [Inject] IAppStateBase _appState { get; set; } = default!;
        [Inject] IPlatformBase _platform { get; set; } = default!;
        /// <summary>
        /// Every load, save and exception path reports here with a Danger dialog that has a single
        /// "Ok" button; message texts go through _appState.T first.
        /// </summary>
        [Inject] IMessageBoxService _messageBoxService { get; set; } = default!;
        [Inject] IToastService _toastService { get; set; } = default!;


        // Data services
        [Inject] AuthUsersExtend _authuserextendService { get; set; } = default!;
        /// <summary>
        /// Each of these data services returns an object with out_list or out_err, which the load
        /// methods check before they replace a list.
        /// </summary>
        [Inject] UserHairstyle _userhairstyleService { get; set; } = default!;
        [Inject] Appointment _appointmentService { get; set; } = default!;
        [Inject] Hairstyle _hairstyleService { get; set; } = default!;
        [Inject] NavigationManager Navigation { get; set; } = default!;

        #endregion block | End Services


        /// <summary>
        /// Runs on first render and again each time the parent sets parameters, so the three lists
        /// are refetched every time. Blazor can render before this task finishes, so the barber
        /// grid may briefly show the empty initial lists.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            // Forces the branch below, so the loads run on every parameter set.
            LoadTrigger = true;

            if (LoadTrigger)
            {
                //Get Main Data
                await LoadBarber();
                // The loads are awaited one after another. A failing load shows its dialog and
                // keeps its previous list, and the next load still runs, because each load catches
                // its own exceptions.
                await LoadUserHairstyle();
                await LoadHairstyle();
            }
        }

        /// <summary>
        /// Fills list_barber from LoadByUserRoleAndUserHairstyle. It reports problems in two ways:
        /// a null result or a null out_list shows the service's out_err, and a thrown exception
        /// shows context from ErrorHelper. Neither path rethrows, so the caller always continues.
        /// </summary>
        async Task LoadBarber()
        {
            try
            {
                //Barber
                var o_barber = await _authuserextendService.LoadByUserRoleAndUserHairstyle();
                // An empty out_list counts as success and clears the grid. Only a missing list is
                // treated as an error.
                if (o_barber != null && o_barber.out_list != null)
                {
                    list_barber = o_barber.out_list;
                }
                else
                {
                    // Builds the optional suffix. With out_err "timeout" the text becomes the
                    // translated "An unexpected error occurred." followed by " Description:
                    // timeout"; with no out_err only the first sentence is shown.
                    string error = o_barber?.out_err ?? "";
                    await _messageBoxService.ShowOkAsync(
                    _appState.T("Error"),
                    _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(error) ? "" : " " + _appState.T("Description") + ": " + error),
                    DialogPurpose.Danger, "Ok");
                }
            }
            catch (Exception E)
            {
                // The exception text is passed through ErrorHelper.GetErrorContext and appended
                // after " Info: "; the list keeps whatever it held before.
                await _messageBoxService.ShowOkAsync(
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(E.Message), DialogPurpose.Danger, "Ok");
            }
        }

        /// <summary>
        /// Same success and error handling as LoadBarber, filling list_userhairstyle from the
        /// unfiltered Load call. Filtering by barber happens at render time.
        /// </summary>
        async Task LoadUserHairstyle()
        {
            try
            {
                var o_userhairstyle = await _userhairstyleService.Load();
                if (o_userhairstyle != null && o_userhairstyle.out_list != null)
                {
                    list_userhairstyle = o_userhairstyle.out_list;
                }
                else
                {
                    string error = o_userhairstyle?.out_err ?? "";
                    await _messageBoxService.ShowOkAsync(
                    _appState.T("Error"),
                    _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(error) ? "" : " " + _appState.T("Description") + ": " + error),
                    DialogPurpose.Danger, "Ok");
                }
            }
            catch (Exception E)
            {
                await _messageBoxService.ShowOkAsync(
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(E.Message), DialogPurpose.Danger, "Ok");
            }
        }

        /// <summary>
        /// Same handling again for list_hairstyle. The hairstyle modal and the confirmation both
        /// rely on this list to resolve names and images.
        /// </summary>
        async Task LoadHairstyle()
        {
            try
            {
                var o_hairstyle = await _hairstyleService.Load();
                if (o_hairstyle != null && o_hairstyle.out_list != null)
                {
                    list_hairstyle = o_hairstyle.out_list;
                }
                else
                {
                    string error = o_hairstyle?.out_err ?? "";
                    await _messageBoxService.ShowOkAsync(
                    _appState.T("Error"),
                    _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(error) ? "" : " " + _appState.T("Description") + ": " + error),
                    DialogPurpose.Danger, "Ok");
                }
            }
            catch (Exception E)
            {
                await _messageBoxService.ShowOkAsync(
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(E.Message), DialogPurpose.Danger, "Ok");
            }
        }

        /// <summary>
        /// Called from the date picker's ValueChanged with item_edit itself, so the date adjustment
        /// below changes the draft that is later saved, not a copy.
        /// </summary>
        async Task LoadAppointmentByRecordDate(AppointmentModel item)
        {
            try
            {
                // The picked date is never allowed to lie before today: an earlier date is
                // replaced with today's date on the shared item_edit before the query runs, so the
                // later save uses the moved date as well. A cleared date stays empty, and the load
                // then lists no slots.
                if (item.RecordDate?.Date < DateTime.Now.Date)
                {
                    item.RecordDate = DateTime.Now.Date;
                }

                // The whole draft is passed in, so the service receives the barber and offer keys
                // alongside RecordDate. On a good result the slot list is replaced; otherwise it
                // keeps the slots of the previous date.
                var o_appointment = await _appointmentService.LoadByRecordDate(item);
                if (o_appointment != null && o_appointment.out_list != null)
                {
                    list_appointment = o_appointment.out_list;
                }
                else
                {
                    string error = o_appointment?.out_err ?? "";
                    await _messageBoxService.ShowOkAsync(
                    _appState.T("Error"),
                    _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(error) ? "" : " " + _appState.T("Description") + ": " + error),
                    DialogPurpose.Danger, "Ok");
                }
            }
            catch (Exception E)
            {
                await _messageBoxService.ShowOkAsync(
                _appState.T("Error"),
                _appState.T("An unexpected error has occurred.") + " Info: " + ErrorHelper.GetErrorContext(E.Message), DialogPurpose.Danger, "Ok");
            }
        }

        /// <summary>
        /// Turns a slot index into an "HH:mm" label. The slot radio, the past-slot filter and the
        /// confirmation's time line all use it.
        /// </summary>
        string FormatSlotToTime(int slot)
        {
            // each slot is 5 minutes, slot 0 starts at 00:00
            int minutes = slot * 5;
            // Example: slot 102 gives 510 minutes, so h is 8 and m is 30, and the label is
            // "08:30".
            int h = minutes / 60;
            int m = minutes % 60;
            // The hour is not wrapped at 24, so slot 288 gives 1440 minutes, which shows as
            // "24:00".
            return $"{h:D2}:{m:D2}";
        }

        private bool hideSlot = false;
        /// <summary>
        /// Visibility of the hairstyle modal. A barber click sets it, the modal's own Back updates
        /// it through VisibleChanged, and the confirmation OK clears it.
        /// </summary>
        bool UserHairstyleModal = false;

        /// <summary>
        /// Saves the draft and moves the flow to the confirmation. Success requires a non-null
        /// result with an empty out_err, which is a different test from the loads' out_list check.
        /// </summary>
        async Task OnSave(AppointmentModel item)
        {
            try
            {
                var o = await _appointmentService.Save(item);
                if (o != null && string.IsNullOrEmpty(o.out_err))
                {
                    // The confirmation modal opens on the next render. The time modal is closed
                    // afterwards by the Save button handler, not here.
                    CheckModal = true;
                    if (OnClickSave.HasDelegate)
                    {
                        await OnClickSave.InvokeAsync();
                    }
                }
                else
                {
                    // A null result and an error string are reported the same way. CheckModal
                    // stays false, so the confirmation does not appear.
                    string error = o?.out_err ?? string.Empty;
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An unexpected error occurred.") + (string.IsNullOrEmpty(error) ? "" : " " + _appState.T("Description") + ": " + error), DialogPurpose.Danger, "Ok");
                }
            }
            catch (Exception ex)
            {
                // The exception path adds a support hint and a translated "Info" label, unlike the
                // load methods.
                await _messageBoxService.ShowOkAsync(_appState.T("Error"),
                    _appState.T("An unexpected error has occurred. Please contact support.") + " " + _appState.T("Info") + ": " + ErrorHelper.GetErrorContext(ex.Message),
                    DialogPurpose.Danger, "Ok");
            }
        }

        /// <summary>
        /// Visibility of the date and time modal. A hairstyle click sets it, and the Close button,
        /// the Save button and the confirmation OK clear it.
        /// </summary>
        bool AppointmentModal = false;
        /// <summary>
        /// Visibility of the confirmation modal. Only a successful OnSave sets it, and only the OK
        /// button or the modal's own Back clears it.
        /// </summary>
        bool CheckModal = false;
        /// <summary>
        /// Created once per component instance, so the three modals keep distinct, stable Ids
        /// across renders.
        /// </summary>
        Guid guidModalHairstyle = Guid.NewGuid();
        Guid guidModalTime = Guid.NewGuid();
        Guid guidModalConfirm = Guid.NewGuid();

        #region block | Layout

        /// <summary>
        /// Renders the barber grid followed by three modals whose Visible parameters come from the
        /// flags above. Because the modals are always in the tree, the draft's state shows through
        /// each open modal at once. The hairstyle modal stays open underneath while the time and
        /// confirmation modals are shown.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            //Barber list
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container col-12");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row row-cols-1 row-cols-lg-2 g-4 justify-content-center");
            if (list_barber != null)
            {
                foreach (var item in list_barber)
                {
                    // The loop reuses sequence numbers 4 to 34 for every barber. Blazor diffs by
                    // these fixed literals, so they must stay constant per code position and must
                    // not be computed from the loop.
                    builder.OpenComponent<P11Button>(4);
                    builder.AddComponentParameter(5, "ButtonVariant", (ButtonVariant?)ButtonVariant.Primary);
                    builder.AddComponentParameter(6, "AriaLabel", _appState.T("Barber") + " " + item.DisplayName);
                    // The lambda captures this iteration's item, so each card stores its own
                    // barber's UnixTS.
                    builder.AddComponentParameter(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                    {
                        UserHairstyleModal = true;
                        // Only the barber key changes here. An offer picked earlier for another
                        // barber stays in UserHairstyle_UnixTS until a new hairstyle is clicked.
                        item_edit.AuthUsersExtend_UnixTS = item.UnixTS;
                    }));
                    builder.AddAttribute(8, "ChildContent", (RenderFragment)(card =>
                    {
                        card.OpenElement(9, "div");
                        card.AddAttribute(10, "class", "col h-100");
                        card.OpenElement(11, "div");
                        card.AddAttribute(12, "class", "card jaltetor-glass ptonso-service-card ptonso-card-glow h-100 overflow-hidden position-relative border-0");
                        card.AddAttribute(13, "style", "min-height: 220px;");
                        card.OpenElement(14, "div");
                        card.AddAttribute(15, "class", "row g-0 align-items-stretch h-100");
                        card.OpenElement(16, "div");
                        card.AddAttribute(17, "class", "col-5");
                        card.OpenElement(18, "img");
                        // Builds a data URI from the base64 thumbnail, with the MIME type that
                        // Appl.DetectMimeFromBase64 returns for the same string.
                        card.AddAttribute(19, "src", "data:" + Appl.DetectMimeFromBase64(item.imgJpegThumbnail) + ";base64," + item.imgJpegThumbnail);
                        card.AddAttribute(20, "class", "w-100 h-100 object-fit-cover d-block");
                        card.AddAttribute(21, "alt", "Usluga");
                        card.CloseElement();
                        card.CloseElement();
                        card.AddMarkupContent(22, "\r\n\r\n                ");
                        card.OpenElement(23, "div");
                        card.AddAttribute(24, "class", "col-7");
                        card.OpenElement(25, "div");
                        card.AddAttribute(26, "class", "d-flex flex-column h-100 p-4 justify-content-between");
                        card.OpenElement(27, "div");
                        card.OpenElement(28, "h4");
                        card.AddAttribute(29, "class", "fw-bold mb-2 ptonso-display-title");
                        card.AddContent(30, item.DisplayName);
                        card.CloseElement();
                        card.AddMarkupContent(31, "\r\n                            ");
                        card.OpenElement(32, "p");
                        card.AddAttribute(33, "class", "ptonso-text small opacity-75");
                        card.AddContent(34, item.Details);
                        card.CloseElement();
                        card.CloseElement();
                        card.CloseElement();
                        card.CloseElement();
                        card.CloseElement();
                        card.CloseElement();
                        card.CloseElement();
                    }));
                    // Closes the P11Button opened for this barber. The card markup above is its
                    // ChildContent, so the whole card acts as the button.
                    builder.CloseComponent();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n\r\n");

            //Hairstyle selection
            builder.OpenComponent<P11ModalNative>(36);
            // Full-screen hairstyle picker for the barber stored in item_edit.
            builder.AddComponentParameter(37, "NativeDevice", _appState.NativeDeviceType);
            builder.AddComponentParameter(38, "Title", _appState.T("Booking: Select hairstyle"));
            builder.AddComponentParameter(39, "IsFullScreen", true);
            builder.AddComponentParameter(40, "Id", guidModalHairstyle);
            builder.AddComponentParameter(41, "ShowHeaderSeparator", true);
            builder.AddComponentParameter(42, "CloseButtonText", "Back");
            builder.AddComponentParameter(43, "CloseButtonIconCss", "bi bi-chevron-left");
            builder.AddComponentParameter(44, "AriaLabelledby", _appState.T("Booking: Select hairstyle"));
            builder.AddComponentParameter(45, "CssClassContent", "p11-form-bg-01");
            builder.AddComponentParameter(46, "Size", Size.Large);
            builder.AddComponentParameter(47, "Visible", UserHairstyleModal);
            // Writes the modal's own close back into the flag. Without this, the next render would
            // pass Visible true again and reopen it.
            builder.AddComponentParameter(48, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => UserHairstyleModal = value));
            builder.AddAttribute(49, "HeaderAction", (RenderFragment)(header => { }));
            builder.AddAttribute(50, "BodyContent", (RenderFragment)(body =>
            {
                body.OpenElement(51, "div");
                body.AddAttribute(52, "class", "container col-12");
                body.OpenElement(53, "div");
                body.AddAttribute(54, "class", "row row-cols-1 row-cols-lg-2 g-4 justify-content-center");
                if (list_userhairstyle != null)
                {
                    foreach (var item in list_userhairstyle)
                    {
                        // Shows only the offers whose barber key equals the draft's barber key. A
                        // barber with no offers gets an empty grid.
                        if (item.AuthUsersExtend_UnixTS != item_edit.AuthUsersExtend_UnixTS)
                        {
                            continue;
                        }

                        // Resolves the hairstyle behind this offer. A missing hairstyle renders
                        // with an empty name, empty details and an empty image source instead of
                        // throwing.
                        var hairstyle = list_hairstyle.FirstOrDefault(h => h.UnixTS == item.Hairstyle_UnixTS) ?? new HairstyleModel();
                        body.OpenComponent<P11Button>(55);
                        body.AddComponentParameter(56, "ButtonVariant", (ButtonVariant?)ButtonVariant.Primary);
                        body.AddComponentParameter(57, "AriaLabel", _appState.T("Hairstyle") + " " + hairstyle.DisplayName);
                        body.AddComponentParameter(58, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                        {
                            AppointmentModal = true;
                            // Stores the offer's own UnixTS, not the hairstyle's. The confirmation
                            // later resolves the hairstyle through this offer.
                            item_edit.UserHairstyle_UnixTS = item.UnixTS;
                        }));
                        body.AddAttribute(59, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenElement(60, "div");
                            card.AddAttribute(61, "class", "col h-100");
                            card.OpenElement(62, "div");
                            card.AddAttribute(63, "class", "card jaltetor-glass ptonso-service-card ptonso-card-glow h-100 overflow-hidden position-relative border-0");
                            card.OpenElement(64, "div");
                            card.AddAttribute(65, "class", "row g-0 align-items-stretch h-100");
                            card.OpenElement(66, "div");
                            card.AddAttribute(67, "class", "col-4");
                            card.OpenElement(68, "img");
                            card.AddAttribute(69, "src", "data:" + Appl.DetectMimeFromBase64(hairstyle.imgJpeg) + ";base64," + hairstyle.imgJpeg);
                            card.AddAttribute(70, "class", "w-100 h-100 object-fit-cover d-block");
                            card.AddAttribute(71, "alt", "Usluga");
                            card.CloseElement();
                            card.CloseElement();
                            card.AddMarkupContent(72, "\r\n\r\n                                        ");
                            card.OpenElement(73, "div");
                            card.AddAttribute(74, "class", "col-8");
                            card.OpenElement(75, "div");
                            card.AddAttribute(76, "class", "d-flex flex-column h-100 p-4 justify-content-between");
                            card.OpenElement(77, "div");
                            card.OpenElement(78, "h4");
                            card.AddAttribute(79, "class", "fw-bold mb-2 ptonso-display-title");
                            card.AddContent(80, hairstyle.DisplayName);
                            card.CloseElement();
                            card.AddMarkupContent(81, "\r\n                                                    ");
                            card.OpenElement(82, "p");
                            card.AddAttribute(83, "class", "ptonso-text small opacity-75");
                            card.AddContent(84, hairstyle.Details);
                            card.CloseElement();
                            card.CloseElement();
                            card.AddMarkupContent(85, "\r\n\r\n                                                ");
                            card.OpenElement(86, "div");
                            card.AddAttribute(87, "class", "pt-3 border-top border-white border-opacity-10");
                            card.OpenElement(88, "div");
                            card.AddAttribute(89, "class", "d-flex align-items-center gap-4");
                            card.OpenElement(90, "div");
                            card.AddAttribute(91, "class", "text-nowrap");
                            card.AddMarkupContent(92, "<i class=\"bi bi-tag me-1 text-accent\"></i>");
                            // The price shown is the offer's Price for this barber, not a field of
                            // HairstyleModel.
                            card.AddContent(93, item.Price);
                            card.AddContent(94, " RSD");
                            card.CloseElement();
                            card.AddMarkupContent(95, "\r\n                                                        ");
                            card.OpenElement(96, "div");
                            card.AddAttribute(97, "class", "text-nowrap");
                            card.AddMarkupContent(98, "<i class=\"bi bi-clock me-1 text-accent\"></i>");
                            // HairstyleDuration is counted in five-minute slots, like SlotStart; 6
                            // slots show as "30 min".
                            card.AddContent(99, item.HairstyleDuration * 5);
                            card.AddContent(100, " min");
                            card.CloseElement();
                            card.CloseElement();
                            card.CloseElement();
                            card.CloseElement();
                            card.CloseElement();
                            card.CloseElement();
                            card.CloseElement();
                            card.CloseElement();
                        }));
                        body.CloseComponent();
                    }
                }
                body.CloseElement();
                body.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(101, "\r\n\r\n");

            //Date and time selection
            builder.OpenComponent<P11ModalNative>(102);
            // Date and slot picker. Its body reads item_edit and list_appointment on every render.
            builder.AddComponentParameter(103, "NativeDevice", _appState.NativeDeviceType);
            builder.AddComponentParameter(104, "Title", _appState.T("Booking: Select time"));
            builder.AddComponentParameter(105, "Id", guidModalTime);
            builder.AddComponentParameter(106, "ShowHeaderSeparator", true);
            builder.AddComponentParameter(107, "CloseButtonText", "Back");
            builder.AddComponentParameter(108, "CloseButtonIconCss", "bi bi-chevron-left");
            builder.AddComponentParameter(109, "AriaLabelledby", _appState.T("Booking: Select time"));
            builder.AddComponentParameter(110, "CssClassContent", "p11-form-bg-01");
            builder.AddComponentParameter(111, "Size", Size.Large);
            builder.AddComponentParameter(112, "Visible", AppointmentModal);
            builder.AddComponentParameter(113, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => AppointmentModal = value));
            builder.AddAttribute(114, "HeaderAction", (RenderFragment)(header => { }));
            builder.AddAttribute(115, "BodyContent", (RenderFragment)(body =>
            {
                body.OpenComponent<P11DatePicker>(116);
                body.AddComponentParameter(117, "Label", _appState.T("Date"));
                body.AddComponentParameter(118, "Description", "Please enter date");
                // Shows the current moment when the stored date is earlier than now, including
                // today at midnight. A null RecordDate compares as false and stays null, so the
                // picker starts empty and no slots load until a date is picked.
                body.AddComponentParameter(119, "Value", item_edit.RecordDate < DateTime.Now ? DateTime.Now : item_edit.RecordDate);
                // Every pick stores the date and then reloads the slots. An earlier date is moved
                // to today inside LoadAppointmentByRecordDate before the query runs.
                body.AddComponentParameter(120, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, async (DateTime? newDate) =>
                {
                    item_edit.RecordDate = newDate;
                    await LoadAppointmentByRecordDate(item_edit);
                }));
                body.AddComponentParameter(121, "ShowDevelopmentErrors", false);
                body.CloseComponent();
                body.AddMarkupContent(122, "\r\n\r\n\r\n        ");
                body.OpenComponent<P11ButtonRadio<int>>(123);
                body.AddComponentParameter(124, "Label", "");
                body.AddComponentParameter(125, "ButtonVariant", ButtonVariant.Secondary);
                body.AddComponentParameter(126, "CssClassGroup", "");
                body.AddComponentParameter(127, "ButtonSize", Size.Medium);
                // Binds the radio group to SlotStart. While it is 0, only a slot whose SlotStart
                // is 0 would appear selected.
                body.AddComponentParameter(128, "Value", item_edit.SlotStart);
                body.AddComponentParameter(129, "ValueChanged", EventCallback.Factory.Create<int>(this, value => item_edit.SlotStart = value));
                body.AddAttribute(130, "ChildContent", (RenderFragment)(slots =>
                {
                    slots.OpenElement(131, "div");
                    slots.AddAttribute(132, "class");
                    // Iterates the slots of the last successful load. After Close empties the
                    // list, nothing is rendered until a date is picked again.
                    foreach (var slot in list_appointment)
                    {
                        //skip slots that already passed today
                        if (item_edit.RecordDate.HasValue
                            && item_edit.RecordDate.Value.Date == DateTime.Now.Date
                            && TimeSpan.Parse(FormatSlotToTime(slot.SlotStart)) < DateTime.Now.TimeOfDay)
                        {
                            continue;
                        }

                        slots.OpenComponent<P11ButtonRadioOption<int>>(133);
                        // The option's value is the raw slot index, which ValueChanged copies into
                        // item_edit.SlotStart; the text is only its clock label.
                        slots.AddComponentParameter(134, "Value", slot.SlotStart);
                        slots.AddComponentParameter(135, "Text", FormatSlotToTime(slot.SlotStart));
                        slots.AddComponentParameter(136, "CssClass", "flex-fill p-1");
                        slots.AddComponentParameter(137, "style", "height:50px; width:70px;");
                        slots.CloseComponent();
                    }
                    slots.CloseElement();
                }));
                body.CloseComponent();
            }));
            builder.AddAttribute(138, "FooterContent", (RenderFragment)(footer =>
            {
                footer.OpenComponent<P11Button>(139);
                footer.AddComponentParameter(140, "Text", _appState.T("Close"));
                footer.AddComponentParameter(141, "class", "btn-ptons-secondary");
                footer.AddComponentParameter(142, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    AppointmentModal = false;
                    // Closing clears the date, the slot and the listed slots, so reopening this
                    // modal starts with an empty choice. The barber and hairstyle picks are kept.
                    item_edit.RecordDate = null;
                    // 0 is also the radio group's value when nothing is chosen.
                    item_edit.SlotStart = 0;
                    list_appointment = new List<AppointmentModel>();
                }));
                footer.CloseComponent();
                footer.AddMarkupContent(143, "\r\n            ");
                footer.OpenComponent<P11Button>(144);
                footer.AddComponentParameter(145, "class", "btn-ptons-primary");
                footer.AddComponentParameter(146, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    // Awaited first, so any error dialog from the save finishes before the modal
                    // flag changes.
                    await OnSave(item_edit);
                    // Closes the time modal whether or not the save succeeded. After a failure the
                    // draft keeps its date and slot, and reopening the modal shows them again.
                    AppointmentModal = false;
                }));
                footer.AddAttribute(147, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(148, _appState.T("Save"));
                }));
                footer.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(149, "\r\n\r\n");

            //Confirmation
            builder.OpenComponent<P11ModalNative>(150);
            // Read-only summary of the saved draft. It opens only after OnSave succeeds.
            builder.AddComponentParameter(151, "NativeDevice", _appState.NativeDeviceType);
            builder.AddComponentParameter(152, "Title", _appState.T("Confirm Appointment"));
            builder.AddComponentParameter(153, "Id", guidModalConfirm);
            builder.AddComponentParameter(154, "ShowHeaderSeparator", true);
            builder.AddComponentParameter(155, "CloseButtonText", "Back");
            builder.AddComponentParameter(156, "CloseButtonIconCss", "bi bi-chevron-left");
            builder.AddComponentParameter(157, "AriaLabelledby", "modalTitle1Help");
            builder.AddComponentParameter(158, "CssClassContent", "p11-form-bg-01");
            builder.AddComponentParameter(159, "Size", Size.Large);
            builder.AddComponentParameter(160, "Visible", CheckModal);
            // Same write-back as the other modals. Closing with Back here leaves item_edit
            // unchanged and the hairstyle modal still open.
            builder.AddComponentParameter(161, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => CheckModal = value));
            builder.AddAttribute(162, "HeaderAction", (RenderFragment)(header => { }));
            builder.AddAttribute(163, "BodyContent", (RenderFragment)(body =>
            {
                if (item_edit == null)
                {
                    return;
                }

                // Resolves the summary in a chain: the offer by the draft's UserHairstyle_UnixTS,
                // then the hairstyle by that offer's Hairstyle_UnixTS. A broken link at any step
                // yields empty names instead of an exception.
                var userHairstyle = list_userhairstyle.FirstOrDefault(h => h.UnixTS == item_edit.UserHairstyle_UnixTS) ?? new UserHairstyleModel();
                var hairstyle = list_hairstyle.FirstOrDefault(h => h.UnixTS == userHairstyle.Hairstyle_UnixTS) ?? new HairstyleModel();
                // The barber is matched by the key stored when the card was clicked; it falls back
                // to an empty model.
                var barber = list_barber.FirstOrDefault(h => h.UnixTS == item_edit.AuthUsersExtend_UnixTS) ?? new AuthUsersExtendModel();

                body.OpenElement(164, "div");
                body.AddAttribute(165, "class", "ptonso-confirm-card p-4");
                body.OpenElement(166, "h3");
                body.AddAttribute(167, "class", "ptonso-display-title mb-4 text-center");
                body.AddContent(168, _appState.T("Confirm Appointment"));
                body.CloseElement();
                body.AddMarkupContent(169, "\r\n\r\n                <div class=\"ptonso-divider mb-4\"></div>\r\n\r\n                ");
                body.OpenElement(170, "div");
                body.AddAttribute(171, "class", "row g-4");

                body.OpenElement(172, "div");
                body.AddAttribute(173, "class", "col-md-6");
                body.OpenElement(174, "div");
                body.AddAttribute(175, "class", "d-flex align-items-center gap-3 mb-3");
                body.AddMarkupContent(176, "<div class=\"ptonso-icon-circle\"><i class=\"bi bi-person-badge\"></i></div>\r\n                            ");
                body.OpenElement(177, "div");
                body.OpenElement(178, "small");
                body.AddAttribute(179, "class", "text-muted d-block");
                body.AddContent(180, _appState.T("Barber"));
                body.CloseElement();
                body.AddMarkupContent(181, "\r\n                                ");
                body.OpenElement(182, "span");
                body.AddAttribute(183, "class", "ptonso-value");
                body.AddContent(184, barber.DisplayName);
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.AddMarkupContent(185, "\r\n                    ");

                body.OpenElement(186, "div");
                body.AddAttribute(187, "class", "col-md-6");
                body.OpenElement(188, "div");
                body.AddAttribute(189, "class", "d-flex align-items-center gap-3 mb-3");
                body.AddMarkupContent(190, "<div class=\"ptonso-icon-circle\"><i class=\"bi bi-scissors\"></i></div>\r\n                            ");
                body.OpenElement(191, "div");
                body.OpenElement(192, "small");
                body.AddAttribute(193, "class", "text-muted d-block");
                body.AddContent(194, _appState.T("Hairstyle"));
                body.CloseElement();
                body.AddMarkupContent(195, "\r\n                                ");
                body.OpenElement(196, "span");
                body.AddAttribute(197, "class", "ptonso-value");
                body.AddContent(198, hairstyle.DisplayName);
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.AddMarkupContent(199, "\r\n\r\n                    ");

                body.OpenElement(200, "div");
                body.AddAttribute(201, "class", "col-md-6");
                body.OpenElement(202, "div");
                body.AddAttribute(203, "class", "d-flex align-items-center gap-3 mb-3");
                body.AddMarkupContent(204, "<div class=\"ptonso-icon-circle\"><i class=\"bi bi-calendar3\"></i></div>\r\n                            ");
                body.OpenElement(205, "div");
                body.OpenElement(206, "small");
                body.AddAttribute(207, "class", "text-muted d-block");
                body.AddContent(208, _appState.T("Date"));
                body.CloseElement();
                body.AddMarkupContent(209, "\r\n                                ");
                body.OpenElement(210, "span");
                body.AddAttribute(211, "class", "ptonso-value");
                // Day, full month name and year, formatted in the current culture; a null date
                // shows nothing.
                body.AddContent(212, item_edit.RecordDate?.ToString("dd. MMMM yyyy"));
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.AddMarkupContent(213, "\r\n\r\n                    ");

                body.OpenElement(214, "div");
                body.AddAttribute(215, "class", "col-md-6");
                body.OpenElement(216, "div");
                body.AddAttribute(217, "class", "d-flex align-items-center gap-3 mb-3");
                body.AddMarkupContent(218, "<div class=\"ptonso-icon-circle\"><i class=\"bi bi-clock\"></i></div>\r\n                            ");
                body.OpenElement(219, "div");
                body.OpenElement(220, "small");
                body.AddAttribute(221, "class", "text-muted d-block");
                body.AddContent(222, _appState.T("Time"));
                body.CloseElement();
                body.AddMarkupContent(223, "\r\n                                ");
                body.OpenElement(224, "span");
                body.AddAttribute(225, "class", "ptonso-value");
                // Same slot-to-clock conversion as the radio labels: slot 102 shows "08:30".
                body.AddContent(226, FormatSlotToTime(item_edit.SlotStart));
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
                body.AddMarkupContent(227, "\r\n\r\n                ");

                body.OpenElement(228, "div");
                body.AddAttribute(229, "class", "ptonso-price-tag_Check mt-4");
                body.OpenElement(230, "span");
                body.AddAttribute(231, "class", "price-label");
                body.AddContent(232, _appState.T("Total price"));
                body.AddContent(233, ":");
                body.CloseElement();
                body.AddMarkupContent(234, "\r\n                    ");
                body.OpenElement(235, "span");
                body.AddAttribute(236, "class", "price-amount");
                // Price of the chosen offer. An unresolved offer shows the default Price of a new
                // UserHairstyleModel.
                body.AddContent(237, userHairstyle.Price);
                body.AddContent(238, " RSD");
                body.CloseElement();
                body.CloseElement();
                body.AddMarkupContent(239, "\r\n                ");

                body.OpenElement(240, "div");
                body.AddAttribute(241, "class", "ptonso-price-tag_Check mt-4");
                body.OpenElement(242, "span");
                body.AddAttribute(243, "class", "price-label");
                body.AddContent(244, _appState.T("Total duration"));
                body.AddContent(245, ":");
                body.CloseElement();
                body.AddMarkupContent(246, "\r\n                    ");
                body.OpenElement(247, "span");
                body.AddAttribute(248, "class", "price-amount");
                // Offer duration converted from five-minute slots to minutes, as in the hairstyle
                // cards.
                body.AddContent(249, userHairstyle.HairstyleDuration * 5);
                body.AddContent(250, " min");
                body.CloseElement();
                body.CloseElement();
                body.CloseElement();
            }));
            builder.AddAttribute(251, "FooterContent", (RenderFragment)(footer =>
            {
                footer.OpenComponent<P11Button>(252);
                footer.AddComponentParameter(253, "class", "btn-ptons-primary");
                // Ends the booking by clearing all three modal flags and replacing the draft. The
                // next booking then starts from the barber grid with no keys, date or slot set.
                footer.AddComponentParameter(254, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    CheckModal = false;
                    AppointmentModal = false;
                    UserHairstyleModal = false;
                    item_edit = new AppointmentModel();
                }));
                footer.AddAttribute(255, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(256, "OK");
                }));
                footer.CloseComponent();
            }));
            builder.CloseComponent();
        }

        #endregion block | End Layout
    }
}
