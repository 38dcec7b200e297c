/*
 * Transaction kinds numbered 1 to 7, each with a Description label; 0 matches none.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.Transactions
{
    public enum TransactionType
    {
        [Description("Withdrawal")]
        Withdrawal = 1,
        [Description("Custody Fee")]
        CustodyFee = 2,
        [Description("Deposit")]
        Deposit = 3,
        [Description("Wallet Migration - New Client Key")]
        MigrateWalletToNewClientKey = 4,
        [Description("Wallet Migration - New Advisor")]
        MigrateWalletToNewAdvisorKey = 5,
        /// <summary>
        /// UnconfirmedDeposit (6) and UnconfirmedWithdrawal (7) are separate members from Deposit
        /// (3) and Withdrawal (1).
        /// </summary>
        [Description("Unconfirmed Deposit")]
        UnconfirmedDeposit = 6,
        [Description("Unconfirmed Withdrawal")]
        UnconfirmedWithdrawal = 7
    }
}
