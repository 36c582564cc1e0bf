/*
 * Renders a back button with a glass divider below it unless hidden. A click runs the parent's
 * OnClick callback when one is bound; otherwise it navigates to NavigateToPage.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Shared.Pages.Forms
{
    public class ExitButtonForm: ComponentBase
    {
        [Parameter] public bool IsHide { get; set; } = false;

        [Inject]
        private NavigationManager Navigation { get; set; } = null!;

        [Parameter] public EventCallback OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!IsHide)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "d-flex align-items-center ps-3");
                builder.OpenComponent<p11.UI.P11Button>(2);
                // Creating the callback with this component as receiver makes Blazor re-render
                // this component after HandleClick completes.
                builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, HandleClick));
                builder.AddComponentParameter(4, "IconClass", "bi bi-chevron-left fs-3");
                builder.AddComponentParameter(5, "AriaLabel", "Back");
                builder.AddComponentParameter(6, "CssClass", "mb-1 jaltetor-btn-back");
                builder.AddComponentParameter(7, "ButtonVariant", (p11.UI.ButtonVariant?)p11.UI.ButtonVariant.Primary);
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(8, "<div class=\"mb-3 jaltetor-divider-glass\"></div>");
            }
        }

        private async Task HandleClick()
        {
            // A bound OnClick takes priority, so the default navigation never runs when the parent
            // handles the click.
            if (OnClick.HasDelegate)
            {
                await OnClick.InvokeAsync();
            }
            else
            {
                // NavigateToPage "home" leads to "/home", and an empty value leads to "/". With
                // forceLoad false, routing stays client-side without a full page reload.
                Navigation.NavigateTo("/" + NavigateToPage, false);
            }
        }
        [Parameter] public string NavigateToPage { get; set; } = string.Empty;
    }
}
