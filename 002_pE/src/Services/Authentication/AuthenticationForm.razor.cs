/*
 * Builds an account settings panel by hand in a render-tree method, with three glow-wrapped
 * sections (actions, user info, GDPR) and, off phones, a close button. The host controls
 * visibility through OnChangeVisible and OnClickCancel and handles two-factor setup and reset
 * through its own callbacks. This component keeps the accordion and PIN dialog state itself. Two
 * AuthenticationLogout instances are rendered and their references captured: the cookie panel's
 * logout uses the visible one in the action section, and the delete handlers use the hidden one in
 * the GDPR section. Each delete handler hides the panel, asks for confirmation and sends a
 * case-keyed parameter set to the data access service; it then shows any returned error and logs
 * out, while declining shows the panel again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using p11.UI;
using pE.Services.Authentication;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Utility;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace pE.Services.Authentication
{
    /// <summary>
    /// Derives from ComponentBase with no markup, so every element, attribute and child component
    /// is emitted through the RenderTreeBuilder calls below.
    /// </summary>
    public class AuthenticationForm : ComponentBase
    {
        /// <summary>
        /// Only LocalStorage.identityProvider is read from this service, as the first part of the
        /// cookie name handed to the visible logout component.
        /// </summary>
        [Inject]
        private IGlobalStateBase _globalState { get; set; }

        [Inject]
        private IAppStateBase _appState { get; set; }

        [Inject]
        private IPlatformBase _platform { get; set; }

        /// <summary>
        /// Runs both delete queries: ExecQuery takes a dictionary of named parameters and returns
        /// an object whose out_err, when non-empty, is shown to the user.
        /// </summary>
        [Inject]
        private IDamBase _dam { get; set; }

        [Inject]
        private IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Shows the yes/no confirmation and the error box; both are awaited, so a handler pauses
        /// until the dialog returns.
        /// </summary>
        [Inject]
        private p11.UI.Services.IMessageBoxService _messageBoxService { get; set; }

        /// <summary>
        /// Hidden logout instance at the end of the GDPR content, set by its reference capture and
        /// called by both delete handlers; it stays null until that fragment has rendered.
        /// </summary>
        private AuthenticationLogout logoutComponent;
        /// <summary>
        /// Visible logout instance in the action section, set by its reference capture and called
        /// from the cookie panel's OnLogout.
        /// </summary>
        private AuthenticationLogout _logoutComponent;

        /// <summary>
        /// Receives false just before a delete confirmation opens and true when the user declines
        /// it; the cookie panel's visibility changes are forwarded here as well.
        /// </summary>
        [Parameter] public EventCallback<bool> OnChangeVisible { get; set; }
        /// <summary>
        /// Starts as an EventCallback with no delegate, so HandleCancel does nothing unless the
        /// host binds a handler.
        /// </summary>
        [Parameter] public EventCallback OnClickCancel { get; set; } = new EventCallback();
        [Parameter] public EventCallback OnClick2FASetup { get; set; }
        [Parameter] public EventCallback OnClick2FARevoke { get; set; }
        [Parameter] public string CssClassModalContent { get; set; } = string.Empty;

        /// <summary>
        /// Passed one way to the password component; unlike ChangePinVisible, no change callback
        /// writes back into it.
        /// </summary>
        private bool ChangePasswordVisible;
        private bool ChangePinVisible;

        private LocalStorageModel _localStorageModel = new LocalStorageModel();

        private FieldInfo[] _fields;
        private Dictionary<string, string> cookies;

        /// <summary>
        /// Blazor matches frames between renders by these sequence numbers, so each call site keeps
        /// a fixed number and the sections draw from separate ranges; reusing a number within one
        /// fragment can make the diff pair the wrong frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The section is passed as a RenderFragment made from a method group, so it renders as
            // the wrapper's child content and not directly in this tree.
            builder.OpenComponent<P11HoverEffect>(0);
            builder.AddComponentParameter(1, "HoverEffectVariant", HoverEffectVariant.Glow);
            builder.AddAttribute(2, "ChildContent", new RenderFragment(RenderActionSection));
            builder.CloseComponent();
            builder.AddMarkupContent(30, "\r\n\r\n");

            builder.OpenComponent<P11HoverEffect>(31);
            builder.AddComponentParameter(32, "HoverEffectVariant", HoverEffectVariant.Glow);
            builder.AddAttribute(33, "ChildContent", new RenderFragment(RenderUserInfoSection));
            builder.CloseComponent();
            builder.AddMarkupContent(47, "\r\n\r\n");

            builder.OpenComponent<P11HoverEffect>(48);
            builder.AddComponentParameter(49, "HoverEffectVariant", HoverEffectVariant.Glow);
            builder.AddAttribute(50, "ChildContent", new RenderFragment(RenderGdprSection));
            builder.CloseComponent();

            // The close button is left out when _appState is null or IsPhone is true; otherwise
            // its click goes to HandleCancel.
            if (_appState != null && !_appState.IsPhone)
            {
                builder.OpenElement(110, "div");
                builder.AddAttribute(111, "class", "d-flex w-100 gap-4 mt-4");
                builder.OpenComponent<P11Button>(112);
                builder.AddComponentParameter(113, "Text", _appState.T("Close"));
                // Created with this component as receiver, so Blazor re-renders this component
                // after the handler completes; the toggle lambdas further down rely on the same
                // rule instead of calling StateHasChanged.
                builder.AddComponentParameter(114, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleCancel));
                builder.AddComponentParameter(115, "ButtonVariant", (ButtonVariant?)ButtonVariant.Outline);
                builder.AddComponentParameter(116, "CssClass", "flex-fill");
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        private void RenderActionSection(RenderTreeBuilder builder)
        {
            // This section's frames use 3–29 and then 117–128 for the two-factor and PIN block.
            builder.OpenElement(3, "fieldset");
            builder.AddAttribute(4, "class", "mb-4 p-3 border rounded-3");
            builder.OpenElement(5, "legend");
            builder.AddAttribute(6, "class", "float-none w-auto px-2");
            builder.AddContent(7, _appState.T("Action"));
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n\r\n        ");

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex flex-column gap-4");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "d-flex flex-column gap-1");
            builder.OpenElement(13, "h6");
            builder.AddContent(14, _appState.T("Log out of the app"));
            builder.CloseElement();
            builder.AddMarkupContent(15, "\r\n                ");
            builder.OpenComponent<AuthenticationLogout>(16);
            builder.AddComponentParameter(17, "Text", _appState.T("Logout"));
            // The list holds one cookie name made by plain concatenation of identity provider,
            // application name and secure storage ID, with no separator between them.
            builder.AddComponentParameter(18, "CookiesToClear", new List<string>
            {
                _globalState.LocalStorage.identityProvider + Appl.ApplicationName + _appState.SecureStorageID
            });
            // IsNativeApp is nullable; GetValueOrDefault turns null into false, so an unknown
            // platform is treated as non-native here and in every later use.
            builder.AddComponentParameter(19, "UseNativeFeatures", _appState.IsNativeApp.GetValueOrDefault());
            builder.AddComponentParameter(20, "NavigateTo", "/");
            // Runs after each render of this frame and stores the instance in _logoutComponent,
            // which the cookie panel's OnLogout calls.
            builder.AddComponentReferenceCapture(21, component => _logoutComponent = (AuthenticationLogout)component);
            builder.CloseComponent();
            builder.CloseElement();

            // The password change block appears only when IdP is exactly "jaltetor". The comparison is
            // ordinal and case-sensitive, and every other provider sees only the logout block.
            if (_appState != null && _appState.IdP == "jaltetor")
            {
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "d-flex flex-column gap-1");
                builder.OpenElement(24, "h6");
                builder.AddContent(25, _appState.T("User account password"));
                builder.CloseElement();
                builder.AddMarkupContent(26, "\r\n                    ");
                builder.OpenComponent<AuthenticationChangePassword>(27);
                builder.AddComponentParameter(28, "UseNativeFeatures", _appState.IsNativeApp.GetValueOrDefault());
                // Only the current value of ChangePasswordVisible goes down; whatever the child
                // does with its own visibility is not reported back.
                builder.AddComponentParameter(29, "Visible", ChangePasswordVisible);
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Two-factor sign-in and the local PIN; the host opens the setup and the reset.
            builder.OpenElement(117, "div");
            builder.AddAttribute(118, "class", "d-flex flex-column gap-1");
            builder.OpenComponent<P11Button>(119);
            builder.AddComponentParameter(120, "Text", _appState.T("Set up two-factor sign-in"));
            // The lambda reads the parameter at click time and has this component as receiver, so
            // the host's current handler runs and this panel re-renders afterwards.
            builder.AddComponentParameter(121, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick2FASetup.InvokeAsync()));
            builder.CloseComponent();
            builder.OpenComponent<P11Button>(122);
            builder.AddComponentParameter(123, "Text", _appState.T("Reset two-factor sign-in"));
            builder.AddComponentParameter(124, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick2FARevoke.InvokeAsync()));
            builder.CloseComponent();
            builder.OpenComponent<AuthenticationChangePin>(125);
            builder.AddComponentParameter(126, "Visible", ChangePinVisible);
            // Two-way binding: the PIN component reports its visibility through VisibleChanged,
            // the lambda stores it, and the re-render that follows passes it back in as Visible.
            builder.AddComponentParameter(127, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => ChangePinVisible = value));
            builder.AddComponentParameter(128, "UseNativeFeatures", _appState.IsNativeApp.GetValueOrDefault());
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderUserInfoSection(RenderTreeBuilder builder)
        {
            // This section's frames use 34–46.
            builder.OpenElement(34, "fieldset");
            builder.AddAttribute(35, "class", "mb-4 p-3 border rounded-3");
            builder.OpenElement(36, "legend");
            builder.AddAttribute(37, "class", "float-none w-auto px-2");
            builder.AddContent(38, _appState.T("User info"));
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n\r\n        ");

            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "d-flex flex-column gap-4");
            builder.OpenElement(42, "div");
            builder.AddAttribute(43, "class", "d-flex flex-column gap-1");
            builder.OpenComponent<AuthenticationExtend>(44);
            // PreventPhonePreviewOpen mirrors IsPhone, and the extend component's own cancel
            // button is always hidden in this panel.
            builder.AddComponentParameter(45, "PreventPhonePreviewOpen", _appState.IsPhone);
            builder.AddComponentParameter(46, "IsCancelButtonHidden", true);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderGdprSection(RenderTreeBuilder builder)
        {
            // The GDPR section is two nested accordions: the outer one, tied to _isExpanded, holds
            // the cookie accordion, the two delete buttons and the hidden logout instance.
            builder.OpenElement(51, "fieldset");
            builder.AddAttribute(52, "class", "mb-4 p-3 border rounded-3");
            builder.OpenElement(53, "legend");
            builder.AddAttribute(54, "class", "float-none w-auto px-2");
            builder.AddContent(55, _appState.T("GDPR"));
            builder.CloseElement();
            builder.AddMarkupContent(56, "\r\n\r\n        \r\n        ");

            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "d-flex flex-column gap-1");
            builder.OpenComponent<P11AccordionPanel>(59);
            builder.AddComponentParameter(60, "CssClass", "mb-2");
            builder.AddComponentParameter(61, "HeaderBackgroundClass", "accordion-item");
            builder.AddComponentParameter(62, "ToggleButtonPosition", IconPosition.Right);
            builder.AddComponentParameter(63, "HeaderTextVariant", LabelVariant.Subtitle);
            // IsExpanded and IsExpandedChanged form a two-way binding, and the header button flips
            // the same field, so either one opens and closes the panel.
            builder.AddComponentParameter(64, "IsExpanded", _isExpanded);
            builder.AddComponentParameter(65, "IsExpandedChanged", EventCallback.Factory.Create<bool>(this, value => _isExpanded = value));
            builder.AddAttribute(66, "HeaderContent", new RenderFragment(RenderGdprHeader));
            builder.AddAttribute(75, "ChildContent", new RenderFragment(RenderGdprContent));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        private void RenderGdprHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<P11Button>(67);
            builder.AddComponentParameter(68, "ButtonVariant", (ButtonVariant?)ButtonVariant.Primary);
            builder.AddComponentParameter(69, "CssClass", "col-12 jaltetor-glass");
            // The Title "Open" is a literal and is not translated through _appState.T, unlike the
            // visible texts.
            builder.AddComponentParameter(70, "Title", "Open");
            // Flips the flag directly; the re-render after the click passes the new value to the
            // accordion's IsExpanded.
            builder.AddComponentParameter(71, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _isExpanded = !_isExpanded));
            builder.AddAttribute(72, "ChildContent", new RenderFragment(content =>
            {
                content.OpenElement(73, "span");
                content.AddContent(74, _appState.T("Expand GDPR"));
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void RenderGdprContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(76, "div");
            builder.AddAttribute(77, "class", "d-flex flex-column gap-1");

            builder.OpenComponent<P11AccordionPanel>(78);
            builder.AddComponentParameter(79, "CssClass", "mb-2");
            builder.AddComponentParameter(80, "HeaderBackgroundClass", "accordion-item");
            builder.AddComponentParameter(81, "ToggleButtonPosition", IconPosition.Right);
            builder.AddComponentParameter(82, "HeaderTextVariant", LabelVariant.Subtitle);
            // Same binding pattern on its own flag, so the cookie panel opens and closes
            // independently of the outer one.
            builder.AddComponentParameter(83, "IsExpanded", _isExpandedSub);
            builder.AddComponentParameter(84, "IsExpandedChanged", EventCallback.Factory.Create<bool>(this, value => _isExpandedSub = value));
            builder.AddAttribute(85, "HeaderContent", new RenderFragment(RenderCookiesHeader));
            builder.AddAttribute(94, "ChildContent", new RenderFragment(RenderCookiesContent));
            builder.CloseComponent();
            builder.AddMarkupContent(99, "\r\n\r\n                        ");

            builder.OpenComponent<P11Button>(100);
            builder.AddComponentParameter(101, "Text", _appState.T("Delete cloud account"));
            builder.AddComponentParameter(102, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_DeleteAccount));
            // Both delete buttons are disabled when StorageLocation equals STORAGE_LOCATION.LOCAL
            // and enabled for any other value.
            builder.AddComponentParameter(103, "IsDisabled", _appState.StorageLocation == STORAGE_LOCATION.LOCAL);
            builder.AddComponentParameter(104, "ButtonVariant", (ButtonVariant?)ButtonVariant.Danger);
            builder.CloseComponent();
            builder.OpenComponent<P11Button>(129);
            builder.AddComponentParameter(130, "Text", _appState.T("Delete cloud data"));
            builder.AddComponentParameter(131, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick_DeleteCloudData));
            builder.AddComponentParameter(132, "IsDisabled", _appState.StorageLocation == STORAGE_LOCATION.LOCAL);
            builder.CloseComponent();

            builder.CloseElement();
            builder.AddMarkupContent(105, "\r\n\r\n                    ");

            // IsButtonHidden true means no visible button is drawn here; the instance exists only
            // so the delete handlers can call TriggerLogoutAsync on it.
            builder.OpenComponent<AuthenticationLogout>(106);
            builder.AddComponentParameter(107, "IsButtonHidden", true);
            builder.AddComponentParameter(108, "UseNativeFeatures", _appState.IsNativeApp.GetValueOrDefault());
            builder.AddComponentReferenceCapture(109, component => logoutComponent = (AuthenticationLogout)component);
            builder.CloseComponent();
        }

        private void RenderCookiesHeader(RenderTreeBuilder builder)
        {
            builder.OpenComponent<P11Button>(86);
            builder.AddComponentParameter(87, "ButtonVariant", (ButtonVariant?)ButtonVariant.Primary);
            builder.AddComponentParameter(88, "CssClass", "col-12 jaltetor-glass");
            builder.AddComponentParameter(89, "Title", "Open");
            builder.AddComponentParameter(90, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _isExpandedSub = !_isExpandedSub));
            builder.AddAttribute(91, "ChildContent", new RenderFragment(content =>
            {
                content.OpenElement(92, "span");
                content.AddContent(93, _appState.T("Delete Cookies"));
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        private void RenderCookiesContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AuthenticationCookies>(95);
            // Uses the action-section instance; if that reference is still null, the callback
            // completes without logging out.
            builder.AddComponentParameter(96, "OnLogout", EventCallback.Factory.Create(this, async () =>
            {
                if (_logoutComponent != null)
                {
                    await _logoutComponent.TriggerLogoutAsync();
                }
            }));
            // The factory wraps the host's OnChangeVisible, so the cookie panel's visibility
            // changes reach the host directly; its own close button is hidden.
            builder.AddComponentParameter(97, "OnChangeVisibleCookies", EventCallback.Factory.Create<bool>(this, OnChangeVisible));
            builder.AddComponentParameter(98, "IsVisibleCloseButton", false);
            builder.CloseComponent();
        }

        /// <summary>
        /// Gives cookies an empty dictionary before the first render.
        /// </summary>
        protected override void OnInitialized()
        {
            if (cookies == null)
            {
                cookies = new Dictionary<string, string>();
            }
        }

        protected override void OnParametersSet()
        {
        }

        /// <summary>
        /// Hides the panel, confirms, runs the DeleteCloudData case and then logs out through the
        /// hidden instance; the cloud account itself is not part of this case's confirmation text.
        /// </summary>
        private async Task OnClick_DeleteCloudData()
        {
            await _appState.Log("START [AuthenticationForm.razor] OnClick_DeleteCloudData", AppLogLevel.Log);

            // Each 30 ms delay followed by StateHasChanged leaves room for a render between hiding
            // the panel and opening the dialog; the second pair runs even when no host handler is
            // bound.
            if (OnChangeVisible.HasDelegate)
            {
                await OnChangeVisible.InvokeAsync(false);
                await Task.Delay(30);
                StateHasChanged();
            }
            await Task.Delay(30);
            StateHasChanged();

            // yes no dialog box
            var messageBoxResult = await _messageBoxService.ShowYesNoAsync(
                _appState.T("Confirmation"),
                _appState.T("Do you want to delete your cloud data (cloud account will not be deleted)?"),
                purpose: DialogPurpose.Info, yesText: _appState.T("Yes"), noText: _appState.T("No"));

            switch (messageBoxResult)
            {
                case MessageBoxResult.Yes:
                    // @Case_ names the operation and @UnixTS carries _appState.UnixTS; the whole
                    // dictionary is logged before the query runs.
                    Dictionary<string, string> db_para = new Dictionary<string, string>
                    {
                        {"@Case_", "DeleteCloudData" },
                        { "@UnixTS", _appState.UnixTS }
                    };
                    await _appState.Log("db_para", AppLogLevel.Log, db_para);

                    // delete cloud data
                    var result_delete = await _dam.ExecQuery(db_para);
                    await _appState.Log("result_delete", AppLogLevel.Log, result_delete);

                    // A null result or an empty out_err shows nothing; otherwise the message is
                    // the translated default error text, a space, then out_err.
                    if (result_delete != null && !string.IsNullOrEmpty(result_delete.out_err))
                    {
                        await _messageBoxService.ShowOkAsync(
                            _appState.T("Error"),
                            _appState.T(Appl.DefaultErrorText) + " " + result_delete.out_err,
                            purpose: DialogPurpose.Error);
                    }

                    // Logout runs after the awaited error box returns, whether or not an error was
                    // reported, and the panel is not reopened on this path.
                    if (logoutComponent != null)
                    {
                        await Task.Delay(30);
                        await _appState.Log("TriggerLogoutAsync", AppLogLevel.Log);
                        await logoutComponent.TriggerLogoutAsync();
                    }
                    break;

                // Declining shows the panel again through the host, using the same delay and
                // re-render as when hiding it.
                case MessageBoxResult.No:
                    if (OnChangeVisible.HasDelegate)
                    {
                        await OnChangeVisible.InvokeAsync(true);
                        await Task.Delay(30);
                        StateHasChanged();
                    }
                    break;

                // None is handled exactly like No.
                case MessageBoxResult.None:
                    if (OnChangeVisible.HasDelegate)
                    {
                        await OnChangeVisible.InvokeAsync(true);
                        await Task.Delay(30);
                        StateHasChanged();
                    }
                    break;
            }

            await _appState.Log("END [AuthenticationForm.razor] OnClick_DeleteCloudData", AppLogLevel.Log);
        }

        /// <summary>
        /// Same flow as OnClick_DeleteCloudData with the DeleteAccount case; the confirmation text
        /// covers both cloud and local account and data.
        /// </summary>
        private async Task OnClick_DeleteAccount()
        {
            await _appState.Log("START [AuthenticationForm.razor] OnClick_DeleteAccount", AppLogLevel.Log);

            if (OnChangeVisible.HasDelegate)
            {
                await OnChangeVisible.InvokeAsync(false);
                await Task.Delay(30);
                StateHasChanged();
            }
            await Task.Delay(30);
            StateHasChanged();

            // yes no dialog box
            var messageBoxResult = await _messageBoxService.ShowYesNoAsync(
                _appState.T("Confirmation"),
                _appState.T("Would you like to delete your account (cloud account and data as well as local account and data will be deleted)?"),
                purpose: DialogPurpose.Info, yesText: _appState.T("Yes"), noText: _appState.T("No"));

            switch (messageBoxResult)
            {
                case MessageBoxResult.Yes:

                    string errorMessage = string.Empty;
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        // Same parameter shape as the cloud-data delete; only the @Case_ value
                        // differs.
                        Dictionary<string, string> db_para = new Dictionary<string, string>
                        {
                            {"@Case_", "DeleteAccount" },
                            { "@UnixTS", _appState.UnixTS }
                        };
                        await _appState.Log("db_para", AppLogLevel.Log, db_para);

                        // delete account 
                        var result_delete = await _dam.ExecQuery(db_para);
                        await _appState.Log("result_delete (cloud)", AppLogLevel.Log, result_delete);

                        // As in the cloud-data delete, a null result skips the error box and still
                        // goes on to logout.
                        if (result_delete != null && !string.IsNullOrEmpty(result_delete.out_err))
                        {
                            await _messageBoxService.ShowOkAsync(
                                _appState.T("Error"),
                                _appState.T(Appl.DefaultErrorText) + " " + result_delete.out_err,
                                purpose: DialogPurpose.Error);
                        }

                        // Logout follows the query whether it succeeded or not, using the hidden
                        // GDPR instance captured in logoutComponent.
                        if (logoutComponent != null)
                        {
                            await Task.Delay(30);
                            await _appState.Log("TriggerLogoutAsync", AppLogLevel.Log);
                            await logoutComponent.TriggerLogoutAsync();
                        }
                    }
                    else
                    {
                        await _messageBoxService.ShowOkAsync(
                            _appState.T("Error"),
                            _appState.T(Appl.DefaultErrorText) + " " + errorMessage,
                            purpose: DialogPurpose.Error);
                    }
                    break;

                case MessageBoxResult.No:
                    if (OnChangeVisible.HasDelegate)
                    {
                        await OnChangeVisible.InvokeAsync(true);
                        await Task.Delay(30);
                        StateHasChanged();
                    }
                    break;

                // None reopens the panel just like No.
                case MessageBoxResult.None:
                    if (OnChangeVisible.HasDelegate)
                    {
                        await OnChangeVisible.InvokeAsync(true);
                        await Task.Delay(30);
                        StateHasChanged();
                    }
                    break;
            }

            await _appState.Log("END [AuthenticationForm.razor] OnClick_DeleteAccount", AppLogLevel.Log);
        }

        /// <summary>
        /// Called only by the close button; forwards to the host when OnClickCancel has a delegate.
        /// </summary>
        private async Task HandleCancel()
        {
            if (OnClickCancel.HasDelegate)
            {
                await OnClickCancel.InvokeAsync();
            }
        }

        /// <summary>
        /// Outer GDPR accordion state, starting collapsed; written by the accordion's change
        /// callback and by the header button's toggle.
        /// </summary>
        private bool _isExpanded = false;
        /// <summary>
        /// Cookie accordion state inside the GDPR panel, starting collapsed; written by its change
        /// callback and by RenderCookiesHeader's toggle.
        /// </summary>
        private bool _isExpandedSub = false;
    }
}
