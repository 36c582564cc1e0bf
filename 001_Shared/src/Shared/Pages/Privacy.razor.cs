/*
 * Routes /privacy to a page that shows pE.Pages.Privacy inside a P11PageNative shell, with its
 * title and back text taken from _appState.T. Between OnInitialized and Dispose it answers the
 * global back request by re-rendering, waiting 300 ms and going to the root route.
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
    [Route("/privacy")]
    public class Privacy : ComponentBase, IDisposable
    {
        private Guid _pageId = Guid.NewGuid();

        [Inject] private IAppStateBase _appState { get; set; } = null!;
        [Inject] protected NavigationManager _navigationManager { get; set; } = null!;
        [Inject] protected IEventStateService EventStateService { get; set; } = null!;

        
        private bool _showHeader = true;

        protected override void BuildRenderTree(RenderTreeBuilder __builder2)
        {

            __builder2.OpenComponent<P11PageNative>(0);
            __builder2.AddComponentParameter(1, "Id", _pageId);
            __builder2.AddComponentParameter(2, "Title", _appState.T("Privacy Policy"));
            __builder2.AddComponentParameter(3, "NativeDevice", _appState.NativeDeviceType);
            __builder2.AddComponentParameter(4, "ShowNativeHeader", _showHeader);

            __builder2.AddComponentParameter(5, "CloseButtonText", _appState.T("Back"));
            __builder2.AddAttribute(6, "BodyContent", (RenderFragment)((__builder3) =>
            {

                __builder3.OpenComponent<pE.Pages.Privacy>(7);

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
            // InvokeAsync runs StateHasChanged on the component's dispatcher, so the re-render is
            // safe even when the event is raised outside the render context.
            await InvokeAsync(StateHasChanged);
            await Task.Delay(300);
            // forceLoad false keeps navigation inside the running app without a page reload;
            // replace false adds a new history entry instead of overwriting the current one.
            _navigationManager.NavigateTo("/", forceLoad: false, replace: false);
        }

        public void Dispose()
        {
             EventStateService.OnGlobalBackNavigationRequested -= HandleGlobalBack;
        }

    }
}
