/*
 * Builds, by hand with RenderTreeBuilder, a read-only two-column table describing one
 * TransactionModel. Rows come in a fixed order: type, local creation time and status; an amount
 * row and an address row for each withdrawal output; custody fee rows only when those fees are
 * positive; mining fee and total; a change section only when a change output exists; and an
 * explorer link only when an on-chain id exists. Transaction and SigningKey come from the parent
 * component. The injected network service only decides which explorer path BlockstreamUrl builds.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.Common.Services.Utilities;
using AssetManagement.Core.Models.Blockchain;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq;

namespace AssetManagement.UI.Common
{
    public class TransactionDetails : ComponentBase
    {
        /// <summary>
        /// Nothing renders while this is null, and every row below reads from it.
        /// </summary>
        [Parameter]
        public TransactionModel Transaction { get; set; }

        /// <summary>
        /// Optional: when null, the change section still shows its amounts and the change address
        /// but offers no on-device confirmation.
        /// </summary>
        [Parameter]
        public SigningKeyModel SigningKey { get; set; }

        /// <summary>
        /// Read only through BlockstreamUrl, so it is called only when an on-chain id row is
        /// rendered.
        /// </summary>
        [Inject]
        private IGetCurrentNetwork CurrentNetwork { get; set; }

        /// <summary>
        /// MainNet gets the main explorer path and every other network the testnet one. A null
        /// OnchainId yields the bare prefix, but the link is only rendered when the id is non-null.
        /// </summary>
        public string BlockstreamUrl => (CurrentNetwork.GetNetwork() == BitcoinNetwork.MainNet ? @"https://blockstream.info/tx/" : @"https://blockstream.info/testnet/tx/") + Transaction.OnchainId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning before any frame is emitted leaves the component empty instead of
            // dereferencing a null model in the rows below.
            if (Transaction == null)
                return;

            // Converted once so the Created row shows the creation instant in the time zone of the
            // process doing the rendering rather than in UTC.
            var createdLocal = Transaction.CreatedAtUtc.ToLocalTime();

            // The table and tbody opened here stay open through every row and are closed by the
            // last two CloseElement calls, so any new row must be added before those.
            builder.OpenElement(0, "table");
            builder.AddAttribute(1, "class", "content-table-galmeno d-flex justify-content-center");
            builder.OpenElement(2, "tbody");

            builder.OpenElement(3, "tr");
            // The header cell and the whitespace after it go out as one raw markup frame; only the
            // value cell is built as an element.
            builder.AddMarkupContent(4, "<th scope=\"row\"> Type: </th>\r\n                ");
            builder.OpenElement(5, "td");
            // Shows the text GetEnumDescription resolves for the enum value rather than the member
            // name.
            builder.AddContent(6, EnumExtensionMethods.GetEnumDescription(Transaction.Type));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(7, "\r\n            ");

            builder.OpenElement(8, "tr");
            builder.AddMarkupContent(9, "<th scope=\"row\"> Created: </th>\r\n                ");
            builder.OpenElement(10, "td");
            // The format gives the day without a leading zero, the abbreviated month name from the
            // current culture, a two-digit year and 24-hour time.
            builder.AddContent(11, createdLocal.ToString("d MMM yy HH:mm"));
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(12, "\r\n            ");

            builder.OpenElement(13, "tr");
            builder.AddMarkupContent(14, "<th scope=\"row\"> Status: </th>\r\n                ");
            builder.OpenElement(15, "td");
            builder.AddContent(16, EnumExtensionMethods.GetEnumDescription(Transaction.SpendTransactionState));
            builder.CloseElement();
            builder.CloseElement();

            // Each output adds an amount row and an address row, and the same sequence numbers 17
            // to 29 are emitted on every pass.
            foreach (var output in Transaction.WithdrawalOutputs)
            {
                builder.OpenElement(17, "tr");
                builder.AddMarkupContent(18, "<th scope=\"row\"> Send Amount: </th>\r\n                    ");
                builder.OpenElement(19, "td");
                builder.AddContent(20, output.Amount);
                // The dollar figure appears only when the transaction carries its own rate; no
                // live rate is consulted in this component.
                if (Transaction.UsdBtcRate.HasValue)
                {
                    builder.OpenElement(21, "span");
                    builder.AddContent(22, " - ");
                    builder.AddMarkupContent(23, "<span>$</span>");
                    // decimal.Round defaults to banker's rounding: 0.5 BTC at a rate of 20.25
                    // gives 10.125, shown as 10.12, while 0.015 at 43210.55 gives 648.15825, shown
                    // as 648.16.
                    builder.AddContent(24, decimal.Round(output.Amount * Transaction.UsdBtcRate.Value, 2));
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(25, "\r\n                ");

                builder.OpenElement(26, "tr");
                builder.AddMarkupContent(27, "<th scope=\"row\"> Send Address: </th>\r\n                    ");
                builder.OpenElement(28, "td");
                builder.AddContent(29, output.Address);
                builder.CloseElement();
                builder.CloseElement();
            }

            // A fee of zero or less hides both the fee amount row and its receiving address row.
            if (Transaction.GalmenoCustodyFeesBitcoin > 0m)
            {
                builder.OpenElement(30, "tr");
                builder.AddMarkupContent(31, "<th scope=\"row\"> GalmeNo Fees: </th>\r\n                    ");
                builder.OpenElement(32, "td");
                builder.AddContent(33, Transaction.GalmenoCustodyFeesBitcoin);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(34, "\r\n                ");

                builder.OpenElement(35, "tr");
                builder.AddMarkupContent(36, "<th scope=\"row\"> Address: </th>\r\n                    ");
                builder.OpenElement(37, "td");
                builder.AddContent(38, Transaction.GalmenoFeesReceivingAddress);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Same rule as the other custody fee: only a positive advisor fee shows its amount and
            // address rows.
            if (Transaction.AdvisorCustodyFeesBitcoin > 0m)
            {
                builder.OpenElement(39, "tr");
                builder.AddMarkupContent(40, "<th scope=\"row\"> Advisor Fees: </th>\r\n                    ");
                builder.OpenElement(41, "td");
                builder.AddContent(42, Transaction.AdvisorCustodyFeesBitcoin);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(43, "\r\n                ");

                builder.OpenElement(44, "tr");
                builder.AddMarkupContent(45, "<th scope=\"row\"> Address: </th>\r\n                    ");
                builder.OpenElement(46, "td");
                builder.AddContent(47, Transaction.AdvisorFeesReceivingAddress);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Mining fee and total always render, after any fee rows, and without a dollar figure.
            builder.OpenElement(48, "tr");
            builder.AddMarkupContent(49, "<th scope=\"row\"> Mining Fee: </th>\r\n                ");
            builder.OpenElement(50, "td");
            builder.AddContent(51, Transaction.MiningFee);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(52, "\r\n            ");

            builder.OpenElement(53, "tr");
            builder.AddMarkupContent(54, "<th scope=\"row\"> Total: </th>\r\n                ");
            builder.OpenElement(55, "td");
            builder.AddContent(56, Transaction.Total);
            builder.CloseElement();
            builder.CloseElement();

            // The change section depends on ChangeOutput alone; its first row gets a top border to
            // set it apart from the totals above.
            if (Transaction.ChangeOutput != null)
            {
                builder.OpenElement(57, "tr");
                builder.AddAttribute(58, "style", "border-top:solid 1px;padding-top: 5px; padding-bottom: 5px;");
                builder.AddMarkupContent(59, "<th scope=\"row\"> Inputs Spent: </th>\r\n                    ");
                builder.OpenElement(60, "td");
                // Inputs spent is summed here from each input's Amount rather than read from the
                // model; an empty Inputs collection shows 0.
                builder.AddContent(61, Transaction.Inputs.Sum(input => input.Amount));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(62, "\r\n                ");

                builder.OpenElement(63, "tr");
                builder.AddMarkupContent(64, "<th scope=\"row\"> Change From Inputs: </th>\r\n                    ");
                builder.OpenElement(65, "td");
                builder.AddContent(66, Transaction.Change);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(67, "\r\n                ");

                builder.OpenElement(68, "tr");
                builder.OpenElement(69, "td");
                builder.AddAttribute(70, "colspan", "2");
                // A full-width cell with no header holds the change address, directly under the
                // change amount.
                builder.AddContent(71, Transaction.ChangeAddress);
                builder.CloseElement();
                builder.CloseElement();

                // Device confirmation is offered for any non-null key, whatever its source type.
                if (SigningKey != null)
                {
                    builder.OpenElement(72, "tr");
                    builder.OpenElement(73, "td");
                    builder.AddAttribute(74, "colspan", "2");
                    builder.OpenComponent<ConfirmAddressOnDevice>(75);
                    builder.AddAttribute(76, "SigningKey", SigningKey);
                    // The address sent to the device check is read from ChangeOutput, while the
                    // row above displays the model's ChangeAddress property.
                    builder.AddAttribute(77, "Address", Transaction.ChangeOutput.ChangeAddress);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            // The static header row is emitted only together with the link, so both appear or
            // neither does.
            if (Transaction.OnchainId != null)
            {
                builder.AddMarkupContent(78, "<tr><th scope=\"row\" colspan=\"2\">\r\n                        Onchain Transaction Id\r\n                    </th></tr>\r\n                ");
                builder.OpenElement(79, "tr");
                builder.OpenElement(80, "td");
                builder.AddAttribute(81, "colspan", "2");
                builder.OpenElement(82, "a");
                builder.AddAttribute(83, "target", "_blank");
                // BlockstreamUrl is evaluated during render, so the network service is asked again
                // each time this row renders.
                builder.AddAttribute(84, "href", BlockstreamUrl);
                builder.AddAttribute(85, "class", "text-anchor-data-table-galmeno");
                builder.AddContent(86, Transaction.OnchainId);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Closes tbody, then table, matching the two elements opened at the top.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
