/*
 * Renders one fixed SVG path element and nothing else; with no parameters or state, its output is
 * the same on every render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SvgPathHardwareDevice : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The markup goes in unescaped and has no enclosing svg element, so it only draws
            // inside one.
            builder.AddMarkupContent(0, "<path d=\"M12 36c-3.3 0-6.2-1.2-8.5-3.5S0 27.3 0 24V12c0-3.3 1.2-6.2 3.5-8.5S8.7 0 12 0h12c3.3 0 6.2 1.2 8.5 3.5S36 8.7 36 12v12c0 3.3-1.2 6.2-3.5 8.5S27.3 36 24 36H12zM3 24h30V12c0-2.5-.9-4.6-2.6-6.4S26.5 3 24 3H12c-2.5 0-4.6.9-6.4 2.6S3 9.5 3 12v12zm.6 3c.6 1.9 1.8 3.4 3.4 4.4 1.6 1.1 3.3 1.6 5.1 1.6h12c1.8 0 3.5-.5 5.1-1.6 1.6-1 2.7-2.5 3.4-4.4h-29zM18 24z\"></path>");
        }
    }
}
