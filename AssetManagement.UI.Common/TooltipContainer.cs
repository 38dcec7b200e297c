/*
 * Renders the info icon from constant markup and puts the caller's Text inside a nested content
 * div, so only that text changes between renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    /// <summary>
    /// A wrapper of class tooltip-galmeno holding an info icon and a hidden content div; showing
    /// the content on hover is left to styling outside this component.
    /// </summary>
    public class TooltipContainer : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers 0 to 6 are fixed literals, which lets the renderer diff
            // successive renders by position.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "tooltip-galmeno");
            // The icon markup ends with a space and a line break, which are kept as literal
            // whitespace text after the svg.
            builder.AddMarkupContent(2, "<svg class=\"icon\" height=\"48\" width=\"48\" xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 48 48\"><path d=\"M24.1 38c.6 0 1.2-.2 1.7-.6.5-.5.6-1 .6-1.6s-.2-1.2-.6-1.6-1-.6-1.7-.6-1.2.2-1.7.6c-.5.5-.6 1-.6 1.6s.2 1.2.6 1.6 1 .6 1.7.6zm0-24.8c1.3 0 2.4.4 3.4 1.1.8.7 1.2 1.7 1.2 2.9s-.2 1.6-.7 2.4c-.5.8-1.3 1.7-2.4 2.5-1.1 1-1.9 1.9-2.5 2.9s-1 1.9-1 2.8.1.8.5 1.1.7.4 1.2.4.8-.1 1.2-.5.5-.7.6-1.2c.1-.8.4-1.6.8-2.2s1.1-1.3 1.9-2c1.2-1 2-2 2.6-3 .5-1 .8-2.2.8-3.4 0-2.2-.7-3.8-2-5-1.4-1.3-3.2-1.9-5.5-1.9s-2.9.2-4.2 1-2.3 1.4-3.1 2.6c-.4.5-.5.8-.4 1.3s.2.8.6 1.1c.5.4 1 .5 1.4.2s1-.4 1.2-.8c.5-.7 1.2-1.3 1.9-1.7.7-.4 1.6-.6 2.5-.6H24zM24 48.1c-3.4 0-6.5-.6-9.5-1.8-2.9-1.2-5.5-2.9-7.6-5-2.2-2.2-3.8-4.7-5-7.7S0 27.5 0 24.1s.6-6.5 1.9-9.5c1.2-2.9 2.9-5.5 5-7.6 2.2-2.2 4.7-3.8 7.6-5S20.5.1 24 .1s6.5.6 9.4 1.9c2.9 1.2 5.5 2.9 7.6 5 2.2 2.2 3.8 4.7 5.2 7.6 1.3 2.9 1.9 6 1.9 9.5s-.6 6.6-1.9 9.5c-1.2 2.9-3 5.5-5.2 7.7s-4.7 3.8-7.7 5c-2.9 1.2-6 1.8-9.4 1.8h.1zm0-3.6c5.6 0 10.4-2 14.4-6s6-8.8 6-14.4-2-10.4-6-14.4S29.6 3.6 24 3.6s-10.6 2-14.5 6S3.6 18.4 3.6 24s1.9 10.4 5.9 14.4 8.8 6 14.5 6z\"></path></svg> \r\n    ");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "tooltip-content-galmeno");
            builder.AddAttribute(5, "data-text-align", "left");
            // AddContent treats Text as plain text and HTML-encodes it, so any markup in it is
            // shown literally rather than parsed.
            builder.AddContent(6, Text);
            builder.CloseElement();

            // Closes the outer tooltip-galmeno div; the inner close above must come first so that
            // the content div stays nested inside it.
            builder.CloseElement();
        }

        [Parameter]
        public string Text { get; set; }
    }
}
