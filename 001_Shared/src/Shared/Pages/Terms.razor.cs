/*
 * Routes /terms to a page that renders pE.Pages.Terms as the BodyContent of a P11PageNative shell,
 * passing an instance Guid, text from _appState.T, the device type and a header flag. It
 * subscribes to the global back request when initialized and removes that handler on dispose; the
 * handler re-renders, waits, then sends the user to the root route.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using pE.Services.AppState;
using pE.Services.Repository;
using p11.UI;
using p11.UI.Services;

namespace Shared.Pages
{
    [Route("/terms")]
    public class Terms : ComponentBase, IDisposable
    {
        private Guid _pageId = Guid.NewGuid();

        [Inject] private IAppStateBase _appState { get; set; } = null!;
        [Inject] protected NavigationManager _navigationManager { get; set; } = null!;
        [Inject] protected IEventStateService EventStateService { get; set; } = null!;

        
        private bool _showHeader = true;
        
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2)
        {

            __builder2.OpenComponent<P11PageNative>(0);
            __builder2.AddComponentParameter(1, "Id", _pageId);
            __builder2.AddComponentParameter(2, "Title", _appState.T("Terms and Conditions")); 
            __builder2.AddComponentParameter(3, "NativeDevice", _appState.NativeDeviceType);
            __builder2.AddComponentParameter(4, "ShowNativeHeader", _showHeader);
            
            __builder2.AddComponentParameter(5, "CloseButtonText", _appState.T("Back"));
            // BodyContent is passed as a RenderFragment delegate, so the nested Terms component is
            // created only when the shell renders that fragment, not at this point.
            __builder2.AddAttribute(6, "BodyContent", (RenderFragment)((__builder3) =>
            {

                __builder3.OpenComponent<pE.Pages.Terms>(7);
                
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
        }


        protected override void OnInitialized()
        {
            EventStateService.OnGlobalBackNavigationRequested += HandleGlobalBack;
        }

        private async Task HandleGlobalBack()
        {
            await InvokeAsync(StateHasChanged);
            await Task.Delay(300);
            _navigationManager.NavigateTo("/", forceLoad: false, replace: false);
        }

        public void Dispose()
        {
             EventStateService.OnGlobalBackNavigationRequested -= HandleGlobalBack;
        }

    }
}
