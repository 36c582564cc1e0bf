/*
 * A Blazor component that draws a span with icons, a badge and a tooltip naming where data is
 * stored, read from the app state's StorageLocation. CLOUD_LOCAL shows both the cloud and phone
 * icons, CLOUD shows only the cloud icon, and LOCAL shows only the phone icon. Any other value
 * renders an empty span, while the tooltip falls back to the "Unknown" text. The component
 * re-renders on app state changes only when running as a native app, and Dispose unsubscribes
 * under that same condition.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using pE.Services.AppState;

namespace garvaRo.Services.Platform;

public class StorageLocation : ComponentBase, IDisposable
{
    [Inject] private IAppStateBase _appState { get; set; } = default!;
    /// <summary>
    /// Both properties are injected from the same service type: AppState supplies the OnChange
    /// event and StorageLocation, while _appState supplies IsNativeApp and the T translations.
    /// </summary>
    [Inject] private IAppStateBase AppState { get; set; } = default!;

    protected override void OnInitialized()
    {
        // Outside a native app no handler is attached, so the badge keeps what it showed at its
        // first render.
        if (_appState.IsNativeApp == true)
        {
            AppState.OnChange += StateHasChanged;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "span");
        __builder.AddAttribute(1, "id", "internet-status-wrapper");
        __builder.AddAttribute(2, "title", GetStorageStatus());
        __builder.AddAttribute(3, "class", "d-inline-flex align-items-center");

        // This switch has no default branch, so an unlisted location adds no icon or badge and
        // leaves only the tooltip.
        switch (AppState.StorageLocation)
        {
            case STORAGE_LOCATION.CLOUD_LOCAL:
                __builder.AddMarkupContent(4, @"<i class=""bi-cloud text-secondary fs-6""></i>
            <i class=""bi bi-phone text-secondary fs-6""></i>
            ");
                __builder.OpenElement(5, "span");
                __builder.AddAttribute(6, "class", "ms-2 badge text-bg-secondary d-none d-lg-inline");
                __builder.AddContent(7, _appState.T("Cloud/Local"));
                __builder.CloseElement();
                break;

            case STORAGE_LOCATION.CLOUD:
                __builder.AddMarkupContent(8, @"<i class=""bi-cloud text-secondary fs-6""></i>
            ");
                __builder.OpenElement(9, "span");
                __builder.AddAttribute(10, "class", "ms-2 badge text-bg-secondary d-none d-lg-inline");
                __builder.AddContent(11, _appState.T("Cloud"));
                __builder.CloseElement();
                break;

            case STORAGE_LOCATION.LOCAL:
                __builder.AddMarkupContent(12, @"<i class=""bi bi-phone text-secondary fs-6""></i>
            ");
                __builder.OpenElement(13, "span");
                __builder.AddAttribute(14, "class", "ms-2 badge text-bg-secondary d-none d-lg-inline");
                __builder.AddContent(15, _appState.T("Local"));
                __builder.CloseElement();
                break;
        }

        __builder.CloseElement();
    }

    private string GetStorageStatus()
    {
        return AppState.StorageLocation switch
        {
            STORAGE_LOCATION.CLOUD_LOCAL =>
                _appState.T("Storage location: CLOUD/LOCAL"),
            STORAGE_LOCATION.CLOUD =>
                _appState.T("Storage location: CLOUD"),
            STORAGE_LOCATION.LOCAL =>
                _appState.T("Storage location: LOCAL"),
            _ =>
            _appState.T("Storage location: Unknown"),
        };
    }

    public void Dispose()
    {
        // Uses the same IsNativeApp check as OnInitialized, so only a handler that was added is
        // removed.
        if (_appState.IsNativeApp == true)
        {
            AppState.OnChange -= StateHasChanged;
        }
    }
}
