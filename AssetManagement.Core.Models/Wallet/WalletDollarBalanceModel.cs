/*
 * Converts each amount in a WalletBalanceModel into a bitcoin/dollar pair at one USD rate. All six
 * pairs are built once, in the constructor.
 */
using System.Security.AccessControl;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.Models.Wallet
{
    public class WalletDollarBalanceModel
    {
        public BitcoinDollarAmountModel AvailableDollars { get; set; }
        public BitcoinDollarAmountModel ConfirmedDollars { get; set; }
        public BitcoinDollarAmountModel UnconfirmedDollars { get; set; }
        public BitcoinDollarAmountModel ImmatureDollars { get; set; }
        public BitcoinDollarAmountModel TotalDollars { get; set; }
        public BitcoinDollarAmountModel PendingTransactionDollars { get; set; }

        /// <summary>
        /// The amounts are read at construction, so later changes to balances are not reflected
        /// here. A null balances throws on the first read. The rate is a non-nullable decimal and
        /// goes to every pair unchanged, so unlike WalletBalanceModel.TotalUsd there is no
        /// null-rate case.
        /// </summary>
        public WalletDollarBalanceModel(WalletBalanceModel balances, decimal usdBtcRate)
        {
            AvailableDollars = new BitcoinDollarAmountModel(balances.Available, usdBtcRate);
            ConfirmedDollars = new BitcoinDollarAmountModel(balances.Confirmed, usdBtcRate);
            UnconfirmedDollars = new BitcoinDollarAmountModel(balances.Unconfirmed, usdBtcRate);
            ImmatureDollars = new BitcoinDollarAmountModel(balances.Immature, usdBtcRate);
            TotalDollars = new BitcoinDollarAmountModel(balances.Total, usdBtcRate);
            PendingTransactionDollars = new BitcoinDollarAmountModel(balances.PendingTransactionBalanceBitcoin, usdBtcRate);
        }
    }
}
