/*
 * A Blazor dialog component that lets a user change their password. HandleChangePassword validates
 * the bound Model and builds a parameter dictionary for the authentication service. It then reads
 * the returned status string to end the session, show a warning or report a failure. Both
 * HandleChangePassword and HandleCancel finish by clearing the Model and error text and closing
 * the dialog through the two-way Visible binding.
 */
using p11.UI;
using p11.UI.Services;
using pE.Services.Authentication;
using pE.Services.Dam;
using pE.Services.SqlClient;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using pE.Services.AppState;
using System.Threading.Tasks;
using pE.Utility;

namespace pE.Services.Authentication
{
    public partial class AuthenticationChangePassword : ComponentBase
    {
        [Inject] private IToastService _toastService { get; set; } = default!;
        [Inject] private IAppStateBase _appState { get; set; } = default!;
        [Inject] private IDamBase _dam { get; set; } = default!;
        [Inject] private NavigationManager _navigationManager { get; set; } = default!;
        [Inject] private IAuthenticationBase _authentication { get; set; } = default!;
        [Inject] protected IJSRuntime _jsRuntime { get; set; } = default!;
        [Inject] private IMessageBoxService _messageBoxService { get; set; } = default!;

        /// <summary>
        /// Visible and VisibleChanged form a two-way binding; the component closes itself by
        /// setting Visible to false and raising VisibleChanged.
        /// </summary>
        [Parameter] public bool Visible { get; set; }
        [Parameter] public EventCallback<bool> VisibleChanged { get; set; }

        [Parameter] public bool IsOpenButtonHidden { get; set; } = false;
        [Parameter] public EventCallback OnChangedPassword { get; set; }
        [Parameter] public ChangePasswordRequestModel Model { get; set; } = new ChangePasswordRequestModel();
        [Parameter] public string ApiEndpoint { get; set; } = "/api/logout";
        [Parameter] public bool UseNativeFeatures { get; set; } = false;
        [Parameter] public string NavigateTo { get; set; } = "/";
        private string? _errorMessage = null;

        /// <summary>
        /// Clears the Model's fields in place, so a Model object passed in by the parent is emptied
        /// as well.
        /// </summary>
        private void ResetInternalState()
        {
            Model.Account = string.Empty;
            Model.Password = string.Empty;
            Model.NewPassword = string.Empty;
            Model.NewPasswordRepeat = string.Empty;
            _errorMessage = string.Empty;
            StateHasChanged();
        }
        /// <summary>
        /// Handles the change password form submission.
        /// </summary>
        private async Task HandleChangePassword()
        {
            _errorMessage = null;

            // Account is not checked here; only the three password fields must be non-empty.
            if (string.IsNullOrEmpty(Model.Password) ||
                string.IsNullOrEmpty(Model.NewPassword) ||
                string.IsNullOrEmpty(Model.NewPasswordRepeat))
            {
                _errorMessage = _appState.T("Please fill in all fields.");
                // On a validation failure only the new-password fields are cleared, and the dialog
                // stays open showing the error text.
                Model.NewPassword = string.Empty;
                Model.NewPasswordRepeat = string.Empty;
                StateHasChanged();
                return;
            }
            if (Model.NewPassword != Model.NewPasswordRepeat)
            {
                _errorMessage = _appState.T("New passwords do not match.");
                Model.NewPassword = string.Empty;
                Model.NewPasswordRepeat = string.Empty;
                StateHasChanged();
                return;
            }

            Dictionary<string, string> response = new Dictionary<string, string>
            {
                { "@Case_", "ChangePassword>>AuthUsers" },
                { "@PasswordHash", Model.Password },
                { "@PasswordHashNew", Model.NewPassword },
                { "@EmailHash", Model.Account },
                { "@UnixTS", _appState.UnixTS }
            };

            // Outside the native app an extra entry is added to the dictionary; native runs send
            // it without that entry.
            if (_appState.IsNativeApp != true)
            {
                response.Add("cmd_nosqlite", "no_local_query");
            }

            var modelResult = await _authentication.ChangePassword(response, Model.Password, Model.NewPassword, Model.Account);
            // Success needs a non-null result, a non-null out_value_str and an empty out_err;
            // anything else falls through to the message box below.
            if (modelResult != null && modelResult.out_value_str != null && string.IsNullOrEmpty(modelResult.out_err))
            {
                // Any status starting with "updated:" counts as a change, after which the session
                // is ended before the success toast is shown.
                if (modelResult.out_value_str.StartsWith("updated:") == true)
                {
                    if (UseNativeFeatures == true)
                    {
                        _authentication?.Logout();
                        // The second argument forces a full page load to NavigateTo instead of
                        // client-side routing.
                        _navigationManager.NavigateTo(NavigateTo, true);
                    }
                    else
                    {
                        await _jsRuntime.InvokeVoidAsync("pE_Web.submitLogoutForm");
                    }
                    await _toastService.ShowSuccessAsync(_appState.T("Your password has been changed successfully."), _appState.T("Success"), 5000);
                }
                else if (modelResult.out_value_str == "not_updated:-1:-1")
                {
                    // Only the exact status "not_updated:-1:-1" gets this warning; every other
                    // status gets the generic failure toast.
                    await _toastService.ShowWarningAsync(_appState.T("You are logged in via an external ID provider (Microsoft, Google, or Apple), so it is not possible to change your password!"), _appState.T("Warning"));
                }
                else
                {
                    await _toastService.ShowErrorAsync(_appState.T("Password change failed."), _appState.T("Warning"));
                }
            }
            else
            {
                // If the result or its error text is null, the case name is shown after the
                // default error text instead.
                string out_err_str = (modelResult != null && modelResult.out_err != null) ? modelResult.out_err : "ChangePassword>>AuthUsers";
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), _appState.T(Appl.DefaultErrorText) + " " + out_err_str);
            }
            // Every path past validation reaches this point, so the dialog closes and
            // OnChangedPassword fires whether or not the change succeeded.
            ResetInternalState();
            Visible = false;
            await VisibleChanged.InvokeAsync(Visible);
            if (OnChangedPassword.HasDelegate)
                await OnChangedPassword.InvokeAsync();
        }

        /// <summary>
        /// Closes the dialog without raising OnChangedPassword.
        /// </summary>
        private async Task HandleCancel()
        {
            ResetInternalState();
            Visible = false;
            await VisibleChanged.InvokeAsync(Visible);
        }
    }
}
