using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using p11.UI;
using p11.UI.Services;
using pE.Services.AppState;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Utility;
using System.Reflection;

namespace pE.Services.Authentication
{
    /// <summary>
    /// Represents an Authentication Cookies component.
    /// </summary>
    public partial class AuthenticationCookies : ComponentBase
    {
        /// <summary>
        /// Gets or sets the GlobalState of the Authentication Cookies component.
        /// </summary>
        /// <value>An instance of the IGlobalStateBase service.</value>
        [Inject] private IGlobalStateBase _globalState { get; set; }
        /// <summary>
        /// Gets or sets the AppState of the Authentication Cookies component.
        /// </summary>
        /// <value>An instance of the IAppStateBase service.</value>
        [Inject] private IAppStateBase _appState { get; set; }
        /// <summary>
        /// Gets or sets the Platform of the Authentication Cookies component.
        /// </summary>
        /// <value>An instance of the IPlatformBase service.</value>
        [Inject] private IPlatformBase _platform { get; set; }
        /// <summary>
        /// Gets or sets the MessageBox of the Authentication Cookies component.
        /// </summary>
        /// <value>An instance of the IMessageBoxService service.</value>
        [Inject] private IMessageBoxService _messageBoxService { get; set; }

        private FieldInfo[] _fields;
        /// <summary>
        /// Gets or sets the IsVisibleCloseButton, which controls whether the Close button is visible.
        /// </summary>
        [Parameter] public bool IsVisibleCloseButton { get; set; } = true;
        /// <summary>
        /// Gets or sets the OnChangeVisibleCookies, which is an EventCallback that is triggered when the visibility of the cookies should be changed.
        /// </summary>
        [Parameter] public EventCallback<bool> OnChangeVisibleCookies { get; set; }
        /// <summary>
        /// Gets or sets the OnLogout, which is an EventCallback that is triggered when the user should be logged out.
        /// </summary>
        [Parameter] public EventCallback OnLogout { get; set; }
        /// <summary>
        /// Gets or sets the OauthTokenEnableDeleteButton, which controls whether the delete button for the Oauth token is enabled.
        /// If false, the Oauth Token is shown as "******" and therefore can not be deleted.
        /// </summary>
        [Parameter] public bool OauthTokenEnableDeleteButton { get; set; }

        LocalStorageModel _localStorageModel = new();
        /// <summary>
        /// The cookies, where the key is the cookie name and the value is the cookie value.
        /// </summary>
        private Dictionary<string, string> cookies;

        /// <summary>
        /// On initialization, loads the cookies from the local storage.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // LoadCookies only clears and fills the dictionary and never creates it, so it must
            // exist before the first load.
            if (cookies is null)
            {
                cookies = new Dictionary<string, string>();
            }

            await LoadCookies();
        }
        /// <summary>
        /// Loads the cookies from the local storage.
        /// </summary>
        /// <returns>Task that represents the asynchronous operation.</returns>
        private async Task LoadCookies()
        {
            // Only public instance fields become entries. Properties on LocalStorageModel are not
            // listed.
            _fields = typeof(LocalStorageModel).GetFields(
                    BindingFlags.Public | BindingFlags.Instance);

            if (cookies is not null)
            {
                cookies.Clear();
            }

            var resultOauthToken = await _platform.GetAsync(pE.Utility.Appl.OauthToken);
            // An entry is listed only when the read reports no error and returns a non-empty
            // value. Missing or empty values are not shown.
            if (resultOauthToken is not null && string.IsNullOrEmpty(resultOauthToken.out_err) && !string.IsNullOrEmpty(resultOauthToken.out_value_str))
            {
                // Five asterisks keep the delete button enabled and let delete-all remove the
                // token. Six asterisks disable the button and make delete-all skip it. Only the
                // length of the mask differs.
                cookies.Add(pE.Utility.Appl.OauthToken, OauthTokenEnableDeleteButton ? "*****" : "******");
            }

            var resultStorageLocation = await _platform.GetAsync(pE.Utility.Appl.StorageLocation);
            if (resultStorageLocation is not null && string.IsNullOrEmpty(resultStorageLocation.out_err) && !string.IsNullOrEmpty(resultStorageLocation.out_value_str))
            {
                cookies.Add(pE.Utility.Appl.StorageLocation, resultStorageLocation.out_value_str);
            }

            foreach (var field in _fields)
            {
                var cookiename = field.GetValue(_localStorageModel);
                // Storage keys are the field's value followed by the application name, e.g. field
                // value "x" and application name "Y" give key "xY". The same combined string
                // becomes the dictionary key, so RemoveAsync later receives the full storage key.
                var result = await _platform.GetAsync(cookiename + pE.Utility.Appl.ApplicationName);
                if (result is not null && string.IsNullOrEmpty(result.out_err) && !string.IsNullOrEmpty(result.out_value_str) && cookies is not null && cookiename is not null)
                {
                    if (cookiename.ToString() == _localStorageModel.realmkey)
                    {
                        // The realm key is always masked with six asterisks, so this panel can
                        // never delete it, singly or through delete-all.
                        cookies.Add($"{cookiename}{pE.Utility.Appl.ApplicationName}", "******");
                    }
                    else
                    {
                        // Dictionary.Add throws on a duplicate key, so every combined key must
                        // differ from the OAuth token and storage location keys.
                        cookies.Add($"{cookiename}{pE.Utility.Appl.ApplicationName}", result.out_value_str);
                    }
                }
            }
        }
        /// <summary>
        /// Deletes the given cookie from the local storage.
        /// </summary>
        /// <param name="cookie">The cookie name to delete.</param>
        /// <remarks>If the cookie is the storage location, the user will be logged out automatically after
        /// deletion. Displays a confirmation dialog before deleting the storage location cookie.</remarks>
        /// <returns>Task that represents the asynchronous operation.</returns>
        private async Task OnClick_DeleteCookie(string cookie)
        {
            if (cookie == pE.Utility.Appl.StorageLocation)
            {
                var result = await _messageBoxService.ShowYesNoAsync(
                    _appState.T("Confirmation"),
                     _appState.T("If you delete the cookie storage location, you will be automatically logged out. Would you like to continue with the deletion process?"),
                    DialogPurpose.Confirm,
                    _appState.T("Yes"),
                    _appState.T("No"),
                    true);

                switch (result)
                {
                    case MessageBoxResult.No:
                        // Do nothing.
                        break;
                    // Yes (or OK) removes the storage location. No and Cancel leave it in place.
                    case MessageBoxResult.Yes:
                    case MessageBoxResult.OK:
                        await _platform.RemoveAsync(cookie);

                        // Reload before logging out so the list no longer shows the removed entry
                        // when the logout handler runs.
                        await LoadCookies();
                        StateHasChanged();

                        if (cookie == pE.Utility.Appl.StorageLocation)
                        {
                            if (OnLogout.HasDelegate)
                            {
                                await OnLogout.InvokeAsync();
                            }
                        }
                        break;
                    case MessageBoxResult.Cancel:
                        // Do nothing.
                        break;
                }
            }
            else
            {
                // Entries other than the storage location are removed without confirmation.
                await _platform.RemoveAsync(cookie);

                await LoadCookies();
                StateHasChanged();
            }
        }
        /// <summary>
        /// Deletes all cookies from the local storage.
        /// </summary>
        /// <remarks>This method prompts the user for confirmation before deleting all cookies. If the user
        /// confirms, all non-"******" cookies are removed, and the cookie list is reloaded. If the operation is
        /// cancelled, cookie visibility is restored.</remarks>
        private async Task OnClick_DeleteAllCookies()
        {
            // The panel is hidden while the confirmation dialog is open. Cancel and No show it
            // again.
            if (OnChangeVisibleCookies.HasDelegate)
            {
                await OnChangeVisibleCookies.InvokeAsync(false);
            }

            var result = await _messageBoxService.ShowYesNoAsync(
                    _appState.T("Confirmation"),
                     _appState.T("Do you want to delete all cookies?"),
                    DialogPurpose.Confirm,
                    _appState.T("Yes"),
                    _appState.T("No"),
                    true);
            switch (result)
            {
                case MessageBoxResult.Yes:
                case MessageBoxResult.OK:
                    if (cookies is not null)
                    {
                        // The dictionary is not modified inside this loop. LoadCookies clears it,
                        // so it must run only after the loop ends.
                        foreach (var cookie in cookies)
                        {
                            if (cookie.Value != "******")
                            {
                                await _platform.RemoveAsync(cookie.Key);
                            }
                        }
                    }
                    await LoadCookies();
                    StateHasChanged();
                    // Logout follows delete-all even when no storage location entry was present.
                    if (OnLogout.HasDelegate)
                    {
                        await OnLogout.InvokeAsync();
                    }
                    break;
                case MessageBoxResult.Cancel:
                    if (OnChangeVisibleCookies.HasDelegate)
                    {
                        await OnChangeVisibleCookies.InvokeAsync(true);
                    }
                    break;
                case MessageBoxResult.No:
                    if (OnChangeVisibleCookies.HasDelegate)
                    {
                        await OnChangeVisibleCookies.InvokeAsync(true);
                    }
                    break;
            }
        }
        /// <summary>
        /// Handles the cancel button click event.
        /// </summary>
        private async Task HandleCancel()
        {
            // Close only asks the parent to hide the panel. No stored value is touched.
            if (OnChangeVisibleCookies.HasDelegate)
            {
                await OnChangeVisibleCookies.InvokeAsync(false);
            }
        }
    }
}
