/*
 * Writes one fixed SVG path as raw markup at sequence 0; with no inputs its output is static, and
 * it needs an enclosing svg element to display.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SvgPathTriangleContainedExclamation : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<path d=\"M0 44.7L24 3.3l24 41.5H0zm5.7-3.3h36.6L24 9.8 5.7 41.5zm18.5-3.1c.5 0 .9-.2 1.2-.5s.5-.7.5-1.2-.2-.9-.5-1.2-.7-.5-1.2-.5-.9.2-1.2.5c-.3.3-.5.7-.5 1.2s.2.9.5 1.2.7.5 1.2.5zm-1.6-6.1h3.3V20h-3.3v12.2z\"></path>");
        }
    }
}
