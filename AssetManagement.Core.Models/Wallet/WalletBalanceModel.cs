/*
 * Balance snapshot of one wallet at a block height and time, split into available, confirmed,
 * unconfirmed, immature and total amounts plus a pending-transaction amount.
 */
using AssetManagement.Core.Models;
using AssetManagement.Core.Models.Common;
using System;

namespace AssetManagement.Core.Models.Wallet
{
    public class WalletBalanceModel
    {
        public int WalletId { get; set; }
        public long BlockHeight { get; set; }
        public DateTime Timestamp { get; set; }

        public decimal Available { get; set; }
        public decimal Confirmed { get; set; }
        public decimal Unconfirmed { get; set; }
        public decimal Immature { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// Null while UsdRate is null. Otherwise it is Total times UsdRate rounded to two places.
        /// Example: Total 0.5 and rate 30000.123 give 15000.0615, which rounds to 15000.06.
        /// </summary>
        public decimal? TotalUsd { get => UsdRate == null ? null : Math.Round((decimal)UsdRate * this.Total, 2); }

        public decimal PendingTransactionBalanceBitcoin { get; set; }

        public decimal? UsdRate { get; set; }
    }
}
