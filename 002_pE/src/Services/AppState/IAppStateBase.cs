/*
 * The per-session app state that pages read and change: loading status, language and text
 * direction, device type, storage location, connection and sign-in values and the editable
 * settings, with helpers for translation, logging and IDs. Most values are get-only here, so
 * callers change them through the Update methods. The two events let subscribers react to changes.
 */
using p11.UI;

namespace pE.Services.AppState
{
    /// <summary>
    /// The state of the app for one user session.
    /// </summary>
    public interface IAppStateBase
    {
        event Action? OnChange;
        event Action? OnRoutesStateHasChanged;

        APP_LOADING_STATUS AppLoadingStatus { get; }
        string SelectedLanguage { get; }
        NativeDevice NativeDeviceType { get; }
        bool? IsNativeApp { get; }
        bool IsPhone { get; }
        AccessibilityModel AccessibilityConfig { get; }
        LTR_RTL LtrRtl { get; }
        /// <summary>
        /// The enum is stored by its numbers, so its explicit values, such as LOCAL = 2, have to
        /// stay fixed for a stored choice to read back the same.
        /// </summary>
        STORAGE_LOCATION StorageLocation { get; }
        bool IsCloudConnected { get; }
        bool IsInternetConnected { get; }
        /// <summary>
        /// Besides SettingsMeta, this is the only member with a public setter, so callers set it
        /// directly instead of through an Update method.
        /// </summary>
        bool IsRootPageLoaded { get; set; }
        bool IsAuthenticated { get; }
        string UnixTS { get; }
        string UserRole { get; }
        string IdP { get; }
        string SecureStorageID { get; }
        /// <summary>The settings the user can edit, with their values.</summary>
        List<SettingMetadataModel> SettingsMeta { get; set; }

        /// <summary>The translation of key in the selected language, else the key itself.</summary>
        string T(string key);
        Task Log(string msg, AppLogLevel level = AppLogLevel.Log, object? data = null);
        Task Error(string msg);
        string GenerateUniqueId();
        bool HasSelectedLanguage();
        Task LoadTranslations(bool load, string new_language);
        void LanguageHasChanged();
        void RefreshLandingpage();
        void UpdateAppLoadingStatus(APP_LOADING_STATUS status);
        Task UpdateIsNativeApp();
        void UpdateIsPhoneOrDesktop();
        void UpdateNativeDeviceType();
        Task LoadStorageLocation();
        void UpdateStorageLocation(STORAGE_LOCATION storageLocation);
        void UpdateIsCloudConnected(bool isConnected);
        void UpdateLtrRtl(LTR_RTL ltrRtl);
        void UpdateIsAppInitialized(bool isInitialized);
        void RoutesStateHasChanged();
        void ToggleSettingsHome();
    }
}
