/*
 * Blazor code-behind for a settings editor that works on copies of the app state's setting records
 * and writes the edited ones back. OnParametersSet builds the copies, OnInitializedAsync
 * subscribes to state changes and hands HandleSave to the parent, and Dispose unsubscribes. Saving
 * and cancelling both end in SaveData, which asks for confirmation when the storage location was
 * edited. It then sends changed values to the cloud store, the local store or both, stores the
 * chosen location as a device preference, and finishes with either a logout or a
 * re-initialisation.
 */
using Microsoft.AspNetCore.Components;
using p11.UI.Services;
using System.Text.Json;
using p11.UI;
using pE.Models;
using pE.Services.Authentication;
using pE.Services.Platform;
using pE.Services.SqlClient;
using pE.Utility;

namespace pE.Services.AppState
{
    public partial class AppStateSettings : ComponentBase, IDisposable
    {
        [Inject]
        private NavigationManager _navigationManager { get; set; } = default!;

        [Inject]
        private AppInitializer.IAppInitializerBase _appInitializer { get; set; } = default!;

        [Inject]
        private IAppStateBase _appState { get; set; } = default!;

        [Inject]
        private IPlatformBase _platform { get; set; } = default!;

        [Inject]
        private GlobalState.IGlobalStateBase _globalState { get; set; } = default!;

        [Inject]
        private Dam.IDamBase _dam { get; set; } = default!;

        [Inject]
        private IToastService _toastService { get; set; } = default!;

        [Inject]
        private IMessageBoxService _messageBoxService { get; set; } = default!;

        [Parameter]
        public EventCallback OnClickSave { get; set; }

        [Parameter]
        public EventCallback<Func<Task>> OnProvideSaveAction { get; set; }

        [Parameter]
        public EventCallback OnClickCancel { get; set; }

        [Parameter]
        public string SaveButtonUrl { get; set; } = "/";

        [Parameter]
        public string CancelButtonUrl { get; set; } = "/";

        [Parameter]
        public bool AutoRedirect { get; set; } = true;

        [Parameter]
        public bool ShowTitle { get; set; } = false;

        /// <summary>
        /// Set to false at the end of the first OnParametersSet.
        /// </summary>
        private bool _isLoading = true;

        private bool _hasChanges = false;

        /// <summary>
        /// SaveData triggers the logout through this component only when it is set and the storage
        /// location was changed.
        /// </summary>
        private AuthenticationLogout? logoutComponent;

        /// <summary>
        /// Working copies; edits here reach storage only through SaveData and never touch
        /// _appState.SettingsMeta itself.
        /// </summary>
        private List<SettingMetadataModel> SettingsClone = new List<SettingMetadataModel>();

        protected override void OnParametersSet()
        {
            if (_appState != null)
            {
                // The list is rebuilt whenever parameters are set again, which replaces any
                // unsaved edits in the previous copies.
                SettingsClone = _appState.SettingsMeta.Select(s => (SettingMetadataModel)s.Clone()).ToList();
                if (SettingsClone.Any(x => x.ParaName == "StorageLocation"))
                {
                    // The stored setting is overwritten with the current state as its int text,
                    // and the flag is then cleared so that this sync does not count as a user
                    // edit.
                    SettingsClone.FirstOrDefault(x => x.ParaName == "StorageLocation")!.ValStr = ((int)_appState.StorageLocation).ToString();
                    SettingsClone.FirstOrDefault(x => x.ParaName == "StorageLocation")!.ResetChanged();
                }
            }
            _isLoading = false;
        }

        protected override async Task OnInitializedAsync()
        {
            // Any app state change re-renders this component; Dispose removes the same handler.
            _appState.OnChange += StateHasChanged;

            if (OnProvideSaveAction.HasDelegate)
            {
                // The parent receives HandleSave so that a save button outside this component can
                // run the same save path.
                await OnProvideSaveAction.InvokeAsync(HandleSave);
            }
        }

        public void Dispose()
        {
            _appState.OnChange -= StateHasChanged;
        }

        private async Task HandleSave()
        {
            // Declining the storage-location question leaves the page as it is, edits included.
            if (!await SaveData()) return;
            
            // NavigateTo with forceLoad true reloads the app at SaveButtonUrl, so OnClickSave is
            // called only when AutoRedirect is off.
            if (AutoRedirect)
            {
                _navigationManager.NavigateTo(SaveButtonUrl, true); 
            }
            else if (OnClickSave.HasDelegate)
            {
                await OnClickSave.InvokeAsync();
            }
        }

        private async Task HandleCancel()
        {
            var exit = true;
            // The prompt appears only if at least one copy is flagged Changed; otherwise cancel
            // exits directly.
            if (SettingsClone.Any(x => x.Changed))
            {
                await Task.Delay(30);
                StateHasChanged();
                // Yes means save and then leave, No means leave without saving, and None (the box
                // closed without a choice) also takes the save path.
                switch (await _messageBoxService.ShowYesNoAsync(_appState.T("Exit without saving"), _appState.T("Settings have been changed. Would you like to save them before exiting?"), DialogPurpose.Question, _appState.T("Yes"), _appState.T("No"), true))
                {
                    case MessageBoxResult.Yes:
                        exit = false;
                        break;
                    case MessageBoxResult.No:
                        exit = true;
                        break;
                    case MessageBoxResult.None:
                        exit = false;
                        break;
                }
            }

            if (exit)
            {
                if (OnClickCancel.HasDelegate)
                {
                    await OnClickCancel.InvokeAsync();
                }
            }
            else
            {
                // The result is ignored here, so even if the user declines the storage-location
                // question, navigation or OnClickCancel still follows.
                await SaveData();
                if (AutoRedirect)
                {
                    // After saving from cancel, the page goes to CancelButtonUrl rather than
                    // SaveButtonUrl.
                    _navigationManager.NavigateTo(CancelButtonUrl, true);
                }
                else if (OnClickCancel.HasDelegate)
                {
                    await OnClickCancel.InvokeAsync();
                }
            } 
        }

        /// <summary>
        /// Only clones flagged Changed are written. If the storage location changed and the user
        /// declines, nothing is written, neither logout nor re-initialisation runs, and false is
        /// returned.
        /// </summary>
        private async Task<bool> SaveData()
        {
            try
            {
                var saveChanges = true;
                var isStorageLocationChanged = false;
                if (_appState != null)
                {
                    // The confirmation is needed only when the changed copies include
                    // StorageLocation.
                    if (SettingsClone.Any(x => x.Changed && x.ParaName == "StorageLocation"))
                    {
                        _appState.ToggleSettingsHome();
                        await Task.Delay(50);
                        StateHasChanged();
                        switch (await _messageBoxService.ShowYesNoAsync(_appState.T("Info"), _appState.T("You have changed your storage location! If you save the new settings, you will be automatically logged out. Do you want to continue saving?"), DialogPurpose.Question, _appState.T("Yes"), _appState.T("No"), true))
                        {
                            case MessageBoxResult.Yes:
                                isStorageLocationChanged = true;
                                break;
                            case MessageBoxResult.No:
                                saveChanges = false;
                                // Returning here skips every write, the device preference, the
                                // logout and the re-initialisation.
                                return false;
                            case MessageBoxResult.None:
                                saveChanges = false;
                                return false;
                        }
                    }

                    if (saveChanges)
                    {
                        var SettingsSaveCloud = new List<AppParameterModel>();
                        var SettingsSaveLocal = new List<AppParameterModel>();

                        // Only flagged copies are collected; a page with no edits produces empty
                        // lists and writes nothing.
                        foreach (var item in SettingsClone.Where(x => x.Changed == true).ToList())
                        {
                            string parameterValue = string.Empty;

                            // String types are sent verbatim and bool types as "1" or "0"; any
                            // other type is sent as an empty string.
                            if (item.ParaType == SETTINGS_TYPE.STRING_SELECT || item.ParaType == SETTINGS_TYPE.STRING_COLOR || item.ParaType == SETTINGS_TYPE.STRING_INPUT) parameterValue = item.ValStr;
                            if (item.ParaType == SETTINGS_TYPE.BOOL_CHECKBOX || item.ParaType == SETTINGS_TYPE.BOOL_SWITCH) parameterValue = item.ValBool ? "1" : "0";

                            // Records are built only when the user has a UnixTS; without one both
                            // lists stay empty, yet re-initialisation still runs below.
                            if (_appState != null && !string.IsNullOrEmpty(_appState.UnixTS))
                            {
                                await Task.Delay(5);
                                // The cloud and local record of one setting share this id.
                                var uts = _appState.GenerateUniqueId();
                                SettingsSaveCloud.Add(new AppParameterModel
                                {
                                    UnixTS = uts,
                                    ParameterName = item.ParaName,
                                    ParameterValue = (item.ParaName == "StorageLocation" ? ((int)STORAGE_LOCATION.CLOUD).ToString() : parameterValue),
                                    Scope = "set",
                                    AuthUsers_UnixTS = _appState.UnixTS,
                                    LastUpdateUnixTS = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                                });
                                SettingsSaveLocal.Add(new AppParameterModel
                                {
                                    UnixTS = uts,
                                    ParameterName = item.ParaName,
                                    ParameterValue = parameterValue,
                                    Scope = "set",
                                    AuthUsers_UnixTS = _appState.UnixTS,
                                    LastUpdateUnixTS = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                                });
                            }
                        }

                        // Both lists grow together, so this check passes exactly when at least one
                        // record was built.
                        if (SettingsSaveCloud.Count > 0 && SettingsSaveLocal.Count > 0)
                        {
                            var selectedStorageMode = STORAGE_LOCATION.CLOUD_LOCAL;

                            if (SettingsSaveLocal.Any(x => x.ParameterName == "StorageLocation"))
                            {
                                // Text that does not parse leaves num at 0, so "abc" becomes
                                // (STORAGE_LOCATION)0; the result is pushed into app state before
                                // anything is written.
                                var selectedStorageLocation = SettingsSaveLocal.FirstOrDefault(x => x.ParameterName == "StorageLocation")?.ParameterValue ?? ((int)STORAGE_LOCATION.CLOUD_LOCAL).ToString();
                                int.TryParse(selectedStorageLocation, out var num);
                                selectedStorageMode = (STORAGE_LOCATION)num;
                                _appState.UpdateStorageLocation(selectedStorageMode);
                            }
                            else
                            {
                                // Without a location edit, the mode already in app state decides
                                // where the values go.
                                selectedStorageMode = _appState.StorageLocation;
                            }

                            // CLOUD
                            if (selectedStorageMode == STORAGE_LOCATION.CLOUD || selectedStorageMode == STORAGE_LOCATION.CLOUD_LOCAL)
                            {
                                var csJson = JsonSerializer.Serialize(SettingsSaveCloud, JsonContext.Default.ListAppParameterModel);
                                var cms = new Dictionary<string, string> {
                                      { "@Case_"       , $"SaveJson>>AppParameter" }
                                    , { "@Json"  , csJson }
                                    , { "cmd_nosqlite", "no_local_query" }
                                };

                                // The cloud request carries the cmd_nosqlite flag and the local
                                // one below carries cmd_nomssql; otherwise the two requests differ
                                // only in their JSON.
                                var saveData = await _dam.Save(cms);
                                // Success means out_value_str starting with "updated:-1:" or
                                // "saved:-1:". Anything else shows an error box but does not stop
                                // the later writes, the preference or the final step.
                                if (saveData == null || !string.IsNullOrEmpty(saveData.out_err) || saveData.out_value_str == null || (!saveData.out_value_str.StartsWith("updated:-1:") && !saveData.out_value_str.StartsWith("saved:-1:")))
                                {
                                    // The box shows out_err when it is present and otherwise the
                                    // case name.
                                    var errorInfo = (saveData != null && saveData.out_err != null) ? saveData.out_err : "SaveJson>>AppParameter";
                                    _ = await _messageBoxService.ShowOkAsync(_appState.T("Error"),
                                                                             _appState.T(Appl.DefaultErrorText) + " " + errorInfo
                                                                            );
                                };
                            }

                            // LOCAL
                            if (selectedStorageMode == STORAGE_LOCATION.CLOUD_LOCAL || selectedStorageMode == STORAGE_LOCATION.LOCAL)
                            {
                                var lsJson = JsonSerializer.Serialize(SettingsSaveLocal, JsonContext.Default.ListAppParameterModel);
                                var cms = new Dictionary<string, string> {
                                      { "@Case_"       , $"SaveJson>>AppParameter" }
                                    , { "@Json"  , lsJson }
                                    , { "cmd_nomssql", "no_cloud_query" }
                                };

                                var saveData = await _dam.Save(cms);
                                if (saveData == null || !string.IsNullOrEmpty(saveData.out_err) || saveData.out_value_str == null || (!saveData.out_value_str.StartsWith("updated:-1:") && !saveData.out_value_str.StartsWith("saved:-1:")))
                                {
                                    var errorInfo = (saveData != null && saveData.out_err != null) ? saveData.out_err : "SaveJson>>AppParameter";
                                        _ = await _messageBoxService.ShowOkAsync(_appState.T("Error"),
                                                                                 _appState.T(Appl.DefaultErrorText) + " " + errorInfo
                                                                                );
                                };
                            }

                            // PREFERENCE_ON_DEVICE
                            if (_appState.IsNativeApp.HasValue && _appState.IsNativeApp.Value)
                            {
                                await _platform.SetAsync(Appl.StorageLocation, ((int)selectedStorageMode).ToString());
                            }
                            else
                            {
                                await _platform.SetAsync(Appl.StorageLocation, ((int)STORAGE_LOCATION.CLOUD).ToString());
                            }
                        }
                    }
                }

                // This half-second pause runs on every path that reaches here, including saves
                // that wrote nothing.
                await Task.Delay(500);

                // Termine Logout bei einem Wechsel in den Einstellungen ein.
                if (isStorageLocationChanged)
                {
                    if (logoutComponent is not null)
                    {
                        await logoutComponent.TriggerLogoutAsync();
                    }
                }
                else
                {
                    // Without a location change, the app is re-initialised with the saved values
                    // instead of logging out.
                    await _appInitializer.InitializeAfterSavingAsync();
                }
                // True is returned even when a store reported an error, because those errors are
                // only shown to the user.
                return true;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
