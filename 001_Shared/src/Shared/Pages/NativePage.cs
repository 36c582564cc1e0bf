using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using pE.Services.AppState;
using p11.UI;
using p11.UI.Services;

namespace Shared.Pages
{
    /// <summary>
    /// The shell of a routed page, as Imprint, Privacy and Terms draw it: the native page with a
    /// translated title and a back button that leads to the start page.
    /// </summary>
    public abstract class NativePage : ComponentBase, IDisposable
    {
        private Guid _pageId = Guid.NewGuid();

        [Inject] protected IAppStateBase _appState { get; set; } = null!;
        [Inject] protected NavigationManager _navigationManager { get; set; } = null!;
        [Inject] protected IEventStateService EventStateService { get; set; } = null!;

        /// <summary>The untranslated title.</summary>
        protected abstract string Title { get; }

        protected abstract void BuildBody(RenderTreeBuilder builder);

        protected override void BuildRenderTree(RenderTreeBuilder __builder2)
        {
            __builder2.OpenComponent<P11PageNative>(0);
            __builder2.AddComponentParameter(1, "Id", _pageId);
            __builder2.AddComponentParameter(2, "Title", _appState.T(Title));
            __builder2.AddComponentParameter(3, "NativeDevice", _appState.NativeDeviceType);
            __builder2.AddComponentParameter(4, "ShowNativeHeader", true);
            __builder2.AddComponentParameter(5, "CloseButtonText", _appState.T("Back"));
            __builder2.AddAttribute(6, "BodyContent", (RenderFragment)BuildBody);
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

        public virtual void Dispose()
        {
            EventStateService.OnGlobalBackNavigationRequested -= HandleGlobalBack;
        }
    }

    /// <summary>
    /// Booking: pick a barber, a hairstyle, a day and a free time.
    /// </summary>
    [Route("/booking")]
    public class Booking : NativePage
    {
        protected override string Title => "Book an appointment";

        protected override void BuildBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Forms.AppointmentForm>(0);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// The business dashboard of the staff.
    /// </summary>
    [Route("/dashboard")]
    public class Dashboard : NativePage
    {
        protected override string Title => "Dashboard";

        protected override void BuildBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Forms.DashboardForm>(0);
            builder.CloseComponent();
        }
    }
}
