/*
 * Produces one unchanging SVG path element and no other markup; since it has no parameters or
 * fields, every instance renders the same content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SvgPathThreePeople : ComponentBase
    {
        /// <summary>
        /// Replaces the default empty render with a single markup frame at sequence 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The path carries no fill, stroke or class attributes, so its look comes entirely
            // from the surrounding svg and CSS.
            builder.AddMarkupContent(0, "<path d=\"M0 32v-8c0-1 .3-1.8 1-2.5s1.5-1 2.5-1h7.1c.6 0 1.1.1 1.6.4.5.3 1 .7 1.3 1.2 1 1.4 2.2 2.5 3.7 3.2s3.1 1.2 4.8 1.2 3.3-.4 4.8-1.2c1.5-.8 2.7-1.8 3.8-3.2.4-.5.8-.9 1.3-1.2.5-.3 1-.4 1.6-.4h7c1 0 1.8.3 2.5 1s1 1.5 1 2.5v8H31v-6c-1.2 1.1-2.6 2-4.1 2.5-1.6.6-3.2.9-4.9.9s-3.3-.3-4.9-.9c-1.5-.6-2.9-1.5-4.1-2.5v6H0zm22-8.5c-1.2 0-2.3-.3-3.4-.8s-2-1.3-2.6-2.3c-.5-.8-1.2-1.4-1.9-1.9-.8-.5-1.6-.8-2.4-.9 1-1 2.5-1.8 4.6-2.3 2.1-.5 4-.8 5.8-.8s3.7.3 5.8.8c2.1.5 3.6 1.3 4.6 2.3-.9.2-1.7.5-2.4.9-.8.5-1.4 1.1-1.9 1.9-.7 1-1.5 1.7-2.6 2.3-1.1.6-2.2.8-3.4.8zM6 17c-1.5 0-2.8-.5-3.9-1.6S.5 13 .5 11.5 1 8.7 2.1 7.6 4.5 6 6 6s2.8.5 3.9 1.6 1.6 2.4 1.6 3.9-.5 2.8-1.6 3.9S7.5 17 6 17zm32 0c-1.5 0-2.8-.5-3.9-1.6s-1.6-2.4-1.6-3.9.5-2.8 1.6-3.9S36.5 6 38 6s2.8.5 3.9 1.6 1.6 2.4 1.6 3.9-.5 2.8-1.6 3.9S39.5 17 38 17zm-16-6c-1.5 0-2.8-.5-3.9-1.6S16.5 7 16.5 5.5s.5-2.8 1.6-3.9S20.5 0 22 0s2.8.5 3.9 1.6 1.6 2.4 1.6 3.9-.5 2.8-1.6 3.9S23.5 11 22 11z\"></path>");
        }
    }
}
