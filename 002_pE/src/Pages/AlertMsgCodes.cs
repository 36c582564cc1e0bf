/*
 * Blazor component that renders no markup and only shows one localized OK message box, chosen by
 * the MsgCode parameter, once after its first render. The parent sets MsgCode and OnFinished, and
 * the message box service and app state are injected. OnAfterRenderAsync maps the code to a title
 * and text, both translated through the app state, and awaits the dialog. It then raises
 * OnFinished through OnCloseMsg. That also happens when an exception is caught, after a generic
 * error box is shown.
 */
#pragma warning disable 1591

namespace pE.Pages
{
    #line default
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Components;
    #line default
    using global::Microsoft.AspNetCore.Components.Rendering;
    using global::Microsoft.AspNetCore.Components.Web;
    #line default
    #nullable enable
    public class AlertMsgCodes : ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// The render tree stays empty on purpose, because all visible output comes from the
        /// message box service and not from the component's own markup.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }
        #pragma warning restore 1998
        #nullable restore
        #line (9,2)-(35,6) "AlertMsgCodes.razor"
        /// <summary>
        /// Raised when the alert is finished, whether it succeeded or failed, so the parent can
        /// react. It is not raised when a service is missing (see the early return below).
        /// </summary>
        [Parameter] public EventCallback OnFinished { get; set; }

        /// <summary>
        /// Both injected services are nullable, and OnAfterRenderAsync checks them before use.
        /// Without either one, no dialog is shown at all.
        /// </summary>
        [Inject] private p11.UI.Services.IMessageBoxService? _messageBoxService { get; set; }
        [Inject] private pE.Services.AppState.IAppStateBase? _appState { get; set; }

        /// <summary>
        /// Defaults to Unknown, which has no case in the switch. With that value, or any other
        /// unlisted code, no box appears, but OnFinished is still raised.
        /// </summary>
        [Parameter] public pE.Utility.MSG_CODES MsgCode { get; set; } = pE.Utility.MSG_CODES.Unknown;

        /// <summary>
        /// Only the first render does anything, so each component instance shows at most one
        /// dialog. Later re-renders, for example after the parent calls StateHasChanged, are
        /// ignored.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                if (firstRender)
                {
                    // This return leaves before OnCloseMsg, so with a missing service the parent
                    // is never told the alert is done.
                    if (_messageBoxService == null || _appState == null) return;
                    // Each case takes one of two titles, "Warning" for user-caused states like
                    // lockout or a failed OTP and "Error" for server or data problems. It passes
                    // both strings through _appState.T before showing them. Each ShowOkAsync task
                    // is awaited, so OnFinished fires only after that task completes.
                    switch (MsgCode)
                    {
                        case pE.Utility.MSG_CODES.no_userotp: // No OTP code was entered by the user even though 2FA is enabled.
                            await _messageBoxService.ShowOkAsync(_appState.T("Warning"), _appState.T("2FA is enabled, but neither the OTP code nor the backup code has been entered."));
                            break;
                        // The lockout count of 5 and the period of about 15 minutes appear only in
                        // the message text. They are not checked anywhere in this component.
                        case pE.Utility.MSG_CODES.locked: // More then 5 failure to a login/process step.
                            await _messageBoxService.ShowOkAsync(_appState.T("Warning"), _appState.T("After 5 failed login attempts, you will be locked out for approximately 15 minutes. Please try again later."));
                            break;
                        case pE.Utility.MSG_CODES.error_no_otp_empty:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("Server not providing otp code. If you continue to experience problems, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.error_resetloginattempts:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An error occurred while resetting the number of failed attempts for otp/2FA. If you have any problems, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.verifytotp_failed: // OTP validated failed
                            await _messageBoxService.ShowOkAsync(_appState.T("Warning"), _appState.T("2FA authentication failed. After 5 failed attempts, you will be locked out (lockout duration approx. 15 minutes)."));
                            break;
                        case pE.Utility.MSG_CODES.error_selectotp: // otp could not be selected from the database
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An error occurred while attempting to retrieve the OTP code from the database. If you continue to experience problems, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.deleteotp_failed: // otp could NOT be deleted
                            await _messageBoxService.ShowOkAsync(_appState.T("Warning"), _appState.T("Disabling otp/2FA failed. After 5 failed attempts, you will be locked out (lockout duration approx. 15 minutes)."));
                            break;
                        case pE.Utility.MSG_CODES.empty_email_passwordhash: // "Email and/or PasswordHash was empty"
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("User account hash and/or password hash are not available!"));
                            break;
                        case pE.Utility.MSG_CODES.empty_secret:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("A secret key for OTP could not be generated. If problems persist, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.mssql_result_wrong_format:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("Login return value is in the wrong format. If you encounter further problems, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.empty_mssql_result:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("Database returns no results. If problems persist, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.empty_json:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("Json data string is empty. If problems persist, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.record_exists_no_adding:
                            await _messageBoxService.ShowOkAsync(_appState.T("Warning"), _appState.T("The data record already exists."));
                            break;
                        case pE.Utility.MSG_CODES.no_feedback_value:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("Feedback request provides no value."));
                            break;
                        case pE.Utility.MSG_CODES.no_feedback_result:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("Feedback results provide no value."));
                            break;
                        case pE.Utility.MSG_CODES.no_storeurl_value:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("Store-Urls request provides no value."));
                            break;
                        case pE.Utility.MSG_CODES.no_storeurl_result:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("Store-Urls results provide no value."));
                            break;
                        // no_case is a code of its own meaning that another switch hit an
                        // unhandled branch. It is not the fallback for this switch, which has no
                        // default.
                        case pE.Utility.MSG_CODES.no_case:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("An exception occurred in a case split that was not handled. If problems persist, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.no_connection:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("There is no connection to the database. If you continue to experience problems, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.no_result:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("A database request returns no results! If you continue to experience problems, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.empty_pollingid:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("The pooling ID is missing from the database! If you are unable to log in via an external provider, please contact support."));
                            break;
                        case pE.Utility.MSG_CODES.no_userid:
                            await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T("The user ID could not be determined. If you encounter any problems, please contact support."));
                            break;
                    }
                    // Runs after every branch, including codes that matched no case, because the
                    // switch has no default that returns early.
                    await OnCloseMsg();
                }
            }
            catch (Exception ex)
            {
                // The null-forgiving operators rely on the earlier null check: an exception can
                // only reach here after both services were found. The text joins the translated
                // default error text and the context that ErrorHelper builds from ex.Message, with
                // one space between them. If ShowOkAsync itself threw, it is called here again.
                await _messageBoxService!.ShowOkAsync(_appState!.T("Error"), $"{_appState.T(pE.Utility.Appl.DefaultErrorText)} {pE.Utility.ErrorHelper.GetErrorContext(ex.Message)}");
                // The parent is told here too, so it does not wait for an alert that never closes.
                await OnCloseMsg();
            }
        }

        #line default
        #line hidden
        #nullable disable

        #nullable restore
        #line (219,2)-(228,3) "AlertMsgCodes.razor"

        /// <summary>
        /// Shared by the normal path and the catch block, so the parent gets the same single
        /// notification in both cases.
        /// </summary>
        private async Task OnCloseMsg()
        {
            // HasDelegate is false when the parent bound no handler, and then nothing is invoked.
            // When a handler is bound, EventCallback.InvokeAsync also lets the receiving component
            // re-render after its handler runs.
            if (OnFinished.HasDelegate) await OnFinished.InvokeAsync();
        }

        #line default
        #line hidden
        #nullable disable
    }
}
#pragma warning restore 1591
