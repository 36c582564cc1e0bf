/*
 * Holds one session's view state: language and translations, device flags, text direction, storage
 * location, settings and loading status. Most setters end in NotifyStateChanged so subscribed
 * components re-render. LoadStorageLocation, the three device updates and SettingsMeta do not
 * raise it. User facts such as IsAuthenticated, UnixTS, UserRole and IdP are never stored; they
 * are read from the authentication state on each access. Services are resolved from the provider
 * when needed.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using p11.UI;
using p11.UI.Services;
using pE.Services.Authentication;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Utility;

namespace pE.Services.AppState
{
    /// <summary>
    /// The state of the app for one user session; every change raises OnChange.
    /// </summary>
    public class AppStateBase : IAppStateBase
    {
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Static, so one counter is shared by every instance and session in the process; ids stay
        /// unique across sessions.
        /// </summary>
        private static long _lastUniqueId;
        /// <summary>
        /// Starts empty, so T returns keys unchanged until translations are loaded.
        /// </summary>
        private IReadOnlyDictionary<string, string> _translations = new Dictionary<string, string>();

        public AppStateBase(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public event Action? OnChange;
        /// <summary>
        /// Raised only through RoutesStateHasChanged, which LanguageHasChanged also calls.
        /// </summary>
        public event Action? OnRoutesStateHasChanged;

        public APP_LOADING_STATUS AppLoadingStatus { get; private set; } = APP_LOADING_STATUS.INIT;
        public string SelectedLanguage { get; private set; } = "";
        public NativeDevice NativeDeviceType { get; private set; } = NativeDevice.Web;
        /// <summary>
        /// Null until UpdateIsNativeApp has run.
        /// </summary>
        public bool? IsNativeApp { get; private set; }
        public bool IsPhone { get; private set; }
        public AccessibilityModel AccessibilityConfig { get; } = new();
        public LTR_RTL LtrRtl { get; private set; } = LTR_RTL.LTR;
        public STORAGE_LOCATION StorageLocation { get; private set; } = STORAGE_LOCATION.CLOUD_LOCAL;
        public bool IsCloudConnected { get; private set; }
        /// <summary>
        /// Mirrors IsCloudConnected; there is no separate internet check.
        /// </summary>
        public bool IsInternetConnected => IsCloudConnected;
        public bool IsAppInitialized { get; private set; }
        public List<SettingMetadataModel> SettingsMeta { get; set; } = new();
        /// <summary>True while the settings page shows its start (not an open question).</summary>
        public bool IsSettingsHome { get; private set; } = true;
        /// <summary>
        /// Signed out whenever the authentication state has not completed successfully, as User
        /// below shows.
        /// </summary>
        public bool IsAuthenticated => User.Identity?.IsAuthenticated == true;
        /// <summary>The signed-in user's key; empty when signed out.</summary>
        public string UnixTS => User.FindFirst(ClaimTypes.NameIdentifier)?.Value ?? "";
        public string UserRole => User.FindFirst(ClaimTypes.Role)?.Value ?? "";
        public string IdP => User.FindFirst(AuthenticationBase.IdPClaim)?.Value ?? "";
        /// <summary>Keeps the values of different users apart in the browser's storage.</summary>
        public string SecureStorageID => UnixTS;

        /// <summary>The user of the sign-in cookie, as the circuit received it.</summary>
        private ClaimsPrincipal User =>
            _serviceProvider.GetService<AuthenticationStateProvider>()?.GetAuthenticationStateAsync() is { IsCompletedSuccessfully: true } state
                ? state.Result.User : new ClaimsPrincipal();

        private bool _isRootPageLoaded;
        public bool IsRootPageLoaded
        {
            get => _isRootPageLoaded;
            // Notifies on every set, even when the value is unchanged.
            set { _isRootPageLoaded = value; NotifyStateChanged(); }
        }

        private IPlatformBase Platform => _serviceProvider.GetRequiredService<IPlatformBase>();

        /// <summary>
        /// A missing or empty translation returns the key itself. For example, T("Back") without an
        /// entry gives "Back". A null key returns null.
        /// </summary>
        public string T(string key) => key != null && _translations.TryGetValue(key, out string? text) && !string.IsNullOrEmpty(text) ? text : key!;

        public Task Log(string msg, AppLogLevel level = AppLogLevel.Log, object? data = null)
        {
            // Data is appended to the message after a space.
            string text = data == null ? msg : $"{msg} {Describe(data)}";
            // If no logger service is registered, the call does nothing; it never waits on the
            // logger.
            _serviceProvider.GetService<JSloggerService>()?.Log(level.ToString(), text);
            return Task.CompletedTask;
        }

        public Task Error(string msg) => Log(msg, AppLogLevel.Error);

        /// <summary>The data as JSON where the context knows its type, else as text.</summary>
        private static string Describe(object data) =>
            JsonContext.Default.GetTypeInfo(data.GetType()) is { } typeInfo ? System.Text.Json.JsonSerializer.Serialize(data, typeInfo) : data.ToString() ?? "";

        /// <summary>
        /// A time based id in milliseconds, made unique by counting on from the last one given.
        /// </summary>
        public string GenerateUniqueId()
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            long last, next;
            do
            {
                // A compare-and-swap loop. If the clock reads 1000 and the last id was also 1000,
                // the result is 1001. If another thread changed the counter in between, the loop
                // retries with the new value. Ids keep rising even if the clock stalls or steps
                // back.
                last = Interlocked.Read(ref _lastUniqueId);
                next = Math.Max(now, last + 1);
            } while (Interlocked.CompareExchange(ref _lastUniqueId, next, last) != last);
            return next.ToString();
        }

        public bool HasSelectedLanguage() => !string.IsNullOrEmpty(SelectedLanguage);

        /// <summary>
        /// Selects the language; with load, its translations are taken from the global state.
        /// </summary>
        public async Task LoadTranslations(bool load, string new_language)
        {
            // The accessibility config is kept in step with the selection.
            SelectedLanguage = new_language;
            AccessibilityConfig.SelectedLanguage = new_language;
            // With load false, only the language code changes and the previous translations stay
            // in use.
            if (load)
            {
                _translations = await _serviceProvider.GetRequiredService<IGlobalStateBase>().GetTranslationsAsync(new_language);
            }
            NotifyStateChanged();
        }

        public void LanguageHasChanged()
        {
            // Raises both the general change and the routes change.
            NotifyStateChanged();
            RoutesStateHasChanged();
        }

        public void RefreshLandingpage() => NotifyStateChanged();

        public void UpdateAppLoadingStatus(APP_LOADING_STATUS status)
        {
            AppLoadingStatus = status;
            NotifyStateChanged();
        }

        /// <summary>The device is not here: the app runs in a browser.</summary>
        public Task UpdateIsNativeApp()
        {
            // IsNativeApp, like IsPhone below, is true only for Android and iOS.
            PLATFORMS platform = Platform.GetCurrPlatform();
            IsNativeApp = platform == PLATFORMS.ANDROID || platform == PLATFORMS.IOS;
            return Task.CompletedTask;
        }

        public void UpdateIsPhoneOrDesktop()
        {
            PLATFORMS platform = Platform.GetCurrPlatform();
            // No OnChange here or in UpdateNativeDeviceType.
            IsPhone = platform == PLATFORMS.ANDROID || platform == PLATFORMS.IOS;
        }

        public void UpdateNativeDeviceType()
        {
            PLATFORMS platform = Platform.GetCurrPlatform();
            // Any platform other than Android or iOS counts as Web.
            NativeDeviceType = platform == PLATFORMS.ANDROID ? NativeDevice.Android : platform == PLATFORMS.IOS ? NativeDevice.iOS : NativeDevice.Web;
        }

        /// <summary>
        /// Reads the stored storage location; a missing or unreadable value is CLOUD_LOCAL.
        /// </summary>
        public async Task LoadStorageLocation()
        {
            var stored = await Platform.GetAsync(Appl.StorageLocation);
            // A number that no STORAGE_LOCATION member has also falls back to CLOUD_LOCAL. No
            // OnChange is raised.
            StorageLocation = int.TryParse(stored?.out_value_str, out int value) && Enum.IsDefined(typeof(STORAGE_LOCATION), value)
                ? (STORAGE_LOCATION)value : STORAGE_LOCATION.CLOUD_LOCAL;
        }

        public void UpdateStorageLocation(STORAGE_LOCATION storageLocation)
        {
            // Changes only this session's state; the stored value is not written here.
            StorageLocation = storageLocation;
            NotifyStateChanged();
        }

        public void UpdateIsCloudConnected(bool isConnected)
        {
            IsCloudConnected = isConnected;
            NotifyStateChanged();
        }

        public void UpdateLtrRtl(LTR_RTL ltrRtl)
        {
            LtrRtl = ltrRtl;
            NotifyStateChanged();
        }

        public void UpdateIsAppInitialized(bool isInitialized)
        {
            IsAppInitialized = isInitialized;
            NotifyStateChanged();
        }

        public void RoutesStateHasChanged() => OnRoutesStateHasChanged?.Invoke();

        public void ToggleSettingsHome()
        {
            // Flips between the settings start page and an open entry.
            IsSettingsHome = !IsSettingsHome;
            NotifyStateChanged();
        }

        /// <summary>
        /// Handlers run synchronously on the caller's thread; with no subscribers nothing happens.
        /// </summary>
        protected void NotifyStateChanged() => OnChange?.Invoke();
    }
}
