/*
 * Top-level page layout that renders the routed Body inside main and article elements, and adds a
 * full-height flex wrapper for signed-in users. OnInitialized maps the current platform to a
 * NativeDevice, sets an iOS footer offset, subscribes to state and event-stack notifications and
 * creates the .NET reference. The first OnAfterRenderAsync then initializes the event service and
 * hands that reference to the platform's native navigation. Native back presses arrive through
 * HandleNativeBack and iOS global back requests through HandleIOSGlobalBack, and both end in
 * ProcessGlobalBackLogic. Dispose removes the subscriptions and releases the reference.
 */
using Extensions.Services.AppState;
using Extensions.Services.Platform;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using p11.UI;
using p11.UI.Services;
using pE.DbApp.Cache;
using pE.Pages;
using pE.Services.AppState;
using pE.Services.Db;
using pE.Services.Platform;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Utility.Banners;

namespace Shared.Layout
{
    public partial class MainLayout : LayoutComponentBase, IDisposable
    {
        /// <summary>
        /// Created in OnInitialized and passed to RegisterNativeNavigationAsync on first render, so
        /// native code can call HandleNativeBack; released in Dispose.
        /// </summary>
        private DotNetObjectReference<MainLayout>? _dotNetRef;
        /// <summary>
        /// Time of the last back press on the root page; null means no press is pending, and a
        /// second press within 2000 ms of it exits the app.
        /// </summary>
        private DateTime? _lastBackPressTime;
        private bool _isNative;
        private PLATFORMS _currentPlatform;
        /// <summary>
        /// Web unless the platform is Android or iOS; it selects the footer offset and is passed to
        /// the event service setup.
        /// </summary>
        private NativeDevice device;

        [Inject] private IEventStateService? _eventState { get; set; }
        [Inject] private NavigationManager Navigation { get; set; } = null!;
        [Inject] private IJSRuntime JS { get; set; } = null!;
        [Inject] private IPlatform _platform { get; set; } = null!;
        [Inject] private IToastService _toastService { get; set; } = null!;
        [Inject] private NavigationManager _navigationManager { get; set; } = null!;
        [Inject] private IThemeService ThemeService { get; set; } = null!;
        [Inject] private IAppState _appState { get; set; } = null!;

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
            {
            #pragma warning disable 1998 // An async method lacks 'await' operators and will run synchronously
            // Both branches show the same main section; only signed-in users get the flex column
            // wrapper with its 90vh minimum height.
            __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Authorization.AuthorizeView>(0);
            __builder.AddAttribute(1, "Authorized", (global::Microsoft.AspNetCore.Components.RenderFragment<global::Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder2) => {
                __builder2.OpenElement(2, "div");
                __builder2.AddAttribute(3, "class", "page d-flex flex-column");
                __builder2.AddAttribute(4, "style", "min-height: 90vh;");
                __builder2.AddContent(5, mainSection());
                __builder2.CloseElement();
            }));
            __builder.AddAttribute(6, "NotAuthorized", (global::Microsoft.AspNetCore.Components.RenderFragment<global::Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder2) => {
                __builder2.AddContent(7, mainSection());
            }));
            __builder.CloseComponent();
            #pragma warning restore 1998
            }

        private RenderFragment mainSection() => (__builder) => {
            __builder.OpenElement(8, "main");
            __builder.OpenElement(9, "article");
            __builder.AddAttribute(10, "class", " px-2");
            __builder.AddContent(11, Body);
            __builder.CloseElement();
            __builder.CloseElement();
        };

        protected override void OnInitialized()
        {
            _currentPlatform = _platform.GetCurrPlatform();
            device = _currentPlatform == PLATFORMS.ANDROID ? NativeDevice.Android : _currentPlatform == PLATFORMS.IOS ? NativeDevice.iOS : NativeDevice.Web;
            _isNative = _currentPlatform == PLATFORMS.ANDROID || _currentPlatform == PLATFORMS.IOS;

            _appState.OnChange += HandleStateChange;
            if (_eventState != null)
            {
                _eventState.OnStackChanged += HandleModalStackChanged;
                _eventState.OnGlobalBackNavigationRequested += HandleIOSGlobalBack;
            }

            _dotNetRef = DotNetObjectReference.Create(this);

            // Example: on iOS the :root variable --p11-height-footer-fix becomes 20px, and on
            // Android and web it is 0px.
            int footerFix = device switch
            {
                NativeDevice.iOS => 20,
                _ => 0
            };
            ThemeService.SetScopedVariables(":root", new Dictionary<string, string> { { "--p11-height-footer-fix", $"{footerFix}px" } });

            _appState.Log($"[MainLayout OnAfterRenderAsync] _currentPlatform: {_currentPlatform}, is native: {_isNative}");
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // JS interop calls are made after the first render rather than in OnInitialized, and
            // this block runs only once.
            if (firstRender)
            {
                try
                {
                    // Only the concrete EventStateService receives the NavigationManager; other
                    // IEventStateService implementations skip this step.
                    if (_eventState is EventStateService eventStateService)
                    {
                        eventStateService.SetNavigationManager(Navigation);
                    }
                    // A null _eventState throws here, and the catch logs the message through
                    // _appState.Error; the native bridge is then never registered.
                    await _eventState!.SetDebugModeAsync(false);
                    await _eventState.InitializeAsync(device);

                    await _appState.Log("[MainLayout OnAfterRenderAsync] First render: P11 & Native Bridge registering.");
                    // Registration comes after the event service is initialized with the device,
                    // so native back calls arrive only once that setup is done.
                    await _platform.RegisterNativeNavigationAsync(_dotNetRef!);
                    await _appState.Log("[MainLayout OnAfterRenderAsync] First render completed successfully.");
                }
                catch (Exception ex)
                {
                    await _appState.Error("[MainLayout OnAfterRenderAsync] CRITICAL: " + ex.Message);
                }
            }
        }

        private async void HandleModalStackChanged()
        {
            await _appState.Log("[MainLayout HandleModalStackChanged] Modal stack changed.");
            // InvokeAsync runs StateHasChanged on the renderer's context, because the event can be
            // raised outside it.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Called from JavaScript under the name HandleNativeBack; canGoBack tells the global logic
        /// whether platform back navigation is possible.
        /// </summary>
        [JSInvokable("HandleNativeBack")]
        public async Task HandleNativeBack(bool canGoBack)
        {
            await Task.Delay(150);

            // After a 150 ms wait, the top layer is closed first; a closed layer uses up the press
            // and clears the exit timer, so the next root press counts as a first press.
            bool wasModalClosed = await _eventState!.TryCloseTopLayerAsync();
            await _appState.Log($"[MainLayout HandleNativeBack] Was modal closed: {wasModalClosed}");
            if (wasModalClosed)
            {
                _lastBackPressTime = null;
                return;
            }

            await ProcessGlobalBackLogic(canGoBack);
        }

        /// <summary>
        /// Example on the root page: a press stores the time. A second press 1500 ms later is under
        /// 2000 ms and calls ExitAppAsync, while one 2500 ms later only stores a new time.
        /// </summary>
        private async Task ProcessGlobalBackLogic(bool canGoBack)
        {
            bool isRootPage = _appState.IsRootPageLoaded;
            await _appState.Log($"[MainLayout ProcessGlobalBackLogic] Is root page: {isRootPage}");

            // Off the root page every press navigates, either through platform back when canGoBack
            // is true or to the app root otherwise, and the exit timer is cleared.
            if (!isRootPage)
            {
                if (canGoBack)
                {
                    await _platform.NavigateBackAsync();
                }
                else
                {
                    _navigationManager.NavigateTo("/");
                }
                _lastBackPressTime = null;
            }
            else
            {
                var now = DateTime.Now;
                if (_lastBackPressTime.HasValue && (now - _lastBackPressTime.Value).TotalMilliseconds < 2000)
                {
                    await _platform.ExitAppAsync();
                    return;
                }
                _lastBackPressTime = now;
            }
        }

        private async Task HandleIOSGlobalBack()
        {
            await _appState.Log("[MainLayout HandleIOSGlobalBack] P11 event _eventState!.OnGlobalBackNavigationRequested");
            // Passes true, so off the root page an iOS request always goes through
            // NavigateBackAsync and never through NavigateTo.
            await ProcessGlobalBackLogic(true);
        }

        public void Dispose()
        {
            _appState.Log("[MainLayout Dispose] Dispose started. Cleaning up event subscriptions.");
            // Any exception while unsubscribing or releasing the reference is logged rather than
            // thrown out of Dispose.
            try
            {
                _appState.OnChange -= HandleStateChange;
                if (_eventState != null)
                {
                    _eventState.OnStackChanged -= HandleModalStackChanged;
                    _eventState.OnGlobalBackNavigationRequested -= HandleIOSGlobalBack;
                }
                _dotNetRef?.Dispose();
                // With the field null, a second Dispose call skips the reference.
                _dotNetRef = null;
            }
            catch (Exception ex)
            {
                _appState.Error("[MainLayout Dispose] ERROR: " + ex.Message);
            }
        }

        private void HandleStateChange()
        {
            // Handler for _appState.OnChange; InvokeAsync runs the rerender on the renderer's
            // context.
            InvokeAsync(StateHasChanged);
        }
        }
}
