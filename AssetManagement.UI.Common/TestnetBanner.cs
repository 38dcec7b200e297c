/*
 * Shows a centered warning line about using test BTC only when the IsTestnet parameter is true,
 * and otherwise renders nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class TestnetBanner : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // When IsTestnet is false, no frames are added, so the component leaves no element in
            // the DOM.
            if (IsTestnet)
            {
                builder.AddMarkupContent(0, "<div class=\"container\"><div class=\"row\"><div class=\"col-md-12\" style=\"display: flex; justify-content: center;\"><div style=\"color: #ffc30f;display: flex; justify-content: center;padding-bottom: 10px;\" class=\"material-text-style-item-name media-material-typography-scale-item-cell text-h6-galmeno text-h6-galmeno-fluid\" data-id=\"h6-fluid\">TESTNET - ONLY USE TEST BTC</div></div></div></div>");
            }
        }
        [Parameter]
        public bool IsTestnet { get; set; }
    }
}
