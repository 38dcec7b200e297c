/*
 * Headline figures for an advisor: client holdings, fees earned and fees pending, each as a
 * bitcoin/dollar pair, plus a count of pending withdrawals.
 */
using AssetManagement.Core.Models.Common;
using System.Security.Cryptography.X509Certificates;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorPrimaryDashboardModel
    {
        public BitcoinDollarAmountModel ClientBitcoinHoldings { get; set; }
        public BitcoinDollarAmountModel TotalFeesEarned { get; set; }
        public BitcoinDollarAmountModel TotalFeesPending { get; set; }
        public int PendingWithdrawalsCount { get; set; }
    }
}
