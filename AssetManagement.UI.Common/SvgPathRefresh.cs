/*
 * Outputs a single constant SVG path as raw markup and takes no parameters, so rendering it again
 * produces identical output.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SvgPathRefresh : ComponentBase
    {
        /// <summary>
        /// Builds the whole tree in one frame at sequence 0, which is enough because nothing here
        /// is conditional.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The coordinates depend on whatever viewBox the enclosing svg sets, since this
            // element defines none.
            builder.AddMarkupContent(0, "<path d=\"M3.5 15c-.2-.5-.3-1-.4-1.5 0-.5-.1-1-.1-1.5 0-2.5.9-4.6 2.7-6.3C7.5 3.9 9.6 3 12 3h1.2l-1.7-1.7c-.1-.1-.2-.3-.2-.5s0-.4.2-.5c.2-.3.4-.3.6-.3.2 0 .4 0 .5.2l3 3.1s.2.2.2.3v.6s-.1.2-.2.3l-3 3c-.1.1-.3.2-.6.2s-.4 0-.6-.2c-.1-.1-.2-.3-.2-.6 0-.2 0-.4.2-.6l1.7-1.7h-1.2c-2 0-3.7.7-5.2 2.1s-2.1 3.2-2.1 5.2 0 .9.1 1.3l.3 1.2v.4c0 .1-.1.3-.2.4-.2.2-.5.3-.8.3-.3 0-.5-.2-.6-.5zm7.8 8.7l-3.1-3s-.2-.2-.2-.3v-.3-.3s.1-.2.2-.3l3.1-3.1c.1-.1.3-.2.5-.2s.4 0 .5.2.2.3.2.5 0 .4-.2.5l-1.7 1.7h1.3c2 0 3.7-.7 5.2-2.1 1.4-1.4 2.1-3.2 2.1-5.2v-1.3c0-.4-.2-.8-.3-1.2v-.4c0-.1 0-.3.2-.4.2-.2.5-.3.8-.3.3 0 .5.2.6.5.2.5.3 1 .4 1.5 0 .5.1 1 .1 1.5 0 2.5-.9 4.6-2.7 6.3-1.8 1.8-3.9 2.7-6.3 2.7h-1.3l1.7 1.7c.1.1.2.3.2.5s0 .4-.2.5-.3.2-.5.2-.4 0-.5-.2z\"></path>");
        }
    }
}
