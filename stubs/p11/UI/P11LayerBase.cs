// Stands in for the p11 library: what its dialogs share; an open dialog is a layer of the
// event state, so a back request closes it.
using Microsoft.AspNetCore.Components;
using p11.UI.Services;

namespace p11.UI;

public abstract class P11LayerBase : ComponentBase, IDisposable
{
    [Inject] private IEventStateService? EventState { get; set; }

    [Parameter] public Guid Id { get; set; }
    [Parameter] public string? AriaLabelledby { get; set; }
    [Parameter] public bool ShowDevelopmentErrors { get; set; }
    [Parameter] public Size Size { get; set; } = Size.Medium;
    [Parameter] public bool Visible { get; set; }
    [Parameter] public EventCallback<bool> VisibleChanged { get; set; }
    [Parameter] public EventCallback OnClose { get; set; }
    [Parameter] public string? CssClassContent { get; set; }
    [Parameter] public RenderFragment? HeaderContent { get; set; }
    [Parameter] public RenderFragment? BodyContent { get; set; }

    protected const string OverlayStyle = "position:fixed;inset:0;z-index:1050;background:rgba(0,0,0,.5);display:flex;align-items:center;justify-content:center;overflow:auto;";

    protected string DialogStyle(bool fullScreen) => fullScreen
        ? "background:#fff;color:#212529;width:100%;min-height:100%;padding:1rem;"
        : $"background:#fff;color:#212529;border-radius:.5rem;padding:1rem;width:95%;max-width:{(Size == Size.Large ? 900 : Size == Size.Small ? 320 : 600)}px;max-height:95vh;overflow:auto;";

    protected override void OnParametersSet()
    {
        if (EventState is not EventStateService layers) return;
        if (Visible) layers.PushLayer(this, CloseAsync);
        else layers.RemoveLayer(this);
    }

    protected async Task CloseAsync()
    {
        Visible = false;
        (EventState as EventStateService)?.RemoveLayer(this);
        await VisibleChanged.InvokeAsync(false);
        await OnClose.InvokeAsync();
        StateHasChanged();
    }

    public void Dispose() => (EventState as EventStateService)?.RemoveLayer(this);
}
