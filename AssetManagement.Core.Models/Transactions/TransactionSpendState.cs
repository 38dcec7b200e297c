/*
 * Transaction states, every member with a Description label. Values are not in declaration order:
 * 0 to 6 come first, then Cancelled at 100, then 7 to 16.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.Transactions
{
    public enum TransactionSpendState
    {
        [Description("Pending")]
        Pending = 0,
        [Description("Pending Client Signature")]
        PendingClientSignature = 1,
        [Description("Pending Advisor Signature")]
        PendingAdvisorSignature = 2,
        [Description("Pending GalmeNo Signature")]
        PendingGalmeNoSignature = 3,
        [Description("Pending Broadcast")]
        PendingBroadcast = 4,
        [Description("Pending Confirmations")]
        PendingBroadcastConfirmations = 5,
        [Description("Confirmed")]
        Confirmed = 6,
        /// <summary>
        /// Because Cancelled is 100, sorting or range checks by number place it after every
        /// later-declared state.
        /// </summary>
        [Description("Cancelled")]
        Cancelled = 100,
        // The broadcast lifecycle that live updates report (AppBase raises alerts on these).
        [Description("Creating")]
        Creating = 7,
        [Description("Created")]
        Created = 8,
        [Description("Signing")]
        Signing = 9,
        [Description("Signed")]
        Signed = 10,
        [Description("Broadcast")]
        Broadcast = 11,
        [Description("Failed To Broadcast")]
        FailedToBroadcast = 12,
        /// <summary>
        /// Confirmed1 to Confirmed3 (13 to 15) are distinct from Confirmed (6), although their
        /// labels share the word.
        /// </summary>
        [Description("Confirmed (1)")]
        Confirmed1 = 13,
        [Description("Confirmed (2)")]
        Confirmed2 = 14,
        [Description("Confirmed (3)")]
        Confirmed3 = 15,
        [Description("Failed To Get Confirmed")]
        FailedToGetConfirmed = 16,
    }
}
