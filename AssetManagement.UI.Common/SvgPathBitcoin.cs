/*
 * Emits one fixed SVG path element with no svg wrapper, viewBox or fill, so the enclosing svg
 * element that the caller writes sets its size, scaling and colour.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SvgPathBitcoin: ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // AddMarkupContent inserts the string as raw, unescaped markup, so the path element
            // reaches the page exactly as written.
            builder.AddMarkupContent(0, "<path d=\"M6.5 36v-4.5H0v-3h4.5v-21H0v-3h6.5V0h3v4.5H15V0h3v4.6c1.8.4 3.2 1.3 4.3 2.7 1.1 1.4 1.7 3 1.7 4.7s-.2 1.9-.5 2.8c-.4.9-.9 1.7-1.6 2.5 1.3.7 2.3 1.6 3.1 2.8.7 1.2 1.1 2.5 1.1 3.9 0 2.1-.7 3.8-2.2 5.3-1.5 1.5-3.2 2.2-5.3 2.2h-.5V36h-3v-4.5H9.6V36h-3zm1-19.5h9c1.3 0 2.3-.4 3.2-1.3.9-.9 1.3-1.9 1.3-3.2s-.4-2.3-1.3-3.2c-.9-.9-1.9-1.3-3.2-1.3h-9v9zm0 12h11c1.3 0 2.3-.4 3.2-1.3.9-.9 1.3-1.9 1.3-3.2s-.4-2.3-1.3-3.2c-.9-.9-1.9-1.3-3.2-1.3h-11v9z\"></path>");
        }
    }
}
