/*
 * A Blazor component that draws a small span showing whether the cloud is reachable, using the
 * shared app state's IsCloudConnected flag and its T method for translated text. It subscribes to
 * the app state's OnChange event when initialized and re-renders on each change, so the icon,
 * badge and tooltip follow the state without being reloaded. Dispose removes that handler and asks
 * the page's JavaScript side to release its cloud connectivity hooks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using pE.Services.AppState;

namespace garvaRo.Services.Platform;

public class ConnectivityStatus : ComponentBase, IDisposable
{
    [Inject] private IAppStateBase _appState { get; set; } = default!;
    [Inject] private IJSRuntime _jsRuntime { get; set; } = default!;

    protected override void OnInitialized()
    {
        _appState.OnChange += HandleStateChange;
    }

    /// <summary>
    /// OnChange may be raised outside the renderer's synchronization context, so StateHasChanged is
    /// sent through InvokeAsync rather than called directly.
    /// </summary>
    private void HandleStateChange()
    {
        InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// The connected and offline branches use different sequence numbers, so the renderer treats
    /// them as distinct content when it diffs a change between the two states.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "span");
        __builder.AddAttribute(1, "title", GetStatusTitle());
        __builder.AddAttribute(2, "class", "d-inline-flex align-items-center");

        if (_appState.IsCloudConnected)
        {
            __builder.AddMarkupContent(3, @"<i class=""bi bi-globe-americas text-success fs-6""></i>
        ");
            __builder.OpenElement(4, "span");
            __builder.AddAttribute(5, "class", "ms-2 badge text-bg-success d-none d-lg-inline");
            __builder.AddContent(6, _appState.T("Connected"));
            __builder.CloseElement();
        }
        else
        {
            __builder.AddMarkupContent(7, @"<i class=""bi bi-slash-circle-fill text-danger fs-6""></i>
        ");
            __builder.OpenElement(8, "span");
            __builder.AddAttribute(9, "class", "ms-2 badge text-bg-danger d-none d-lg-inline");
            __builder.AddContent(10, _appState.T("Offline"));
            __builder.CloseElement();
        }

        __builder.CloseElement();
    }

    private string GetStatusTitle()
    {
        return _appState.IsCloudConnected
            ? _appState.T("Cloud Reachable")
            : _appState.T("Cloud Offline");
    }

    public void Dispose()
    {
        _appState.OnChange -= HandleStateChange;

        if (_jsRuntime != null)
        {
            try
            {
                // The returned task is discarded, so the try only catches exceptions thrown while
                // the call is being started.
                _ = _jsRuntime.InvokeVoidAsync("pE_Web.cloudConnectivity.dispose");
            }
            catch
            {
                // Ignore disposal errors during shutdown
            }
        }
    }
}
