/*
 * Emits one fixed SVG path element and nothing else, so it must be placed inside an svg element
 * supplied by the caller, which also sets the viewBox, size and colour.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SvgPathCircleContainedCheck : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // As a markup frame, the path is one static node that the renderer never diffs inside,
            // and changing the drawing means editing this string.
            builder.AddMarkupContent(0, "<path d=\"M20.5 34.9l17-17-2.8-2.7-14.2 14.2-7.2-7.2-2.7 2.7 9.9 10zM24 48c-3.3 0-6.4-.6-9.3-1.9-2.9-1.3-5.5-3-7.6-5.2s-3.9-4.7-5.2-7.7C.6 30.3 0 27.2 0 23.9s.6-6.4 1.9-9.4c1.3-2.9 3-5.5 5.2-7.6 2.2-2.2 4.7-3.9 7.6-5.1C17.6.5 20.7-.1 24-.1s6.4.6 9.4 1.9c2.9 1.3 5.5 3 7.6 5.1 2.2 2.2 3.9 4.7 5.1 7.6 1.3 2.9 1.9 6 1.9 9.4s-.6 6.4-1.9 9.3c-1.3 2.9-3 5.5-5.1 7.7-2.2 2.2-4.7 3.9-7.6 5.2-2.9 1.3-6 1.9-9.4 1.9zm0-3.6c5.7 0 10.5-2 14.5-6s5.9-8.8 5.9-14.4-2-10.5-5.9-14.5c-4-4-8.8-5.9-14.5-5.9s-10.4 2-14.4 5.9c-4 4-6 8.8-6 14.5s2 10.4 6 14.4 8.8 6 14.4 6z\"></path>");
        }
    }
}
