/*
 * Shows a centred Bootstrap spinner in place of its child content while IsLoading is true, and the
 * child content otherwise.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class SpinnerContainerComponent : ComponentBase
    {
        [Parameter] public bool IsLoading { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The two branches use different sequence numbers, so toggling IsLoading swaps the
            // markup rather than patching it.
            if (IsLoading)
            {
                builder.AddMarkupContent(0, "<div class=\"d-flex justify-content-center\"><div class=\"spinner-border\" role=\"status\"></div></div>");
            }
            else
            {
                builder.AddContent(1, ChildContent);
            }
        }
    }

}
