using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using pE.Services.AppState;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Utility;

namespace pE.Services.AppInitializer
{
    public interface IAppInitializerBase
    {
        /// <summary>Loads what the app reads at start; false when that failed.</summary>
        Task<bool> AppInitializeAsync(Assembly assembly);
        Task InitializeAfterSavingAsync();
    }

    /// <summary>
    /// Loads the stored storage location, language and text direction into the app state.
    /// </summary>
    public class AppInitializerBase : IAppInitializerBase
    {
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

                var language = await platform.GetAsync(storage.language + Appl.ApplicationName);
                string selected = string.IsNullOrEmpty(language.out_value_str) ? "EN" : language.out_value_str;
                await appState.LoadTranslations(true, selected);

                var direction = await platform.GetAsync(storage.ltrrtl + Appl.ApplicationName);
                appState.UpdateLtrRtl(Enum.TryParse(direction.out_value_str, out LTR_RTL ltrRtl) ? ltrRtl : selected == "AR" ? LTR_RTL.RTL : LTR_RTL.LTR);
                return true;
            }
            catch (Exception ex)
            {
                await _serviceProvider.GetRequiredService<IAppStateBase>().Error("[AppInitializer] " + ex.Message);
                return false;
            }
        }

        public Task InitializeAfterSavingAsync() => AppInitializeAsync(GetType().Assembly);
    }
}
