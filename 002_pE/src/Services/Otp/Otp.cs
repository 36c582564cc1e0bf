/*
 * A Blazor component for entering a second sign-in secret: either a local PIN or a six-digit
 * one-time code, picked when the component starts. Each code box writes one digit into OtpDigits,
 * and JavaScript moves focus between the boxes. Once all six boxes hold digits, the joined code is
 * reported through OnSecretEnteredAction if it is set, and otherwise through OnSecretEntered. A
 * PIN is compared with the Pin parameter after a two-second wait, and only a match is reported.
 * The "Lost Authenticator?" section reports the backup code, account and password through the same
 * callback with an empty code, and the storage buttons can switch the component into a state that
 * shows only a message.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using p11.UI;
using p11.UI.Services;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.Platform;
using pE.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace pE.Services.Otp
{
    /// <summary>
    /// The component keeps its state in private fields between renders and rebuilds the whole tree
    /// from them in BuildRenderTree. Each handler changes those fields and then calls
    /// StateHasChanged. The tuple sent to the callbacks is always ordered as code, backup code,
    /// account and password, and the fields that do not apply are empty strings.
    /// </summary>
    public class Otp : ComponentBase, IDisposable
    {
        // Component-scoped services
        [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
        [Inject] private IPlatformBase _platform { get; set; } = null!;
        [Inject] private IAppStateBase _appState { get; set; } = null!;
        [Inject] private IToastService _toastService { get; set; } = null!;
        [Inject] private IDamBase _dam { get; set; } = null!;
        [Inject] private IMessageBoxService _messageBoxService { get; set; } = null!;

        // Parameters
        [Parameter] public string? EmailHash { get; set; }
        [Parameter] public string? PasswordHash { get; set; }
        [Parameter] public EventCallback<(string otpInput, string otpBackupCode, string account, string password)> OnSecretEntered { get; set; }
        [Parameter] public Action<(string otpInput, string otpBackupCode, string account, string password)>? OnSecretEnteredAction { get; set; }
        [Parameter] public string? Pin { get; set; }

        /// <summary>
        /// inputRefs and OtpDigits are both indexed by box position, from 0 to 5. They must stay
        /// the same length as the literal 6 used in RenderOtpInput.
        /// </summary>
        private ElementReference[] inputRefs = new ElementReference[6];
        private string[] OtpDigits = new string[6];
        private string PinValue = string.Empty;
        private string? _otpErrorMessage;
        private string? _infoMessage;
        private string? _resetErrorMessage;
        /// <summary>
        /// Set from a non-empty Pin in OnInitialized. It decides which input ResetInternalState
        /// clears and which element gets focus, and ShowPinInput also checks the app state before
        /// rendering the PIN field.
        /// </summary>
        private bool _isPin;
        private OtpParametersModel _otpParametersForm = new OtpParametersModel();
        private OtpParametersModel _otpParametersLogin = new OtpParametersModel();
        private P11Input<string>? pinInputRef;
        /// <summary>
        /// Only ResetStorageLocation sets this, and nothing in this class sets it back to false.
        /// Once set, only the message is rendered, without a spinner, until the component is
        /// created again.
        /// </summary>
        private bool _infoMessageOnly = false;

        [Parameter]
        public int FocusDelayMilliseconds { get; set; } = 100;

        /// <summary>
        /// The PIN field appears only in the native app, and only when there is no internet
        /// connection or storage is local. Otherwise the six code boxes are shown, even when _isPin
        /// is true.
        /// </summary>
        private bool ShowPinInput =>
            _isPin
            && _appState.IsNativeApp.GetValueOrDefault()
            && (!_appState.IsInternetConnected || _appState.StorageLocation == STORAGE_LOCATION.LOCAL);

        /// <summary>
        /// The sequence numbers in the helper methods never overlap, so the renderer can match each
        /// element across renders whichever branch runs.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-content-center gap-2 my-4");
            // When the component is in the message-only state, the inputs, the storage buttons and
            // the revoke section are all left out.
            if (!_infoMessageOnly) {
                if (ShowPinInput)
                    RenderPinInput(builder);
                else
                    RenderOtpInput(builder);
            }
            builder.CloseElement();

            if (!_infoMessageOnly)
                RenderStorageButtons(builder);

            RenderMessages(builder);

            // The revoke section belongs to the code flow only, so it is hidden when a PIN is
            // expected.
            if (!_isPin && !_infoMessageOnly)
                RenderRevokeSection(builder);
        }

        private void RenderPinInput(RenderTreeBuilder builder)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "my-4 form-floating");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "input-group");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "style", "background: #f0f8ff;");
            builder.OpenComponent<P11Input<string>>(8);
            builder.AddComponentParameter(9, "Label", _appState.T("PIN"));
            builder.AddComponentParameter(10, "InputType", "password");
            // Only the Enter key submits through HandlePinInput. The typed text reaches PinValue
            // separately, through ValueChanged.
            builder.AddComponentParameter(11, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandlePinInput));
            builder.AddComponentParameter(12, "UseFloatingLabel", true);
            builder.AddComponentParameter(13, "Description", _appState.T("Please enter your PIN."));
            builder.AddComponentParameter(14, "Value", PinValue);
            builder.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PinValue = value));
            // Stores the P11Input instance so that SetFocus and OnParametersSetAsync can call
            // FocusAsync on it.
            builder.AddComponentReferenceCapture(16, component => pinInputRef = (P11Input<string>)component);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenComponent<P11Button>(18);
            builder.AddComponentParameter(19, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, PinInput));
            builder.AddComponentParameter(20, "IconClass", "bi bi-check-lg");
            // This value is taken at render time. Each ValueChanged updates PinValue and
            // re-renders, so the button is enabled as soon as the field holds text.
            builder.AddComponentParameter(21, "IsDisabled", string.IsNullOrEmpty(PinValue));
            builder.AddComponentParameter(22, "Size", Size.Medium);
            builder.AddComponentParameter(23, "AriaLabel", _appState.T("Ok"));
            builder.AddComponentParameter(24, "Title", _appState.T("Ok"));
            builder.AddComponentParameter(25, "ButtonVariant", ButtonVariant.Success);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderOtpInput(RenderTreeBuilder builder)
        {
            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "form-group text-center");

            builder.OpenElement(28, "label");
            builder.AddAttribute(29, "class", "form-label");
            builder.AddAttribute(30, "for", "otpInput");
            builder.AddContent(31, _appState.T("OTP Code"));
            builder.CloseElement();

            builder.OpenElement(33, "div");
            builder.AddAttribute(34, "class", "d-flex justify-content-center gap-2");
            // Copying i into index gives each lambda its own box number. Without it, every handler
            // would capture the shared loop variable and see 6 once the loop has ended.
            for (var i = 0; i < 6; i++) {
                var index = i;
                builder.OpenElement(35, "input");
                builder.AddAttribute(36, "type", "text");
                // A pending code error marks all six boxes as invalid at once.
                builder.AddAttribute(37, "class", "form-control text-center " + (string.IsNullOrEmpty(_otpErrorMessage) ? "" : "is-invalid"));
                builder.AddAttribute(38, "style", "width: 3.5rem;");
                builder.AddAttribute(39, "maxlength", "1");
                builder.AddAttribute(40, "autocomplete", "one-time-code");
                builder.AddAttribute(41, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => HandleInput(e, index)));
                builder.AddAttribute(42, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => HandleBackspace(e, index)));
                builder.AddAttribute(43, "value", BindConverter.FormatValue(OtpDigits[index]));
                // This is the same pattern the compiler produces for @bind: onchange writes the
                // box value back into OtpDigits. SetUpdatesAttributeName then tells the renderer
                // that this handler updates "value", so the diff does not overwrite what the user
                // typed.
                builder.AddAttribute(44, "onchange", EventCallback.Factory.CreateBinder(this, value => OtpDigits[index] = value, OtpDigits[index]));
                builder.SetUpdatesAttributeName("value");
                // Captures each box element by index so the JavaScript focus helpers can move
                // between boxes.
                builder.AddElementReferenceCapture(45, element => inputRefs[index] = element);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(47, "small");
            builder.AddAttribute(48, "class", "form-text text-muted");
            builder.AddContent(49, _appState.T("Please enter all 6 digits."));
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderStorageButtons(RenderTreeBuilder builder)
        {
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "text-end");
            builder.AddAttribute(52, "style", "margin-top: -25px");
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "d-flex justify-content-between align-items-center");

            builder.OpenComponent<P11Button>(55);
            // The same button means different things in each flow. In PIN mode it offers cloud or
            // local storage, and in code mode it offers local storage only. ResetStorageLocation
            // writes the matching setting.
            builder.AddComponentParameter(56, "Text", _isPin ? _appState.T("Cloud/Local") : _appState.T("Local"));
            builder.AddComponentParameter(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetStorageLocation));
            builder.AddComponentParameter(58, "ButtonVariant", ButtonVariant.Link);
            builder.AddComponentParameter(59, "Size", Size.Small);
            builder.CloseComponent();

            builder.OpenComponent<P11Button>(61);
            builder.AddComponentParameter(62, "Text", _appState.T("Clear"));
            // Clear empties only the input of the current flow and both error messages, then moves
            // focus back to the start.
            builder.AddComponentParameter(63, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetInternalState));
            builder.AddComponentParameter(64, "ButtonVariant", ButtonVariant.Link);
            builder.AddComponentParameter(65, "Size", Size.Small);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderMessages(RenderTreeBuilder builder)
        {
            if (!string.IsNullOrEmpty(_otpErrorMessage)) {
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "alert alert-danger");
                builder.AddAttribute(68, "style", "border: 2px solid red; padding: 10px; margin-top: 5px; font-size: 0.9em;");
                builder.OpenElement(69, "p");
                builder.AddContent(70, _otpErrorMessage);
                builder.CloseElement();
                builder.CloseElement();
            }

            if (!string.IsNullOrEmpty(_infoMessage)) {
                builder.OpenElement(71, "div");
                builder.AddAttribute(72, "class", "alert alert-primary text-center");
                builder.AddAttribute(73, "style", "border: 2px solid green; padding: 10px; margin-top: 5px; font-size: 0.9em;");
                builder.OpenElement(74, "p");
                builder.AddAttribute(75, "class", "mb-2");
                builder.AddContent(76, _infoMessage);
                builder.CloseElement();
                // The spinner goes with the waiting message shown after a code or PIN is
                // submitted. The storage-mode notice appears alone, because _infoMessageOnly is
                // set before it.
                if (!_infoMessageOnly) {
                    builder.OpenElement(77, "div");
                    builder.AddAttribute(78, "class", "spinner-border text-success");
                    builder.AddAttribute(79, "role", "status");
                    builder.AddAttribute(80, "style", "width: 1.5rem; height: 1.5rem;");
                    builder.OpenElement(81, "span");
                    builder.AddAttribute(82, "class", "visually-hidden");
                    builder.AddContent(83, _appState.T("Loading..."));
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
        }

        private void RenderRevokeSection(RenderTreeBuilder builder)
        {
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "mt-4");
            builder.OpenComponent<P11AccordionNative>(86);
            // These fragments are built again each time the accordion renders, so they always read
            // the current _resetErrorMessage and form values.
            builder.AddAttribute(87, "Title", (RenderFragment)(title => {
                title.OpenElement(88, "span");
                title.AddContent(89, _appState.T("Lost Authenticator?"));
                title.CloseElement();
            }));
            builder.AddAttribute(90, "ChildContent", (RenderFragment)(content => {
                content.OpenElement(91, "p");
                content.AddContent(92, _appState.T("Enter your backup code, account, and password to reset 2FA."));
                content.CloseElement();

                if (!string.IsNullOrEmpty(_resetErrorMessage)) {
                    content.OpenElement(93, "div");
                    content.AddAttribute(94, "class", "alert alert-warning");
                    content.AddAttribute(95, "style", "border: 2px solid orange; padding: 10px; margin: 5px 0; font-size: 0.9em; z-index: 1000;");
                    content.OpenElement(96, "p");
                    content.OpenElement(97, "strong");
                    content.AddContent(98, _appState.T("An error occurred:"));
                    content.CloseElement();
                    content.CloseElement();
                    content.OpenElement(100, "p");
                    content.AddContent(101, _resetErrorMessage);
                    content.CloseElement();
                    content.CloseElement();
                }

                // Each RenderRevokeInput call uses seven sequence numbers, from sequence to
                // sequence + 6. The starting values are 8 apart, so 102 uses 102 to 108 and the
                // next call starts at 110 without overlapping.
                RenderRevokeInput(content, 102, _appState.T("Backup Code"), "false", "text",
                    _appState.T("Already created during OTP setup"),
                    _otpParametersForm.OtpBackupCode, value => _otpParametersForm.OtpBackupCode = value);

                RenderRevokeInput(content, 110, _appState.T("Account"), "new-username", "text",
                    _appState.T("Your anonymous application account"),
                    _otpParametersForm.Account, value => _otpParametersForm.Account = value);

                RenderRevokeInput(content, 118, _appState.T("Password"), "new-password", "password",
                    _appState.T("Your account password for verification."),
                    _otpParametersForm.Password, value => _otpParametersForm.Password = value);

                content.OpenComponent<P11Button>(126);
                content.AddComponentParameter(127, "Text", _appState.T("Reset 2FA"));
                content.AddComponentParameter(128, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleRevoke2FA));
                content.AddComponentParameter(129, "ButtonVariant", ButtonVariant.Primary);
                content.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Wraps one P11Input whose value is stored in a field of _otpParametersForm through the
        /// setValue delegate.
        /// </summary>
        private void RenderRevokeInput(RenderTreeBuilder builder, int sequence, string label, string autoComplete,
            string inputType, string description, string? value, Action<string> setValue)
        {
            builder.OpenComponent<P11Input<string>>(sequence);
            builder.AddComponentParameter(sequence + 1, "Label", label);
            builder.AddComponentParameter(sequence + 2, "AutoComplete", autoComplete);
            builder.AddComponentParameter(sequence + 3, "InputType", inputType);
            builder.AddComponentParameter(sequence + 4, "Description", description);
            builder.AddComponentParameter(sequence + 5, "Value", value);
            builder.AddComponentParameter(sequence + 6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            builder.CloseComponent();
        }

        /// <summary>
        /// A null Pin leaves _isPin false and skips copying UnixTS. An empty Pin also leaves _isPin
        /// false, but UnixTS is still copied into the login model.
        /// </summary>
        protected override void OnInitialized() {
            if (_appState != null && Pin != null) {
                _isPin = !String.IsNullOrEmpty(Pin);
                _otpParametersLogin.AuthUsers_UnixTS = _appState.UnixTS;
            }
            if (EmailHash != null) _otpParametersLogin.Account = EmailHash;
            if (PasswordHash != null) _otpParametersLogin.Password = PasswordHash;
        }

        /// <summary>
        /// Runs on every parameter update, not just the first one. Each update therefore clears the
        /// entered digits or PIN and any error, then focuses the first input after
        /// FocusDelayMilliseconds.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            ResetInternalState();
            await Task.Delay(FocusDelayMilliseconds);
            if (_isPin) {
                if (pinInputRef != null)
                    await pinInputRef.FocusAsync();
            }
            else if (inputRefs != null)
                await JSRuntime.InvokeVoidAsync("pE_Web.otpFocus.focusElement", inputRefs[0]);
        }

        private async Task SetFocus()
        {
            await Task.Delay(FocusDelayMilliseconds);
            if (_isPin) {
                if (pinInputRef != null) {
                    await pinInputRef.FocusAsync();
                }
            } else if (inputRefs != null) {
                await JSRuntime.InvokeVoidAsync("pE_Web.otpFocus.focusElement", inputRefs[0]);
            }
        }

        /// <summary>
        /// The storage setting is saved as the string "0" in PIN mode and "2" in code mode. The
        /// component then switches to the message-only state, which hides all inputs so nothing
        /// more can be entered here.
        /// </summary>
        private async Task ResetStorageLocation()
        {
            _infoMessageOnly = true;
            _otpErrorMessage = null;
            if (_isPin) {
                await _platform.SetAsync(Appl.StorageLocation, 0.ToString());
                _infoMessage = _appState.T("Storage mode is set to cloud/local. Please close app and start it again to log in!");
            } else {
                _infoMessage = _appState.T("Storage mode is set to local. Please close app and start it again to log in!");
                await _platform.SetAsync(Appl.StorageLocation, 2.ToString());
            }
            StateHasChanged();
        }

        /// <summary>
        /// StateHasChanged only schedules a render, so each call inside the loop requests the same
        /// refresh. Focus returns to the PIN field or to the first box.
        /// </summary>
        private void ResetInternalState() {
            if (_isPin) {
                PinValue = string.Empty;
                StateHasChanged();
            } else {
                for (var i = 0; i < OtpDigits.Length; i++) {
                    OtpDigits[i] = string.Empty;
                    StateHasChanged();
                }
            }
            _otpErrorMessage = null;
            _resetErrorMessage = null;
            SetFocus();
        }

        /// <summary>
        /// Any input clears both error messages first. An empty value, or one that does not start
        /// with a digit, blanks the box and leaves focus where it is. A digit moves focus to the
        /// next box, except in the sixth box, which has no next box.
        /// </summary>
        private async Task HandleInput(ChangeEventArgs e, int currentIndex)
        {
            _otpErrorMessage = null; _resetErrorMessage = null;

            var inputValue = e.Value?.ToString();
            if (string.IsNullOrEmpty(inputValue) || !char.IsDigit(inputValue![0])) {
                OtpDigits[currentIndex] = "";
                StateHasChanged();
                return;
            } else {
                OtpDigits[currentIndex] = inputValue;
                StateHasChanged();
                if (currentIndex < 5)
                    await JSRuntime.InvokeVoidAsync("pE_Web.otpFocus.focusNext", inputRefs[currentIndex + 1]);
            }
            // A code is submitted only when all six boxes are filled. For example, "1" to "5" plus
            // an empty sixth box does nothing, and typing "6" there joins them into "123456" and
            // reports it. If a box holds more than one character, the joined length is not 6, so
            // the error is set instead.
            if (OtpDigits.All(d => !String.IsNullOrEmpty(d))) {
                var otp = string.Join("", OtpDigits);
                if (otp.Length == 6 && otp.All(char.IsDigit)) {
                    _infoMessage = _appState.T("Please be patient, the connection to the database (cloud/local) is being secured and this may take a few seconds!");
                    StateHasChanged();
                    // The revoke form is reset before the code is reported, so a backup code typed
                    // earlier does not remain once a normal code has been submitted.
                    _otpParametersForm.Reset();
                    if (OnSecretEnteredAction != null) {
                        OnSecretEnteredAction((otp, string.Empty, string.Empty, string.Empty));
                    } else if (OnSecretEntered.HasDelegate) {
                        await OnSecretEntered.InvokeAsync((otp, string.Empty, string.Empty, string.Empty));
                    }
                } else _otpErrorMessage = _appState.T("Please enter all 6 digits.");
            }
        }

        /// <summary>
        /// Any key other than Enter is ignored here, so typing in the field never triggers a
        /// comparison.
        /// </summary>
        private async Task HandlePinInput(KeyboardEventArgs e) {
            if (e.Key == "Enter")
                await PinInput();
        }

        /// <summary>
        /// Shows the waiting message for 2 seconds before comparing with Pin. A wrong or empty PIN
        /// keeps its error visible for 2 seconds. Either way the input and messages are then
        /// cleared.
        /// </summary>
        private async Task PinInput()
        {
            if (!string.IsNullOrEmpty(PinValue)) {
                _otpErrorMessage = null; _resetErrorMessage = null;
                _infoMessage = _appState.T("Please be patient, the connection to the database (cloud/local) is being secured and this may take a few seconds!");
                StateHasChanged();
                await Task.Delay(2000);
                // This is a plain, case-sensitive string comparison with the Pin parameter. On a
                // match the flow still reaches the cleanup at the end, which clears PinValue and
                // the waiting message after the callback returns.
                if (PinValue == Pin) {
                    if (OnSecretEnteredAction != null) {
                        OnSecretEnteredAction((PinValue, string.Empty, string.Empty, string.Empty));
                    } else if (OnSecretEntered.HasDelegate) {
                        await OnSecretEntered.InvokeAsync((PinValue, string.Empty, string.Empty, string.Empty));
                    }
                } else {
                    _infoMessage = null; _otpErrorMessage = _appState.T("Pin incorrect, please try again.");
                    StateHasChanged();
                    await Task.Delay(2000);
                }

            } else {
                _otpErrorMessage = _appState.T("Please enter your PIN.");
                StateHasChanged();
                await Task.Delay(2000);
            }

            PinValue = string.Empty;
            _otpErrorMessage = null; _infoMessage = null;
            StateHasChanged();
        }

        /// <summary>
        /// The first backspace deletes the digit through the browser, and HandleInput then blanks
        /// the box. Only a second backspace in the now-empty box moves focus to the previous box,
        /// and never from box 0.
        /// </summary>
        private async Task HandleBackspace(KeyboardEventArgs e, int currentIndex)
        {
            _otpErrorMessage = null; _resetErrorMessage = null;
            if (e.Key == "Backspace" && string.IsNullOrEmpty(OtpDigits[currentIndex]) && currentIndex > 0)
                await JSRuntime.InvokeVoidAsync("pE_Web.otpFocus.focusPrev", inputRefs[currentIndex - 1]);
        }

        /// <summary>
        /// The three fields are sent exactly as typed, with no checks in this method. OtpRevoke, a
        /// caller of this component, is the one that rejects an empty backup code.
        /// </summary>
        private async Task HandleRevoke2FA()
        {
            _resetErrorMessage = null;
            if (OnSecretEnteredAction != null) {
                OnSecretEnteredAction((string.Empty, _otpParametersForm.OtpBackupCode, _otpParametersForm.Account, _otpParametersForm.Password));
            } else if (OnSecretEntered.HasDelegate) {
                await OnSecretEntered.InvokeAsync((string.Empty, _otpParametersForm.OtpBackupCode, _otpParametersForm.Account, _otpParametersForm.Password));
            }
        }

        /// <summary>
        /// Once inputRefs is cleared, the focus code in OnParametersSetAsync and SetFocus skips the
        /// call, because both check inputRefs for null first.
        /// </summary>
        public void Dispose()
        {
            inputRefs = null!;
        }
    }
}
