/*
 * Renders nothing, because BuildRenderTree adds no frames to the builder.
 */
using Microsoft.AspNetCore.Components;

namespace Shared.Pages
{
    public class News : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
        }
    }
}
