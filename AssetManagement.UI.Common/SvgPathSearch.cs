/*
 * Emits a fixed SVG path element through AddMarkupContent; the component has no inputs, so its
 * markup never varies.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SvgPathSearch : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Raw markup is inserted as is rather than HTML-encoded, and a bare path only shows
            // within a surrounding svg element.
            builder.AddMarkupContent(0, "<path d=\"M33.8 36L20.7 22.8c-1 .9-2.2 1.5-3.5 2-1.3.5-2.8.7-4.2.7-3.6 0-6.6-1.3-9.1-3.8C1.2 19.3 0 16.3 0 12.8s1.2-6.6 3.8-9C6.2 1.2 9.3 0 12.9 0c3.5 0 6.5 1.2 9 3.8 2.5 2.5 3.7 5.5 3.7 9.1s-.2 2.8-.7 4.1c-.5 1.3-1.2 2.6-2.1 3.8L36 33.9l-2.2 2.2zM12.9 22.6c2.7 0 5-1 6.9-2.9 1.9-1.9 2.9-4.2 2.9-6.9s-1-5-2.9-6.9C17.9 4 15.6 3 12.9 3s-5.1 1-7 2.9C4 7.8 3 10.1 3 12.8s1 5 2.9 6.9c1.9 1.9 4.2 2.9 7 2.9z\"></path>");
        }
    }
}
