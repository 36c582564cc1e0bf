// Stands in for the p11 library: writes the messages handed to JSloggerService to the browser console.
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using p11.UI.Services;

namespace p11.UI.Components;

public class JSlogger : ComponentBase, IDisposable
{
    [Inject] private JSloggerService Logger { get; set; } = null!;
    [Inject] private IJSRuntime JS { get; set; } = null!;
    private bool _rendered;

    protected override void OnInitialized() => Logger.Written += OnWritten;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        _rendered = true;
        await FlushAsync();
    }

    private void OnWritten()
    {
        if (_rendered) _ = InvokeAsync(FlushAsync);
    }

    private async Task FlushAsync()
    {
        while (Logger.TryTake(out var entry))
        {
            try { await JS.InvokeVoidAsync("p11LibInternal.log", entry.Tag, entry.Message); }
            catch (Exception ex) when (ex is JSException or JSDisconnectedException or InvalidOperationException) { return; }
        }
    }

    public void Dispose() => Logger.Written -= OnWritten;
}
