/*
 * Broadcast failure codes numbered 1 to 3; 0 matches no member.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum BroadcastTransactionValidationErrors
    {
        TransactionNotFound = 1,
        UserNotClientsAdvisor = 2,
        IncorrectTransactionState = 3
    }
}
