/*
 * Renders a constant SVG path as unencoded markup with no parameters; it draws only when placed
 * inside an svg element.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SvgPathShield : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<path d=\"M20.5 40.5C15.8 39.3 12 36.6 9 32.4s-4.5-8.9-4.5-14V6.5l16-6 16 6v11.9c0 5.1-1.5 9.7-4.5 14s-6.8 7-11.5 8.1zm0-3.1c3.5-1.2 6.5-3.3 8.8-6.4 2.3-3.1 3.7-6.6 4.1-10.5H20.6V3.7L7.5 8.6v10.8c0 .3 0 .6.1 1.1h12.9v16.9z\"></path>");
        }
    }
}
