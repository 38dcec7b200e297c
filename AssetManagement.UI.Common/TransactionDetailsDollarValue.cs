/*
 * Renders a " - $" suffix with the dollar value of Amount, using the rate stored on the
 * transaction when it has one and otherwise the current rate from the injected service; with
 * neither rate available it renders nothing.
 */
using AssetManagement.Core.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.Transactions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AssetManagement.UI.Common
{
    public class TransactionDetailsDollarValue : ComponentBase
    {
        [Parameter]
        public TransactionModel Transaction { get; set; }

        [Parameter]
        public decimal Amount { get; set; }

        /// <summary>
        /// Queries the service on every read, so the fallback branch calls it twice, once for the
        /// null check and once for Rate.
        /// </summary>
        public BtcUsdRateModel BtcUsdRate => CurrentBtcUsdRate.GetBtcUsdRate();

        [Inject]
        private ICurrentBtcUsdRate CurrentBtcUsdRate { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Transaction is dereferenced without a null check, so the parent has to supply one.
            if (Transaction.UsdBtcRate.HasValue)
            {
                builder.OpenElement(0, "span");
                builder.AddContent(1, " - ");
                builder.AddMarkupContent(2, "<span>$</span>");
                builder.AddContent(3, decimal.Round(Amount * Transaction.UsdBtcRate.Value, 2));
                builder.CloseElement();
            }
            else if (BtcUsdRate != null)
            {
                builder.OpenElement(4, "span");
                builder.AddContent(5, " - ");
                builder.AddMarkupContent(6, "<span>$</span>");
                builder.AddContent(7, decimal.Round(Amount * BtcUsdRate.Rate, 2));
                builder.CloseElement();
            }
        }
    }
}
