using System.ComponentModel;

namespace AssetManagement.Core.Models.Transactions
{
    /// <summary>
    /// Cancelled is 100, not 7. Any range check such as state &gt;= PendingBroadcast therefore also
    /// includes Cancelled.
    /// </summary>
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
        [Description("Cancelled")]
        Cancelled = 100,
    }
}
