using Microsoft.AspNetCore.Components;
using p11.UI;
using pE.Services.AppState;
using pE.Services.Platform;

namespace pE.Pages;

public partial class XAbout : ComponentBase
{
    /// <summary>
    /// The whole markup renders only while this is true.
    /// </summary>
    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public EventCallback<bool> VisibleChanged { get; set; }

    [Inject]
    private IPlatformBase _platform { get; set; }

    [Inject]
    private IAppStateBase _appState { get; set; }

    [Parameter]
    public string CssClassModalContent { get; set; } = string.Empty;

    [Parameter]
    public Size Size { get; set; } = Size.LG;


    protected override void OnAfterRender(bool firstRender)
    {
        // Forces one extra render after the first one.
        if (firstRender)
        {
            StateHasChanged();
        }
    }


    /// <summary>
    /// Asynchronously handles the logic for closing the modal dialog.
    /// </summary>
    /// <remarks>Invoke this method to close the modal and notify any subscribers of the visibility change.
    /// This method is typically used as an event handler or command callback when the user dismisses the modal.</remarks>
    /// <returns>A task that represents the asynchronous close operation.</returns>
    private async Task OnCloseModal()
    {
        // Set locally first so the dialog hides even when no parent binds VisibleChanged.
        Visible = false;
        await VisibleChanged.InvokeAsync(Visible);
    }


    /// <summary>
    /// Only notifies the parent, leaving the local Visible as is, so the dialog hides once the
    /// parent passes false back through the binding. With no listener bound, nothing happens.
    /// </summary>
    private async Task HandleCancel()
    {
        if (VisibleChanged.HasDelegate)
        {
            await VisibleChanged.InvokeAsync(false);
        }
    }

}
