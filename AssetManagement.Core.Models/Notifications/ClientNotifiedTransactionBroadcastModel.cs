/*
 * Extends the base notification with a transaction and an explorer URL; both start null despite
 * default! until assigned.
 */
using AssetManagement.Core.Models.Transactions;



namespace AssetManagement.Core.Models.Notifications
{
    public class ClientNotifiedTransactionBroadcastModel : UserNotificationBaseModel
    {
        public TransactionModel Transaction { get; set; } = default!;
        public string BlockstreamUrl { get; set; } = default!;

        public ClientNotifiedTransactionBroadcastModel()
        {
            
        }
    }
}
