/*
 * Holds per-wallet fee totals with a derived pending amount. The file also defines a three-figure
 * fee totals type and a dated chart point with an amount and display text.
 */
using System;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorWalletFeesTotalsModel
    {
        public int WalletId { get; set; }
        public decimal TotalFeesBitcoin { get; set; }
        public decimal AccruedFeesBitcoin { get; set; }
        public decimal TotalFeesPendingBitcoin
        {
            get
            {
                 // The test is strictly greater than 0.0000055, so an accrued amount of 0.0000055
                 // or less counts as nothing pending. An amount of 0.00001 passes through
                 // unchanged, and 0.000005 becomes 0.
                 return AccruedFeesBitcoin > 0.000_005_50m ? AccruedFeesBitcoin : 0;
            }
        }

        /// <summary>
        /// Nullable, unlike the other totals, so a wallet may carry no processed figure at all.
        /// </summary>
        public decimal? TotalFeesProcessedBitcoin { get; set; }

        public decimal? TotalFeesProcessedUsd { get; set; }
    }
    public class AdvisorFeesTotalsModel
    {
        public decimal TotalFeesEarned { get; set; }
        public decimal TotalFeesPending { get; set; }
        public decimal TotalFeesProcessed { get; set; }

    }
    public class AdvisorFeesDashboardItemModel
    {
        public DateTime Timestamp { get; set; }
        public decimal ItemAmount { get; set; }
        public string ItemDisplay { get; set; }
    }
}
