/*
 * Renders an icon button for adding or showing more, and only for users whose app-state role is
 * "admin" or "barber". The button's click is forwarded to the parent's OnClick callback, and its
 * icon class is built from BootstrapIcon and IconSize.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using p11.UI;
using pE.Services.AppState;

namespace Shared.Pages.Forms;

public class ButtonNewMoreForm : ComponentBase
{
    [Inject] private IAppStateBase _appState { get; set; } = null!;
    [Inject] private NavigationManager Navigation { get; set; } = null!;

    [Parameter] public EventCallback OnClick { get; set; }

    [Parameter] public string BootstrapIcon { get; set; } = "";
    [Parameter] public string IconSize { get; set; } = "";

    /// <summary>
    /// If the parent set no OnClick, invoking the default EventCallback does nothing.
    /// </summary>
    private async Task HandleClick()
    {
        await OnClick.InvokeAsync();
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Any other role, including null, renders nothing at all, not even the wrapper div.
        if (_appState.UserRole == "admin" || _appState.UserRole == "barber")
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "mb-3");
            __builder.OpenComponent<p11.UI.P11Button>(2);
            // The mouse event arguments are dropped, so the parent is notified without any click
            // details.
            __builder.AddComponentParameter(3, "OnClick", (EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>((object)this, async () =>
            {
                await HandleClick();
            })));
            __builder.AddComponentParameter(4, "ButtonVariant", (p11.UI.ButtonVariant?)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(((p11.UI.ButtonVariant?)(p11.UI.ButtonVariant.None))));
            __builder.AddComponentParameter(5, "AriaLabel", "New/More");
            // Example: "bi-plus" and "fs-4" give "bi-plus fs-4", and two empty values give a
            // single space.
            __builder.AddComponentParameter(6, "IconClass", (string)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(this.BootstrapIcon + " " + this.IconSize));
            __builder.AddComponentParameter(7, "CssClass", "w-100 h-100 d-flex justify-content-center align-items-center jaltetor-btn-glass");
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
