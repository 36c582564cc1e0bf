/*
 * Lets a user set or clear a PIN stored on the device, after checking their account and password
 * against a local user table. HandleChangePin checks the credentials through the data access
 * service. It then uses a security server to derive hashes and a per-user pepper, and reads the
 * encrypted PIN list from platform storage. It updates the entry whose nonce matches the id read
 * from that value, or appends a new one, and writes the re-encrypted list back. Visibility is
 * two-way bound through Visible and VisibleChanged. A successful change or HandleCancel clears the
 * form and reports false, and a successful change also raises OnChangedPassword.
 */
using p11.UI.Services;
using pE.Services.SqlClient;

namespace pE.Services.Authentication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Json;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.SignalR.Client;
    using Microsoft.JSInterop;
    using p11.UI;
    using p11.UI.Services;
    using pE.Services.AppState;
    using pE.Services.Dam;
    using pE.Services.GlobalState;
    using pE.Services.Platform;
    using pE.Utility;

    public partial class AuthenticationChangePin : ComponentBase
    {
        [Inject] private IToastService _toastService { get; set; }
        [Inject] private Services.AppState.IAppStateBase _appState { get; set; }
        [Inject] private IPlatformBase _platform { get; set; }
        [Inject] private IGlobalStateBase _globalState { get; set; }
        [Inject] private IDamBase _dam { get; set; }
        [Inject] private NavigationManager _navigationManager { get; set; }
        [Inject] private IAuthenticationBase _authentication { get; set; }
        [Inject] protected IJSRuntime _jsRuntime { get; set; }
        [Inject] private IMessageBoxService _messageBoxService { get; set; }

        [Parameter]
        public bool Visible { get; set; } = false;

        [Parameter]
        public EventCallback<bool> VisibleChanged { get; set; }

        [Parameter]
        public bool IsOpenButtonHidden { get; set; } = false;

        [Parameter]
        public EventCallback OnChangedPassword { get; set; }

        /// <summary>
        /// Holds the form fields; ResetInternalState clears this instance in place, so an instance
        /// passed in by the parent is cleared as well.
        /// </summary>
        [Parameter]
        public ChangePasswordRequestModel Model { get; set; } = new();

        [Parameter]
        public string ApiEndpoint { get; set; } = "/api/logout";

        [Parameter]
        public string NavigateTo { get; set; } = "/";

        [Parameter]
        public bool UseNativeFeatures { get; set; } = false;

        /// <summary>
        /// Null at the start of each attempt and empty after a reset; a non-empty value is the
        /// message shown to the user.
        /// </summary>
        private string _errorMessage = null;
        /// <summary>
        /// True when the new PIN is blank, in which case the stored Pin is set to an empty string
        /// instead of an encrypted value.
        /// </summary>
        private bool resetPin = false;
        private bool isLoading = false;

        private string pin = string.Empty;

        private void ResetInternalState()
        {
            Model.Account = string.Empty;
            Model.Password = string.Empty;
            Model.NewPassword = string.Empty;
            _errorMessage = string.Empty;
            StateHasChanged();
        }

        private async Task HandleChangePin()
        {
            try
            {
                _errorMessage = null;
                isLoading = true;
                // The short await yields to the renderer, so the loading state can appear before
                // the credential check begins.
                await Task.Delay(20);
                StateHasChanged();

                // Stops early without touching storage and clears only the new-PIN fields, so the
                // typed account stays in place.
                if (string.IsNullOrEmpty(Model.Account) || string.IsNullOrEmpty(Model.Password))
                {
                    _errorMessage = _appState.T("Please fill in all fields.");
                    Model.NewPassword = string.Empty;
                    Model.NewPasswordRepeat = string.Empty;
                    StateHasChanged();
                    isLoading = false;
                    return;
                }

                // Trimming means a whitespace-only entry counts as a reset: "  " becomes "", so
                // resetPin is true.
                resetPin = string.IsNullOrEmpty(Model.NewPassword.Trim());

                const string email_hash_s2 = "@EmailHash";
                string email = Model.Account; const string password_hash_s3 = "@PasswordHash";
                string password = Model.Password;

                // The "@Case_" entry selects the named lookup; the account and password are passed
                // as typed, under the parameter names the lookup expects.
                var passwordsMatched = new Dictionary<string, string>
                {
                    { "@Case_", "ExistsEmailHashPasswordHash>>AuthUsers" },
                    { email_hash_s2, email },
                    { password_hash_s3, password },
                    { "cmd_nomssql", "no_cloud_query" }
                };

                // A null result or a non-empty out_err is treated the same as a missing user; both
                // lead to the "does not exist" message below.
                var exists_user = await _dam.Scalar(passwordsMatched);

                if (exists_user != null && string.IsNullOrEmpty(exists_user.out_err))
                {
                    if (exists_user.out_value_bool == true)
                    {
                        List<PinsModel> list_pin = [];

                        PepperClientInfo peppers = new();

                        string pinId = string.Empty;

                        // The security server is disposed when this block ends, so every hash,
                        // pepper and encryption call, and the storage write, happen inside it.
                        using (var _security = ServerShared.SecurityServerFactory.Create())
                        {
                            // The application pepper is decrypted first because both hashes below
                            // take it as input.
                            peppers.ApplicationNamePepper = await _security.DecryptPepperAsync(
                                Appl.ApplicationNamePepper
                            );
                            peppers.PasHash = await _security.HashCredentialsAsync(
                                Model.Password,
                                Model.Account,
                                peppers.ApplicationNamePepper
                            );
                            peppers.AccountHash = await _security.HashUsernameAsync(
                                Model.Account,
                                peppers.ApplicationNamePepper
                            );
                            // The PIN pepper is built from a string combining the credential hash,
                            // the application name and the account hash, then decrypted before
                            // use. It encrypts the individual entry fields.
                            var pepperPinJson = await _security.GenerateDeterministicPepperAsync($"dynamicpepper: {peppers.PasHash} {Utility.Appl.ApplicationName} {peppers.AccountHash}");
                            var pepperPin = await _security.DecryptPepperAsync(pepperPinJson);

                            // The storage key is the configured PIN key with the application name
                            // appended.
                            var resultPin = await _platform.GetAsync(
                                _globalState.LocalStorage.pin + Appl.ApplicationName
                            );

                            // Existing data is used only when the result is non-null, has no error
                            // and holds a non-empty string; otherwise a new list with a single
                            // entry is built.
                            if (
                                resultPin != null
                                && string.IsNullOrEmpty(resultPin.out_err)
                                && !string.IsNullOrEmpty(resultPin.out_value_str)
                            )
                            {
                                // A tuple item of "-1" signals that the value could not be read;
                                // in that case pinId stays empty.
                                var pinResults = await Utility.CookiePins.GetPinCookieValue(
                                        resultPin.out_value_str,
                                        peppers
                                    ); if (
                                    pinResults.Item1 != "-1"
                                    && pinResults.Item2 != "-1"
                                    && pinResults.Item3 != "-1"
                                )
                                {
                                    pinId = pinResults.Item1;
                                }

                                // The full entry list is decoded separately from the same stored
                                // value with the same peppers.
                                list_pin = await Utility.CookiePins
                                    .GetPinPinstatusCookieList(
                                        resultPin.out_value_str,
                                        peppers);

                                // The lookup is by nonce, not by account. If pinId stayed empty,
                                // only an entry with an empty nonce would match; otherwise a new
                                // entry is appended.
                                if (list_pin.Any(x => x.Nonce == pinId))
                                {
                                    var item = list_pin.Where(x => x.Nonce == pinId).FirstOrDefault();
                                    if (resetPin == true)
                                    {
                                        item.Pin = "";
                                    }
                                    else
                                    {
                                        // The new PIN is encrypted with the per-user PIN pepper,
                                        // not with the application pepper.
                                        item.Pin = await _security.EncryptBase32SecretAsync(Model.NewPassword, pepperPin);
                                    }
                                }
                                else
                                {
                                    // A new entry gets a fresh GUID nonce and stores the account
                                    // encrypted with the PIN pepper.
                                    list_pin.Add(
                                        new()
                                        {
                                            EmailHash = await _security.EncryptBase32SecretAsync(
                                                Model.Account, pepperPin
                                            ),
                                            Pin = (resetPin == true) ? "" : await _security.EncryptBase32SecretAsync(
                                                Model.NewPassword, pepperPin
                                            ),
                                            Nonce = Guid.NewGuid().ToString(),
                                        }
                                    );
                                }
                            }
                            else
                            {
                                list_pin.Add(
                                    new()
                                    {
                                        EmailHash = await _security.EncryptBase32SecretAsync(
                                            Model.Account, pepperPin
                                        ),
                                        Pin = (resetPin == true) ? "" : await _security.EncryptBase32SecretAsync(
                                            Model.NewPassword, pepperPin
                                        ),
                                        Nonce = Guid.NewGuid().ToString(),
                                    }
                                );
                            }


                            // The whole list is serialized with the generated JSON context and
                            // then encrypted again with the application pepper as an outer layer.
                            var json = JsonSerializer.Serialize(list_pin, Utility.JsonContext.Default.ListPinsModel);
                            var jsonEncrypt = await _security.EncryptBase32SecretAsync(
                                json, peppers.ApplicationNamePepper
                            );

                            // The old value is removed before the new one is written under the
                            // same key.
                            await _platform.RemoveAsync(
                            _globalState.LocalStorage.pin + Appl.ApplicationName
                            );

                            await _platform.SetAsync(
                                _globalState.LocalStorage.pin + Appl.ApplicationName,
                                jsonEncrypt
                            );

                            await _toastService.ShowSuccessAsync(_appState.T("Your PIN has been changed successfully."), _appState.T("Success"));
                        }
                    }
                    else
                    {
                        // The dialog stays open with the error so the user can correct the
                        // credentials.
                        _errorMessage = _appState.T("User does not exist locally! Please try again.");
                        StateHasChanged();
                        isLoading = false;
                        return;
                    }
                }
                else
                {

                    _errorMessage = _appState.T("User does not exist locally! Please try again.");
                    StateHasChanged();
                    isLoading = false;
                    return;
                }

                // Reached only on success: clears the fields, ends loading, closes the dialog and
                // tells the parent through VisibleChanged.
                ResetInternalState();
                isLoading = false;
                Visible = false;

                await VisibleChanged.InvokeAsync(Visible);

                // OnChangedPassword is invoked only when the parent has attached a handler.
                if (OnChangedPassword.HasDelegate)
                {
                    await OnChangedPassword.InvokeAsync();
                }


            }
            catch (Exception ex)
            {
                isLoading = false;
                // The exception text is cut to its first 600 characters: a 1,000-character message
                // shows 600, a 50-character one shows in full. The dialog stays open.
                _errorMessage = $"{_appState.T(Appl.DefaultErrorText)} {ex.Message.Substring(0, ex.Message.Length > 600 ? 600 : ex.Message.Length)}";
            }
        }

        /// <summary>
        /// Discards the typed values and closes the dialog without reading or writing storage.
        /// </summary>
        private async Task HandleCancel()
        {
            ResetInternalState();
            Visible = false;
            await VisibleChanged.InvokeAsync(Visible);
        }

    }
}
