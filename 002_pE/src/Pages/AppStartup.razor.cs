/*
 * Runs application start-up as a component that shows a loading spinner or a splash screen, plus
 * toast, message box, hidden logout and accessibility controls, while initialization runs in the
 * background. After the first interactive render it waits for the JavaScript side to be ready,
 * either through a registered callback or by polling for a global object for up to five seconds.
 * It then sets the JS debug mode and queues InitializeAppSafe, which switches the status to
 * LOADING and runs InitializeApp under a one-slot semaphore, so overlapping calls return at once.
 * InitializeApp sets up global state, a SignalR connectivity hub, device and storage detection,
 * the app initializer, right-to-left layout and the EULA check, then marks the app READY. An
 * initializer failure instead rewrites the stored storage location and logs out through the
 * captured logout component; route-change events from the app state re-render the component until
 * Dispose unsubscribes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.JSInterop;
using p11.UI.Services;
using p11.UI.Models;
using pE.Services.Authentication;
using pE.Services.Dam;
using pE.Services.AppInitializer;
using pE.Services.AppState;
using pE.Services.GlobalState;
using pE.Services.Platform;
using pE.Services.SqlClient;
using pE.Utility;
using p11.UI;
using System.Reflection;

namespace pE.Pages
{
    public class AppStartup : ComponentBase, IDisposable
    {
        [Inject] private IGlobalStateBase _globalState { get; set; }
        [Inject] private IGlobalStateInitializer _globalStateInitializer { get; set; }
        [Inject] private IAppInitializerBase _appInitializer { get; set; }
        [Inject] private IAppStateBase _appState { get; set; }
        [Inject] private IPlatformBase _platform { get; set; }
        [Inject] private IMessageBoxService _messageBoxService { get; set; }
        [Inject] private IDamBase _dam { get; set; }
        [Inject] private IToastService _toastService { get; set; }
        [Inject] private IAuthenticationBase _authentication { get; set; }
        [Inject] private IServiceProvider ServiceProvider { get; set; }
        [Inject] private NavigationManager _navigationManager { get; set; }
        [Inject] private IJSRuntime _jsRuntime { get; set; }
        /// <summary>
        /// Passed unchanged to AppInitializeAsync.
        /// </summary>
        [Parameter] public Assembly Assembly { get; set; }

        /// <summary>
        /// Set first in Dispose and checked at the start of InitializeAppSafe, InitializeApp and
        /// HandleGlobalError, so queued async work stops once the component is gone.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// One slot, taken with a zero timeout in InitializeApp: a second caller gets false
        /// immediately and returns instead of waiting.
        /// </summary>
        private readonly SemaphoreSlim _initLock = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Ensures the start-up sequence in OnAfterRenderAsync runs at most once per component
        /// instance.
        /// </summary>
        private bool _started = false;
        /// <summary>
        /// Set when the user declines the EULA; keeps InitializeApp from marking the app READY.
        /// </summary>
        private bool _termsEulaRejected = false;
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree, so it is null until the first
        /// render; both callers check for null.
        /// </summary>
        private AuthenticationLogout? _logoutComponent;
        /// <summary>
        /// Built once; while non-null, later InitializeCloudMonitorAsync calls return right after
        /// the JS init call.
        /// </summary>
        private HubConnection _hubConnection;
        /// <summary>
        /// Becomes true either through OnWebViewReady or through the polling loop in
        /// OnAfterRenderAsync.
        /// </summary>
        private bool _jsReady;
        /// <summary>
        /// Created in OnAfterRenderAsync for the ready callback and disposed in Dispose.
        /// </summary>
        private DotNetObjectReference<AppStartup>? _dotNetRef;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // LOADING and FAILED_2FA both show the spinner; every other status, READY included,
            // falls to the splash screen.
            switch (_appState.AppLoadingStatus)
            {
                case APP_LOADING_STATUS.LOADING:
                case APP_LOADING_STATUS.FAILED_2FA:
                    // Lade-Spinner
                    builder.OpenElement(0, "div");
                    builder.AddAttribute(1, "class", "d-flex justify-content-center align-items-center vh-100 bg-light");
                    builder.OpenElement(2, "div");
                    builder.AddAttribute(3, "class", "text-center");

                    builder.OpenElement(4, "div");
                    builder.AddAttribute(5, "class", "spinner-border text-secondary");
                    builder.AddAttribute(6, "role", "status");
                    builder.AddAttribute(7, "style", "width: 3rem; height: 3rem;");
                    builder.OpenElement(8, "span");
                    builder.AddAttribute(9, "class", "visually-hidden");
                    // Text inside a visually hidden span, meant for assistive technology rather
                    // than display.
                    builder.AddContent(10, _appState.T("Loading..."));
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(11, "div");
                    builder.AddAttribute(12, "class", "mt-3 text-secondary fw-semibold");
                    builder.AddContent(13, _appState?.T("Reloading application..."));
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                    break;
                default:
                    // Splashscreen
                    builder.OpenComponent<SplashScreen>(14);
                    builder.AddComponentParameter(15, "CssClassBackgroundImage", "jaltetor-splash-bg");
                    builder.AddComponentParameter(16, "Text", _appState.T("Munus Perfectum - The Perfect Duty Guidance"));
                    builder.AddComponentParameter(17, "Width", 600);
                    builder.AddComponentParameter(18, "ImgSrc", "/_content/pMunus.Shared/img/splash.jpeg");
                    builder.AddComponentParameter(19, "Height", 600);
                    builder.AddComponentParameter(20, "LogoText", Appl.ApplicationName);
                    builder.CloseComponent();
                    break;
            }

            // Rendered outside the switch, so toast, message box and logout are present in every
            // loading status.
            builder.OpenComponent<P11Toast>(21);
            builder.CloseComponent();

            builder.OpenComponent<P11MessageBox>(22);
            builder.CloseComponent();

            // The button is hidden; the captured instance lets HandleInitializationFailure and
            // ProcessEulaCheck call TriggerLogoutAsync.
            builder.OpenComponent<AuthenticationLogout>(23);
            builder.AddComponentParameter(24, "IsButtonHidden", true);
            // IsNativeApp is nullable; an unknown value is treated as false here.
            builder.AddComponentParameter(25, "UseNativeFeatures", _appState.IsNativeApp.GetValueOrDefault());
            builder.AddComponentReferenceCapture(26, component => _logoutComponent = (AuthenticationLogout)component);
            builder.CloseComponent();

            // Barrierefreiheit: Schriftart, -größe, -stärke, Abstände und Zeilenhöhe
            var accessibility = _appState.AccessibilityConfig;
            // Shown only while InitializeAccessibility is true: OnInitialized sets it, and
            // InitializeApp clears it when the app becomes READY. Each ValueChanged writes
            // straight back into the shared AccessibilityConfig object.
            if (accessibility.InitializeAccessibility)
            {
                builder.OpenComponent<P11FontFamily>(27);
                // Hide receives the same flag that guards this block, so it is true whenever these
                // controls render.
                builder.AddComponentParameter(28, "Hide", accessibility.InitializeAccessibility);
                builder.AddComponentParameter(29, "Value", accessibility.SelectedFontFamily);
                builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => accessibility.SelectedFontFamily = value));
                builder.CloseComponent();

                builder.OpenComponent<P11FontSize>(31);
                builder.AddComponentParameter(32, "Hide", accessibility.InitializeAccessibility);
                builder.AddComponentParameter(33, "Value", accessibility.SelectedFontSize);
                builder.AddComponentParameter(34, "ValueChanged", EventCallback.Factory.Create<FontSizeModel>(this, value => accessibility.SelectedFontSize = value));
                builder.CloseComponent();

                builder.OpenComponent<P11FontWeight>(35);
                builder.AddComponentParameter(36, "Hide", accessibility.InitializeAccessibility);
                builder.AddComponentParameter(37, "Value", accessibility.SelectedFontWeight);
                builder.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<FontWeightModel>(this, value => accessibility.SelectedFontWeight = value));
                builder.CloseComponent();

                builder.OpenComponent<P11FontSpacing>(39);
                builder.AddComponentParameter(40, "Hide", accessibility.InitializeAccessibility);
                builder.AddComponentParameter(41, "Value", accessibility.SelectedSpacingValue);
                builder.AddComponentParameter(42, "ValueChanged", EventCallback.Factory.Create<double>(this, value => accessibility.SelectedSpacingValue = value));
                builder.CloseComponent();

                builder.OpenComponent<P11FontLineheight>(43);
                builder.AddComponentParameter(44, "Hide", accessibility.InitializeAccessibility);
                builder.AddComponentParameter(45, "Value", accessibility.SelectedLineHeightValue);
                builder.AddComponentParameter(46, "ValueChanged", EventCallback.Factory.Create<double>(this, value => accessibility.SelectedLineHeightValue = value));
                builder.CloseComponent();
            }
        }

        [JSInvokable]
        public void OnWebViewReady()
        {
            _jsReady = true;
        }

        protected override void OnInitialized()
        {
            if (_appState != null)
            {
                // Route-state changes on the app state re-render this component; Dispose removes
                // the handler.
                _appState.OnRoutesStateHasChanged += HandleStateChange;
            }

            _appState.AccessibilityConfig.InitializeAccessibility = true; // start of app -> the user can customize the font, size, etc. of the app-texts
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Start-up needs the JS runtime, so nothing runs during a non-interactive
                // (prerender) pass.
                if (!RendererInfo.IsInteractive || _started)
                {
                    return;
                }
                _started = true;
                await Task.Yield();
                await Task.Delay(200);    // WICHTIG für Prerender

                _dotNetRef = DotNetObjectReference.Create(this);
                // If registration fails, the failure is logged and, after a 500 ms pause, the
                // polling loop below decides readiness.
                try
                {
                    // Callback registrieren (wird von index.html aufgerufen)
                    await _jsRuntime.InvokeVoidAsync("pE_Web.registerWebViewReadyCallback", _dotNetRef);
                }
                catch (Exception ex)
                {
                    await _appState.Log("JS-Ready Callback not found, skipping wait...");
                    await Task.Delay(500);
                }

                // schauen, ob JS Runtime bereits existiert
                var timeout = DateTime.UtcNow.AddSeconds(5);
                while (!_jsReady)
                {
                    if (DateTime.UtcNow > timeout)
                    {
                        throw new InvalidOperationException("JS runtime not available (WebView not ready)");
                    }
                    try
                    {
                        _jsReady = await _jsRuntime.InvokeAsync<bool>("eval", "typeof window.pE_Common !== 'undefined'");
                        if (_jsReady)
                            break;
                    }
                    catch
                    {
                        //ignore
                    }
                    await Task.Delay(50);
                }

                try
                {
                    // Only non-WASM platforms run the platform JS initialization. Any exception is
                    // rethrown, which also stops start-up before initialization is queued.
                    if (_platform != null)
                    {
                        if (_platform.GetCurrPlatform() != PLATFORMS.WASM)
                        {
                            var JsInfo = await _platform.InitializeJSAsync();
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
                try
                {
                    // Failures here are swallowed, so a missing debug hook does not block
                    // start-up.
                    await _jsRuntime.InvokeVoidAsync("pE_Common.setDebugMode", Appl.IsDebugEnabled);
                    await _appState.Log($"[Blazor AppStartup.razor] JS Debug Mode set to: {Appl.IsDebugEnabled}");
                }
                catch (Exception ex)
                {
                }

                // weiter das JS aufrufen, auch wenn im native andere Features wie CapacitorPreference aufgerufen werden müssen
                _ = InvokeAsync(InitializeAppSafe);
            }
        }

        private async Task InitializeAppSafe()
        {
            // Can run after disposal because it is queued without awaiting.
            if (_isDisposed) return;

            try
            {
                // ab Capacitor 6.0 auf Preference warten... wird sonst leider nicht gefunden
                _appState.UpdateAppLoadingStatus(APP_LOADING_STATUS.LOADING);
                // Renders the spinner before the one-second wait and the long initialization.
                StateHasChanged();

                await Task.Delay(1000);

                await InitializeApp();
            }
            catch (Exception ex)
            {
                // Shows any exception from initialization in a message box instead of letting it
                // fault the unobserved task.
                await HandleGlobalError(ex);
            }
        }

        private async Task InitializeApp()
        {
            // Verhindert parallele Initialisierung
            if (_isDisposed || !await _initLock.WaitAsync(0)) return;
            
            // The lock is acquired before this try, so the finally releases only what this call
            // took; the early return on a failed WaitAsync(0) skips the release.
            try
            {
                // 3. Globalen State initialisieren
                // automatically, but in case if F5 Reload, not called by navigating to route, so we need to do that here
                if (_globalStateInitializer != null)
                {
                    await _globalStateInitializer.InitializeAsync();
                }

                // Runs before the EULA check, whose IsAcceptedTermsEula reads the IsCloudConnected
                // value set by the hub connection.
                await InitializeCloudMonitorAsync();

                // 5. App-Initializer ausführen (enthält alle Ladeschritte)

                // Check First, if you run on Machine or in Browser
                // https://capacitorjs.com/docs/core-apis/javascript/core
                await _appState.UpdateIsNativeApp();
                _appState.UpdateIsPhoneOrDesktop();
                _appState.UpdateNativeDeviceType();
                await _appState.LoadStorageLocation();                

                // On false, HandleInitializationFailure runs and the method returns without
                // setting READY or clearing the accessibility flag.
                if (!await _appInitializer.AppInitializeAsync(Assembly))
                {
                    // Handle initialization failure
                    await HandleInitializationFailure();
                    return;
                }

                // JS Common initialisieren
                if (RendererInfo.IsInteractive && _jsRuntime != null)
                {
                    // Sends true only when LtrRtl is RTL.
                    await _jsRuntime.InvokeVoidAsync("pE_Web.setRtl", _appState.LtrRtl == LTR_RTL.RTL);
                }

                // EULA überprüfen
                if (_appState.IsAuthenticated)
                {
                    // Unauthenticated users skip the EULA check entirely.
                    await ProcessEulaCheck();
                }

                // App als bereit markieren
                if (!_termsEulaRejected)
                {
                    // Skipped when the EULA was declined, so the app stays out of READY while the
                    // logout runs.
                    _appState.UpdateAppLoadingStatus(APP_LOADING_STATUS.READY);
                                        
                    _appState.AccessibilityConfig.InitializeAccessibility = false;

                    // Raises the route-state event, which also re-renders this component through
                    // HandleStateChange.
                    _appState.RoutesStateHasChanged();
                }
            }
            finally
            {
                _initLock.Release();
            }
        }

        /// <summary>
        /// Three cases on IsNativeApp: true shows a Cloud/Local choice; false or null stores
        /// HALFCLOUD. Every path ends with a delay and a logout. Storage locations are saved as the
        /// enum's integer value converted to a string.
        /// </summary>
        private async Task HandleInitializationFailure()
        {
            // Cloud Token expired (only in native apps)
            if (_appState.IsNativeApp.HasValue)
            {
                if (_appState.IsNativeApp.Value)
                {
                    MessageBoxResult _dialogChoice = await _messageBoxService.ShowYesNoAsync(
                      _appState.T("Cloud token is invalid"),
                      _appState.T("The cloud token is no longer valid. You must log in again! Alternatively, you can change the storage location to „local“ if you do not want to log in to the cloud. How would you like to log in?"),
                      DialogPurpose.YesNo,
                      _appState.T("Cloud/Local"),
                      _appState.T("Local"));

                    // Yes stores CLOUD, and so does None (the dialog closed without a choice); No,
                    // the "Local" button, stores LOCAL.
                    switch (_dialogChoice)
                    {
                        case MessageBoxResult.None:
                        case MessageBoxResult.Yes:
                            await this._platform.SetAsync(Appl.StorageLocation, ((int)STORAGE_LOCATION.CLOUD).ToString());
                            await Task.Delay(Appl.TaskDelay_Capacitor);
                            break;
                        case MessageBoxResult.No:
                            await this._platform.SetAsync(Appl.StorageLocation, ((int)STORAGE_LOCATION.LOCAL).ToString());
                            await Task.Delay(Appl.TaskDelay_Capacitor);
                            break;
                    }
                }
            }

            // Datenbank konnte nicht erstellt/geladen werden!
            if (_appState.IsNativeApp != true)
            {
                // Also runs when IsNativeApp is null, since only true skips it.
                await this._platform.SetAsync(Appl.StorageLocation, ((int)STORAGE_LOCATION.HALFCLOUD).ToString());
                await Task.Delay(Appl.TaskDelay_Capacitor);
            }

            // Runs on every path, so a native app waits twice: once in the switch and once here.
            await Task.Delay(Appl.TaskDelay_Capacitor);

            // logout the user because invalid token etc.
            if (_logoutComponent != null)
            {
                await _logoutComponent.TriggerLogoutAsync();
            }
        }

        private async Task ProcessEulaCheck()
        {
            // Opens the dialog only when IsAcceptedTermsEula returns false. That method returns
            // true without a query when not cloud-connected.
            bool _termsAccepted = await IsAcceptedTermsEula();
            if (!_termsAccepted)
            {
                bool accepted = await _messageBoxService.ShowAsync<AuthenticationTermsEula, bool>(
                    new { SaveDirectly = true, IsReadOnly = false, ShowButtons = true }, //true = speichert direkt in den Dialog
                    _appState.T("Terms/Conditions/EULA"),
                    null,
                    true
                );

                // Acceptance is stored through _dam.Save, keyed by the user's UnixTS; declining
                // sets the flag, shows an OK box and logs out.
                if (accepted)
                {
                    // ☑️ Den aufrufenden Dialog-Code updaten
                    Dictionary<string, string> _queryParameters = new()
                    {
                        { "@Case_", "UpdateTermsAccepted>>AuthUsers" },
                        { "@UnixTS", this._appState.UnixTS }
                    };
                    await _dam.Save(_queryParameters);
                }
                else
                {
                    _termsEulaRejected = true;

                    // ❌ Dialog nicht akzeptiert - User abmelden
                    await this._messageBoxService.ShowOkAsync(
                        _appState.T("Terms/Conditions/EULA rejected"),
                        _appState.T("The terms-conditions and EULA were not accepted, so it is not possible to use the software."),
                        DialogPurpose.Ok,
                        _appState.T("Ok")
                    );

                    if (_logoutComponent != null)
                    {
                        await _logoutComponent.TriggerLogoutAsync();
                    }
                }
            }
        }

        private async Task FinalizeStartup()
        {
        }

        /// <summary>
        /// Only a present platform and IsCloudConnected true lead to a query; every other state
        /// counts as accepted. A query counts as accepted only with a non-null result, empty
        /// out_err, non-empty out_value_str and out_value_bool true; anything else returns false,
        /// so the dialog appears.
        /// </summary>
        private async Task<bool> IsAcceptedTermsEula()
        {
            if (this._platform != null && this._appState.IsCloudConnected == true)
            {
                Dictionary<string, string> _queryParameters = new()
                {
                    { "@Case_", "SelectTermsAccepted>>AuthUsers" },                    
                    { "@AuthUsers_UnixTS", this._appState.UnixTS }
                };

                // The dictionary is passed by ref together with the current storage location, so
                // this call may change its entries before the query.
                this._dam.SetMigrationFlags(ref _queryParameters, this._appState.StorageLocation);

                // UnixTS muss im Token exakt so sein, wie beim speichern/lesen. Sonst Fehler!
                ScalarModel? _returnModel = await this._dam.Scalar(_queryParameters);
                if (_returnModel != null && string.IsNullOrEmpty(_returnModel.out_err)
                    && !string.IsNullOrEmpty(_returnModel.out_value_str) && _returnModel.out_value_bool) //TermsAccepted -> BIT -> true
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true; //not logged in
            }
        }

        /// <summary>
        /// If _appState is null, the title falls back to "Error", and the body becomes a space plus
        /// the error context, since concatenating a null string yields an empty one. A failure
        /// while showing the box is swallowed.
        /// </summary>
        private async Task HandleGlobalError(Exception ex)
        {
            if (this._isDisposed) return;

            try
            {
                await _messageBoxService.ShowOkAsync(
                    _appState?.T("Error") ?? "Error",
                    _appState?.T(Appl.DefaultErrorText) + " " + ErrorHelper.GetErrorContext(ex.Message),
                    DialogPurpose.Ok,
                    "Ok"
                );
            }
            catch
            {
                // Falls sogar ShowError fehlschlägt
            }
        }
        /// <summary>
        /// The JS connectivity module is initialized on every call, while the hub is built only
        /// once. Closed and Reconnecting set IsCloudConnected to false, and Reconnected sets it to
        /// true.
        /// </summary>
        public async Task InitializeCloudMonitorAsync()
        {
            try
            {
                // Hands the JS module a new reference to this component, separate from _dotNetRef.
                await _jsRuntime.InvokeVoidAsync("pE_Web.cloudConnectivity.init", DotNetObjectReference.Create(this));

                // Falls bereits verbunden oder ein Verbindungsversuch im Gange ist, nichts weiter tun
                if (_hubConnection != null)
                    return;

                // The hub URL comes from the global state, which InitializeApp initializes just
                // before this call.
                _hubConnection = new HubConnectionBuilder()
                    .WithUrl(_globalState.jaltetorWebApi.url_AuthHub)
                    .WithAutomaticReconnect()
                    .Build();

                _hubConnection.Closed += (_ =>
                {
                    _appState.UpdateIsCloudConnected(false);
                    return Task.CompletedTask;
                });

                _hubConnection.Reconnecting += (_ =>
                {
                    _appState.UpdateIsCloudConnected(false);
                    return Task.CompletedTask;
                });

                _hubConnection.Reconnected += (_ =>
                {
                    _appState.UpdateIsCloudConnected(true);
                    return Task.CompletedTask;
                });

                try
                {
                    await _hubConnection.StartAsync();
                    // The flag is taken from the actual connection state after StartAsync; a
                    // failed start sets false and is not rethrown.
                    _appState.UpdateIsCloudConnected(_hubConnection.State == HubConnectionState.Connected);
                }
                catch
                {
                    _appState.UpdateIsCloudConnected(false);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        [JSInvokable]
        public void OnBrowserInternetChanged(bool isOnline)
        {
            if (!isOnline)
            {
                _appState.UpdateIsCloudConnected(false);
                return;
            }
            // SignalR reconnected automatisch
        }
        /// <summary>
        /// The event may fire outside the renderer's synchronization context, so the re-render is
        /// marshalled through InvokeAsync.
        /// </summary>
        private void HandleStateChange()
        {
            _ = InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// The flag is set first so pending initialization steps see it. Then the handler is
        /// unsubscribed and the semaphore and JS reference are released.
        /// </summary>
        public void Dispose()
        {
            _isDisposed = true;

            if (_appState != null)
            {
                _appState.OnRoutesStateHasChanged -= HandleStateChange;
            }

            _initLock.Dispose();
            // 💡 Aufräumen nicht vergessen!
            _dotNetRef?.Dispose();
        }       
    }
}
