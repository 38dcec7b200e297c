/*
 * Renders the same transaction summary as TransactionDetails, but as row and col-md-* divs inside
 * one container, pairing a narrow amount column with a wide label or address column. Each BTC
 * figure for outputs, fees, mining fee and total is followed by a TransactionDetailsDollarValue
 * child, so the USD value, stored or live, is worked out there rather than here. The change block
 * needs a change output, and it shows the change address only with a signing key and device
 * confirmation only for hardware key sources. The explorer link needs an on-chain id and a
 * Broadcast or Confirmed state.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.Common.Interfaces.Utilities;
using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq;

namespace AssetManagement.UI.Common
{
    public class TransactionDetailsNew : ComponentBase
    {
        /// <summary>
        /// Nothing renders while this is null; each TransactionDetailsDollarValue child receives
        /// this same instance.
        /// </summary>
        [Parameter]
        public TransactionModel Transaction { get; set; }

        /// <summary>
        /// Unlike the table version, a null key here hides the change address row as well as device
        /// confirmation.
        /// </summary>
        [Parameter]
        public SigningKeyModel SigningKey { get; set; }

        public BtcUsdRateModel BtcUsdRate => CurrentBtcUsdRate.GetBtcUsdRate();

        [Inject]
        private IGetCurrentNetwork CurrentNetwork { get; set; }

        [Inject]
        private ICurrentBtcUsdRate CurrentBtcUsdRate { get; set; }

        /// <summary>
        /// Asks the network service on every access, and the switch has only a MainNet case, so any
        /// other BitcoinNetwork value gets the testnet path.
        /// </summary>
        public string BlockstreamUrl
        {
            get
            {
                var network = CurrentNetwork.GetNetwork();

                switch (network)
                {
                    case Core.Models.Blockchain.BitcoinNetwork.MainNet:
                        return @"https://blockstream.info/tx/" + Transaction.OnchainId;
                    default:
                        return @"https://blockstream.info/testnet/tx/" + Transaction.OnchainId;
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Empty output instead of a null dereference in the rows below.
            if (Transaction == null)
                return;

            // This container div stays open for every row and is closed by the final CloseElement.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-4");
            builder.AddMarkupContent(6, "<span class=\"header\">Created</span> ");
            // CreatedAtUtc is converted separately for each part: the date shows as day,
            // abbreviated month and two-digit year, and the time after " @ " as 24-hour hours and
            // minutes.
            builder.AddContent(7, Transaction.CreatedAtUtc.ToLocalTime().ToString("d MMM yy"));
            builder.AddMarkupContent(8, " @ ");
            builder.AddContent(9, Transaction.CreatedAtUtc.ToLocalTime().ToString("HH:mm"));
            builder.CloseElement();
            builder.AddMarkupContent(10, "\r\n            ");
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-md-8");
            builder.AddMarkupContent(13, "<span class=\"header\">Type</span> ");
            // Type and status share one column, each shown by its enum description and joined by "
            // - ".
            builder.AddContent(14, EnumExtensionMethods.GetEnumDescription(Transaction.Type));
            builder.AddContent(15, " - ");
            builder.AddContent(16, EnumExtensionMethods.GetEnumDescription(Transaction.SpendTransactionState));
            builder.CloseElement();
            builder.CloseElement();

            // One row per withdrawal output, and the same sequence numbers 17 to 31 are emitted on
            // every pass.
            foreach (var output in Transaction.WithdrawalOutputs)
            {
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "row");
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "col-md-4");
                builder.AddMarkupContent(21, "<span class=\"header\">Amount</span>\r\n                    ");
                builder.AddContent(22, output.Amount);
                builder.AddMarkupContent(23, "\r\n                    ");
                // The dollar value is handed to a child given the whole transaction and this
                // output's amount, so it can fall back to the live rate when the transaction has
                // no stored one.
                builder.OpenComponent<TransactionDetailsDollarValue>(24);
                builder.AddAttribute(25, "Transaction", Transaction);
                builder.AddAttribute(26, "Amount", output.Amount);
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(27, "\r\n                ");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "col-md-8");
                builder.AddMarkupContent(30, "<span class=\"header\">Address</span> ");
                builder.AddContent(31, output.Address);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Shown only for a positive fee; zero hides both the amount and the fee address.
            if (Transaction.GalmenoCustodyFeesBitcoin > 0m)
            {
                builder.OpenElement(32, "div");
                builder.AddAttribute(33, "class", "row");
                builder.OpenElement(34, "div");
                builder.AddAttribute(35, "class", "col-md-4");
                builder.AddMarkupContent(36, "<span class=\"header\">GalmeNo Fee Amount</span>\r\n                    ");
                builder.AddContent(37, Transaction.GalmenoCustodyFeesBitcoin);
                builder.AddMarkupContent(38, "\r\n                    ");
                builder.OpenComponent<TransactionDetailsDollarValue>(39);
                builder.AddAttribute(40, "Transaction", Transaction);
                builder.AddAttribute(41, "Amount", Transaction.GalmenoCustodyFeesBitcoin);
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(42, "\r\n                ");
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "col-md-8");
                builder.AddMarkupContent(45, "<span class=\"header\">GalmeNo Fee Address</span> ");
                builder.AddContent(46, Transaction.GalmenoFeesReceivingAddress);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Same rule for the advisor fee: only a positive amount shows its row.
            if (Transaction.AdvisorCustodyFeesBitcoin > 0m)
            {
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "row");
                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "class", "col-md-4");
                builder.AddMarkupContent(51, "<span class=\"header\">Advisor Fee Amount</span>\r\n                    ");
                builder.AddContent(52, Transaction.AdvisorCustodyFeesBitcoin);
                builder.AddMarkupContent(53, "\r\n                    ");
                builder.OpenComponent<TransactionDetailsDollarValue>(54);
                builder.AddAttribute(55, "Transaction", Transaction);
                builder.AddAttribute(56, "Amount", Transaction.AdvisorCustodyFeesBitcoin);
                builder.CloseComponent();
                builder.CloseElement();
                builder.AddMarkupContent(57, "\r\n                ");
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "col-md-8");
                builder.AddMarkupContent(60, "<span class=\"header\">Advisor Fee Address</span> ");
                builder.AddContent(61, Transaction.AdvisorFeesReceivingAddress);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Mining fee and total always render in one row, each with its own dollar child.
            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "row");
            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "col-md-4");
            builder.AddMarkupContent(66, "<span class=\"header\">Mining Fee</span> ");
            builder.AddContent(67, Transaction.MiningFee);
            builder.AddMarkupContent(68, "\r\n                ");
            builder.OpenComponent<TransactionDetailsDollarValue>(69);
            builder.AddAttribute(70, "Transaction", Transaction);
            builder.AddAttribute(71, "Amount", Transaction.MiningFee);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(72, "\r\n            ");
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "col-md-8");
            builder.AddMarkupContent(75, "<span class=\"header\">Total</span> ");
            builder.AddContent(76, Transaction.Total);
            builder.AddMarkupContent(77, "\r\n                ");
            builder.OpenComponent<TransactionDetailsDollarValue>(78);
            builder.AddAttribute(79, "Transaction", Transaction);
            builder.AddAttribute(80, "Amount", Transaction.Total);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            // The horizontal rule follows the totals whether or not a change block comes after it.
            builder.AddMarkupContent(81, "\r\n\r\n        <hr>");

            // Requires ChangeOutput, yet the amounts shown come from the model's Inputs and Change
            // properties.
            if (Transaction.ChangeOutput != null)
            {
                builder.OpenElement(82, "div");
                builder.AddAttribute(83, "class", "row");
                builder.OpenElement(84, "div");
                builder.AddAttribute(85, "class", "col-md-4");
                builder.AddMarkupContent(86, "<span class=\"header\">Inputs Spent</span>  ");
                // Summed from each input's Amount; an empty Inputs collection shows 0.
                builder.AddContent(87, Transaction.Inputs.Sum(input => input.Amount));
                builder.CloseElement();
                builder.AddMarkupContent(88, "\r\n                ");
                builder.OpenElement(89, "div");
                builder.AddAttribute(90, "class", "col-md-8");
                builder.AddMarkupContent(91, "<span class=\"header\">Change from inputs</span> ");
                builder.AddContent(92, Transaction.Change);
                builder.CloseElement();
                builder.CloseElement();

                // Without a signing key only the two amounts above are shown, not the change
                // address.
                if (SigningKey != null)
                {
                    builder.OpenElement(93, "div");
                    builder.AddAttribute(94, "class", "row");
                    builder.OpenElement(95, "div");
                    builder.AddAttribute(96, "class", "col-md-8");
                    builder.AddMarkupContent(97, "<span class=\"header\">Change Address</span>  ");
                    builder.AddContent(98, Transaction.ChangeAddress);
                    builder.CloseElement();
                    builder.AddMarkupContent(99, "\r\n                    ");
                    builder.OpenElement(100, "div");
                    builder.AddAttribute(101, "class", "col-md-4");
                    // Only Trezor or Ledger keys get the confirm component; any other source
                    // leaves this col-md-4 div empty.
                    if (SigningKey.SigningKeySource is SigningKeySourceType.Trezor or SigningKeySourceType.Ledger)
                    {
                        builder.OpenComponent<ConfirmAddressOnDevice>(102);
                        builder.AddAttribute(103, "SigningKey", SigningKey);
                        // The address checked on the device comes from ChangeOutput, while the one
                        // displayed is the model's ChangeAddress.
                        builder.AddAttribute(104, "Address", Transaction.ChangeOutput.ChangeAddress);
                        builder.CloseComponent();
                    }
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            // An id alone is not enough: other states that have an id show no link.
            if (Transaction.OnchainId != null
                && (Transaction.SpendTransactionState == TransactionSpendState.Broadcast
                    || Transaction.SpendTransactionState == TransactionSpendState.Confirmed))
            {
                builder.OpenElement(105, "div");
                builder.AddAttribute(106, "class", "row");
                builder.OpenElement(107, "div");
                builder.AddAttribute(108, "class", "col-md-12");
                // overflow-wrap:anywhere lets the long id break at any character instead of
                // widening the column.
                builder.AddMarkupContent(109, "<span class=\"header\" style=\"overflow: inherit;overflow-wrap:anywhere;\">Onchain Transaction Id</span>\r\n                    ");
                builder.OpenElement(110, "a");
                builder.AddAttribute(111, "target", "_blank");
                // Reads BlockstreamUrl, which calls the network service during this render.
                builder.AddAttribute(112, "href", BlockstreamUrl);
                builder.AddAttribute(113, "class", "text-anchor-data-table-galmeno");
                builder.AddAttribute(114, "style", "overflow: inherit;overflow-wrap:anywhere;");
                builder.AddContent(115, Transaction.OnchainId);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes the outer container opened at the start.
            builder.CloseElement();
        }
    }
}
