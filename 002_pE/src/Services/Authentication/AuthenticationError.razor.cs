/*
 * Shows a translated message box for an authentication error code passed in as a string parameter.
 * After the first render it turns the code into a MSG_CODES value, either by enum member name or
 * by a numeric value that is a defined member, and hands that value to HandleMsgCodeAsync.
 * HandleMsgCodeAsync picks a title and a message for the value, translates both through the app
 * state's T method, and shows them through the message box service. An empty or unrecognised code
 * shows nothing. Any exception during this work is caught and reported in a generic error box.
 */
using Microsoft.AspNetCore.Components;
using p11.UI;
using p11.UI.Services;
using pE.Services.AppState;
using pE.Utility;
using System.Threading.Tasks;
using System;

namespace pE.Services.Authentication;

/// <summary>
/// Blazor component whose only behaviour here is a one-time dialog after its first render, driven
/// entirely by ErrorCode.
/// </summary>
public class AuthenticationError : ComponentBase
{
    /// <summary>
    /// Either an enum member name such as "locked" or integer text; null, empty or whitespace all
    /// mean no dialog is shown.
    /// </summary>
    [Parameter]
    public string ErrorCode { get; set; } = string.Empty;

    /// <summary>
    /// Supplies T, which translates every dialog title and message; dependency injection fills it
    /// before lifecycle methods run, and default! only silences the nullable warning.
    /// </summary>
    [Inject] private IAppStateBase _appState { get; set; } = default!;
    [Inject] private IToastService _toastService { get; set; } = default!;
    /// <summary>
    /// Used both for the per-code dialogs and for reporting an exception raised while handling the
    /// code.
    /// </summary>
    [Inject] private IMessageBoxService _messageBoxService { get; set; } = default!;

    /// <summary>
    /// Works only when firstRender is true, so the dialog is not shown again on later renders,
    /// including the one that StateHasChanged below triggers.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        try
        {
            // Without this guard, the StateHasChanged call further down would cause another
            // render, and this method would run and show the dialog again.
            if (firstRender)
            {
                // Also covers a null ErrorCode, because IsNullOrWhiteSpace treats null as empty.
                if (string.IsNullOrWhiteSpace(ErrorCode))
                {
                    // No code available – nothing to show or do, just return without error.
                    return;
                }

                // Try to parse enum name
                if (Enum.TryParse<MSG_CODES>(ErrorCode, ignoreCase: true, out var parsed))
                {
                    // Name matching ignores case, so "LOCKED" and "locked" both reach the locked
                    // case.
                    await HandleMsgCodeAsync(parsed);
                }
                else if (int.TryParse(ErrorCode, out var numeric) &&
                         Enum.IsDefined(typeof(MSG_CODES), numeric))
                {
                    // The cast happens only after IsDefined has confirmed that the number belongs
                    // to a declared member of MSG_CODES.
                    await HandleMsgCodeAsync((MSG_CODES)numeric);
                }

                // Runs after the dialog call has been awaited, and also when neither parse
                // matched, so the component re-renders once in either case.
                StateHasChanged();
            }
        }
        catch (Exception ex)
        {
            // The context text is built from the exception message and the name of this method; if
            // this call throws as well, the exception leaves the lifecycle method.
            await _messageBoxService.ShowOkAsync(
                _appState.T("Error"),
                _appState.T(Appl.DefaultErrorText) + " " + ErrorHelper.GetErrorContext(ex.Message, nameof(OnAfterRenderAsync)));
        }
    }

    /// <summary>
    /// Maps each code to a "Warning" title for situations the user can act on, and to an "Error"
    /// title for server, database or data failures; every dialog uses DialogPurpose.Information.
    /// </summary>
    private async Task HandleMsgCodeAsync(MSG_CODES value)
    {
        // If the app state is missing, no dialog is shown and the method returns without error.
        if (_appState is not null)
        {
            switch (value)
            {
                // Shown when two-factor authentication is on but the user supplied neither an OTP
                // code nor a backup code.
                case MSG_CODES.no_userotp:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Warning"),
                        _appState.T("2FA is enabled, but neither the OTP code nor the backup code has been entered."),
                        DialogPurpose.Information);
                    break;
                // The message does not say whether the account or the password was wrong.
                case MSG_CODES.no_user:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Warning"),
                        _appState.T("User account and/or password not found."),
                        DialogPurpose.Information);
                    break;
                // The counts in the text, 5 attempts and about 15 minutes, are message text only;
                // nothing in this component enforces them.
                case MSG_CODES.locked:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Warning"),
                        _appState.T("After 5 failed login attempts, you will be locked out for approximately 15 minutes. Please try again later."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.error_no_otp_empty:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("Server not providing otp code. If you continue to experience problems, please contact support."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.error_resetloginattempts:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("An error occurred while resetting the number of failed attempts for otp/2FA. If you have any problems, please contact support."),
                        DialogPurpose.Information);
                    break;
                // The same lockout rule is repeated here, because a failed 2FA check counts toward
                // the lockout.
                case MSG_CODES.verifytotp_failed:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Warning"),
                        _appState.T("2FA authentication failed. After 5 failed attempts, you will be locked out (lockout duration approx. 15 minutes)."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.error_selectotp:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("An error occurred while attempting to retrieve the OTP code from the database. If you continue to experience problems, please contact support."),
                        DialogPurpose.Information);
                    break;
                // Uses the same lockout wording as a failed verification, applied to the attempt
                // to disable OTP.
                case MSG_CODES.deleteotp_failed:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Warning"),
                        _appState.T("Disabling otp/2FA failed. After 5 failed attempts, you will be locked out (lockout duration approx. 15 minutes)."),
                        DialogPurpose.Information);
                    break;
                // Reported when the hashes needed to check the login are missing.
                case MSG_CODES.empty_email_passwordhash:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("User account hash and/or password hash are not available!"),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.empty_secret:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("A secret key for OTP could not be generated. If problems persist, please contact support."),
                        DialogPurpose.Information);
                    break;
                // The login result came back but could not be read in its expected format.
                case MSG_CODES.mssql_result_wrong_format:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("Login return value is in the wrong format. If you encounter further problems, please contact support."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.empty_mssql_result:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("Database returns no results. If problems persist, please contact support."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.empty_json:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("Json data string is empty. If problems persist, please contact support."),
                        DialogPurpose.Information);
                    break;
                // The only non-login warning here: an add was rejected because the record already
                // exists.
                case MSG_CODES.record_exists_no_adding:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Warning"),
                        _appState.T("The data record already exists."),
                        DialogPurpose.Information);
                    break;
                // The feedback and store-URL cases come in pairs: one for a request that provides
                // no value and one for results that provide no value.
                case MSG_CODES.no_feedback_value:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("Feedback request provides no value."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.no_feedback_result:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("Feedback results provide no value."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.no_storeurl_value:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("Store-Urls request provides no value."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.no_storeurl_result:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("Store-Urls results provide no value."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.no_case:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("An exception occurred in a case split that was not handled. If problems persist, please contact support."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.no_connection:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("There is no connection to the database. If you continue to experience problems, please contact support."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.no_result:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("A database request returns no results! If you continue to experience problems, please contact support."),
                        DialogPurpose.Information);
                    break;
                // Tied to logins through an external provider, as the message itself explains to
                // the user.
                case MSG_CODES.empty_pollingid:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("The pooling ID is missing from the database! If you are unable to log in via an external provider, please contact support."),
                        DialogPurpose.Information);
                    break;
                case MSG_CODES.no_userid:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("The user ID could not be determined. If you encounter any problems, please contact support."),
                        DialogPurpose.Information);
                    break;
                // Any member without its own case gets generic text with value.ToString()
                // appended; for a named member this is its name, such as "empty_json", so new enum
                // members still produce a readable dialog.
                default:
                    await _messageBoxService.ShowOkAsync(
                        _appState.T("Error"),
                        _appState.T("An error has occurred. Description:") + " " + value.ToString(),
                        DialogPurpose.Information);
                    break;
            }
        }
    }
}
