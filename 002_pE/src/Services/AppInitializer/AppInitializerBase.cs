/*
 * Prepares the app state at start and again after settings are saved. It resolves the app state,
 * platform and global state from the service provider on each run. Order matters: the storage
 * location is loaded first because the settings list reads it, and the language is settled before
 * the text direction because the direction's fallback depends on it. Any exception stops the run,
 * is logged through the app state, and yields false.
 */
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using pE.Models;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Utility;

namespace pE.Services.AppInitializer
{
    /// <summary>
    /// Implemented by AppInitializerBase below.
    /// </summary>
    public interface IAppInitializerBase
    {
        /// <summary>Loads what the app reads at start; false when that failed.</summary>
        Task<bool> AppInitializeAsync(Assembly assembly);
        /// <summary>
        /// Reruns the full start-up load.
        /// </summary>
        Task InitializeAfterSavingAsync();
    }

    /// <summary>
    /// Loads the stored storage location, language and text direction into the app state.
    /// </summary>
    public class AppInitializerBase : IAppInitializerBase
    {
        /// <summary>
        /// Services are resolved per call, not held as fields.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;

        public AppInitializerBase(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public async Task<bool> AppInitializeAsync(Assembly assembly)
        {
            try
            {
                var appState = _serviceProvider.GetRequiredService<IAppStateBase>();
                var platform = _serviceProvider.GetRequiredService<IPlatformBase>();
                var storage = _serviceProvider.GetRequiredService<IGlobalStateBase>().LocalStorage;

                await appState.LoadStorageLocation();

                // The language is stored under its key plus the application name; an empty value
                // means English.
                var language = await platform.GetAsync(storage.language + Appl.ApplicationName);
                string selected = string.IsNullOrEmpty(language.out_value_str) ? "EN" : language.out_value_str;
                // Passing true makes the app state fetch the translations for the selected
                // language.
                await appState.LoadTranslations(true, selected);

                var direction = await platform.GetAsync(storage.ltrrtl + Appl.ApplicationName);
                // A stored direction wins if it parses as an LTR_RTL name or number. Otherwise
                // "AR" gets right-to-left and every other language left-to-right.
                appState.UpdateLtrRtl(Enum.TryParse(direction.out_value_str, out LTR_RTL ltrRtl) ? ltrRtl : selected == "AR" ? LTR_RTL.RTL : LTR_RTL.LTR);

                // Built after LoadStorageLocation, so the first setting shows the location just
                // loaded.
                appState.SettingsMeta = await LoadSettingsAsync(appState);
                return true;
            }
            catch (Exception ex)
            {
                // The error goes through the app state's logger, prefixed to show where it came
                // from, and the caller gets false.
                await _serviceProvider.GetRequiredService<IAppStateBase>().Error("[AppInitializer] " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The storage location, then each parameter the signed-in user keeps in the web API
        /// (AppParameter rows) as a text setting.
        /// </summary>
        private async Task<List<SettingMetadataModel>> LoadSettingsAsync(IAppStateBase appState)
        {
            var settings = new List<SettingMetadataModel>
            {
                new()
                {
                    // ValStr holds the enum's number as text. ValTempl lists "number,label" pairs
                    // separated by semicolons, one per offered location.
                    ParaName = "StorageLocation", ParaType = SETTINGS_TYPE.STRING_SELECT, Label = "Storage location",
                    Desc = "Where your data is kept.", ValStr = ((int)appState.StorageLocation).ToString(),
                    ValTempl = $"{(int)STORAGE_LOCATION.CLOUD_LOCAL},Cloud/Local;{(int)STORAGE_LOCATION.CLOUD},Cloud;{(int)STORAGE_LOCATION.LOCAL},Local",
                },
            };
            // Signed-out users get only the storage location setting.
            if (appState.IsAuthenticated)
            {
                // Reads only the rows of the signed-in user, keyed by the UnixTS claim.
                var rows = await _serviceProvider.GetRequiredService<IDamBase>().ReadData<AppParameterModel>(new Dictionary<string, string>
                {
                    { "@Case_", "Select>>AppParameter" },
                    { "@AuthUsers_UnixTS", appState.UnixTS },
                });
                // A row named StorageLocation is skipped so it does not duplicate the first entry.
                // A null out_list throws here, which AppInitializeAsync turns into false.
                settings.AddRange(rows.out_list.Where(row => row.ParameterName != "StorageLocation").Select(row => new SettingMetadataModel
                {
                    ParaName = row.ParameterName, ParaType = SETTINGS_TYPE.STRING_INPUT, Label = row.ParameterName, Desc = row.Details, ValStr = row.ParameterValue,
                }));
            }
            // Runs only after every value is assigned, so each setting starts from its loaded
            // value.
            settings.ForEach(setting => setting.ResetChanged());
            return settings;
        }

        /// <summary>
        /// Callers get completion only; a failed run shows up through the logged error, not a
        /// return value.
        /// </summary>
        public Task InitializeAfterSavingAsync() => AppInitializeAsync(GetType().Assembly);
    }
}
