/*
 * Root component that chooses what the whole app shows from _appState.AppLoadingStatus: the router
 * with theme, toast and message box hosts, a reload spinner, or the AppStartup component. A
 * JSlogger is rendered after whichever branch runs. OnInitialized subscribes to
 * OnRoutesStateHasChanged so that each raised change triggers a rerender, and Dispose removes that
 * handler. Routed pages use MainLayout as their default layout, and unmatched paths redirect to
 * the root.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using p11.UI;
using p11.UI.Components;
using pE.Pages;
using pE.Services.AppInitializer;
using pE.Services.AppState;
using System;
using Extensions.Services.AppState;
using Shared.Layout;

namespace Shared
{
    public class Routes : ComponentBase, IDisposable
    {
        [Inject] private NavigationManager _navigationManager { get; set; } = null!;
        [Inject] private IAppStateBase _appState { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // READY (startup has finished) and LOADED mount the Router; RELOADING shows a spinner,
            // and any other status, including the initial one, runs AppStartup.
            switch (_appState.AppLoadingStatus)
            {
                case APP_LOADING_STATUS.READY:
                case APP_LOADING_STATUS.LOADED:
                    __builder.OpenComponent<Router>(0);
                    // Routes are discovered in the assembly that contains MainLayout.
                    __builder.AddComponentParameter(1, "AppAssembly", typeof(MainLayout).Assembly);
                    __builder.AddAttribute(2, "Found", (RenderFragment<RouteData>)((routeData) => (__builder2) => {
                        __builder2.OpenComponent<RouteView>(3);
                        __builder2.AddComponentParameter(4, "RouteData", routeData);
                        __builder2.AddComponentParameter(5, "DefaultLayout", typeof(MainLayout));
                        // Keying the RouteView by SelectedLanguage makes Blazor discard and
                        // recreate the page when the language changes, so it is rebuilt with the
                        // new language.
                        __builder2.SetKey(_appState.SelectedLanguage);
                        __builder2.CloseComponent();
                        __builder2.AddMarkupContent(6, "\r\n                ");
                        // After each navigation, FocusOnNavigate moves focus to the first h1 on
                        // the page.
                        __builder2.OpenComponent<FocusOnNavigate>(7);
                        __builder2.AddComponentParameter(8, "RouteData", routeData);
                        __builder2.AddComponentParameter(9, "Selector", "h1");
                        __builder2.CloseComponent();
                    }));
                    __builder.AddAttribute(10, "NotFound", (RenderFragment)((__builder2) => {
                        __builder2.OpenComponent<LayoutView>(11);
                        __builder2.AddComponentParameter(12, "Layout", typeof(MainLayout));
                        __builder2.AddAttribute(13, "ChildContent", (RenderFragment)((__builder3) => {
                            // Rendering the NotFound content calls NavigateTo, so any unmatched
                            // path sends the user to the root route.
                            _navigationManager.NavigateTo("/");
                        }));
                        __builder2.CloseComponent();
                    }));
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(14, "\r\n        ");
                    // The theme, toast and message box hosts exist only in the READY and LOADED
                    // states, not during reload or startup.
                    __builder.OpenComponent<P11ThemeStyle>(15);
                    __builder.CloseComponent();
                    __builder.OpenComponent<P11Toast>(16);
                    __builder.CloseComponent();
                    __builder.AddMarkupContent(17, "\r\n        ");
                    __builder.OpenComponent<P11MessageBox>(18);
                    __builder.CloseComponent();
                    break;
                case APP_LOADING_STATUS.RELOADING:
                    __builder.OpenElement(19, "div");
                    __builder.AddAttribute(20, "class", "d-flex justify-content-center align-items-center vh-100 bg-light");
                    __builder.OpenElement(21, "div");
                    __builder.AddAttribute(22, "class", "text-center");
                    __builder.OpenElement(23, "div");
                    __builder.AddAttribute(24, "class", "spinner-border text-secondary");
                    __builder.AddAttribute(25, "role", "status");
                    __builder.AddAttribute(26, "style", "width: 3rem; height: 3rem;");
                    __builder.OpenElement(27, "span");
                    __builder.AddAttribute(28, "class", "visually-hidden");
                    // Both spinner texts go through _appState.T, so they follow the current
                    // translation.
                    __builder.AddContent(29, _appState.T("Loading..."));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(30, "\r\n                ");
                    __builder.OpenElement(31, "div");
                    __builder.AddAttribute(32, "class", "mt-3 text-secondary fw-semibold");
                    __builder.AddContent(33, _appState?.T("Reloading application..."));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    break;
                default:
                    __builder.OpenComponent<AppStartup>(34);
                    // AppStartup receives the assembly that contains Routes.
                    __builder.AddComponentParameter(35, "Assembly", typeof(Routes).Assembly);
                    __builder.CloseComponent();
                    break;
            }
            // Placed outside the switch, so JSlogger renders in every loading state.
            __builder.OpenComponent<JSlogger>(36);
            __builder.CloseComponent();
        }

        protected override void OnInitialized()
        {
            if (_appState != null)
            {
                _appState.OnRoutesStateHasChanged += HandleStateChange;
            }
        }

        private void HandleStateChange()
        {
            // InvokeAsync rerenders on the renderer's context, because OnRoutesStateHasChanged may
            // be raised outside it.
            InvokeAsync(StateHasChanged);
        }

        public void Dispose()
        {
            if (_appState != null)
            {
                _appState.OnRoutesStateHasChanged -= HandleStateChange;
            }
        }
    }
}
