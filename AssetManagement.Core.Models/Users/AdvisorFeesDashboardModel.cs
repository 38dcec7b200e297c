/*
 * Gathers an advisor's fee dashboard: the rate, thresholds, per-wallet fee totals, and three chart
 * series with their date labels. The totals are computed on each read by summing WalletTotals. The
 * bitcoin-and-dollar totals pair those sums with BtcUsdRate.Rate, so BtcUsdRate must be set before
 * they are read. The constructor makes every list empty, so the sums start at zero.
 */
using AssetManagement.Core.Models.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorFeesDashboardModel
    {

        public BtcUsdRateModel BtcUsdRate { get; set; }
        public BitcoinDollarAmountModel FeesProcessThreshold { get; set; }
        public BitcoinDollarAmountModel CurrentBlockFee { get; set; }

        public decimal DefaultFeePercent { get; set; }

        public DateTime? LastFeesProcessed { get; set; }
        public decimal? AverageFeeCharged { get; set; }

        public List<AdvisorWalletFeesTotalsModel> WalletTotals { get; set; }

        public decimal TotalFeesBitcoin
        {
            get
            {
                // Returns 0 when WalletTotals is empty, and throws when the list has been set to
                // null.
                return WalletTotals.Sum(x => x.TotalFeesBitcoin);
            }
        }

        public BitcoinDollarAmountModel AccruedFees
        {
            get
            {
                // Reads BtcUsdRate.Rate directly, so reading this while BtcUsdRate is null throws
                // NullReferenceException.
                return new BitcoinDollarAmountModel(WalletTotals.Sum(x => x.AccruedFeesBitcoin), BtcUsdRate.Rate);

            }
        }
        public BitcoinDollarAmountModel TotalFeesPending
        {
            get
            {
                // Sums each wallet's pending figure, which is zero for any wallet at or below the
                // per-wallet threshold. Wallets with 0.000004 and 0.00002 accrued give 0.00002.
                return new BitcoinDollarAmountModel(WalletTotals.Sum(x => x.TotalFeesPendingBitcoin), BtcUsdRate.Rate);
            }
        }

        public decimal? TotalFeesProcessedBitcoin
        {
            get
            {
                // Summing nullable decimals skips wallets with null and yields 0 rather than null
                // when none of them has a value.
                return WalletTotals.Sum(x => x.TotalFeesProcessedBitcoin) ;
            }
        }
        public decimal? TotalFeesProcessedUsd
        {
            get
            {
                // Nulls are skipped, then the total is rounded to two places. Values of 10.004,
                // 5.5 and null give 15.50.
                decimal? total = WalletTotals.Sum(x => x.TotalFeesProcessedUsd);
                if (total.HasValue)
                {

                    return decimal.Round(total.Value, 2);
                }
                return decimal.Zero;
            }
        }
        public List<AdvisorFeesDashboardItemModel> AccumulatedFeesChartData { get; set; }
        public List<AdvisorFeesDashboardItemModel> PendingFeesChartData { get; set; }
        public List<AdvisorFeesDashboardItemModel> PaidFeesChartData { get; set; }

        public List<DateTime> FeesChartLabels { get; set; }

        public AdvisorFeesDashboardModel()
        {
            WalletTotals = new List<AdvisorWalletFeesTotalsModel>();
            AccumulatedFeesChartData = new List<AdvisorFeesDashboardItemModel>();
            PendingFeesChartData = new List<AdvisorFeesDashboardItemModel>();
            PaidFeesChartData = new List<AdvisorFeesDashboardItemModel>();
            FeesChartLabels = new List<DateTime>();
        }
    }
}
