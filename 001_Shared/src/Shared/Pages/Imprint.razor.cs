/*
 * Routes /imprint to a page that places the pE.Pages.Imprint component inside a P11PageNative
 * shell. The shell gets a per-instance id, a title and back text from _appState.T, and the device
 * type. While the page is alive it listens for the event service's global back request:
 * OnInitialized subscribes, Dispose unsubscribes, and the handler re-renders, pauses, then
 * navigates to the root route.
 */
using System;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using pE.Services.AppState;
using p11.UI;
using p11.UI.Services;
using Microsoft.AspNetCore.Components.Web;

namespace Shared.Pages
{
    [Route("/imprint")]
    public class Imprint : ComponentBase, IDisposable
    {
        /// <summary>
        /// A new Guid is made for each component instance, so two instances of this page pass
        /// different Id values.
        /// </summary>
        private Guid _pageId = Guid.NewGuid();

        [Inject] private IAppStateBase _appState { get; set; } = null!;
        [Inject] protected NavigationManager _navigationManager { get; set; } = null!;
        [Inject] protected IEventStateService EventStateService { get; set; } = null!;

        
        private bool _showHeader = true;
        
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2)
        {

            // Sequence numbers 0 to 7 are fixed constants so the render diff can match frames
            // between renders; keep them unique and unchanged when editing.
            __builder2.OpenComponent<P11PageNative>(0);
            __builder2.AddComponentParameter(1, "Id", _pageId);
            __builder2.AddComponentParameter(2, "Title", _appState.T("Imprint")); 
            __builder2.AddComponentParameter(3, "NativeDevice", _appState.NativeDeviceType);
            __builder2.AddComponentParameter(4, "ShowNativeHeader", _showHeader);
            
            __builder2.AddComponentParameter(5, "CloseButtonText", _appState.T("Back"));
            __builder2.AddAttribute(6, "BodyContent", (RenderFragment)((__builder3) =>
            {

                __builder3.OpenComponent<pE.Pages.Imprint>(7);
                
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
            
            await Task.Delay(300); // Wait for slide out animation
            _navigationManager.NavigateTo("/", forceLoad: false, replace: false);
        }

        public void Dispose()
        {
             // Delegates with the same target and method compare equal, so this removes the
             // handler added in OnInitialized. Without it, the service would keep this disposed
             // page and still run its navigation.
             EventStateService.OnGlobalBackNavigationRequested -= HandleGlobalBack;
        }

    }
}
