/*
 * Two cancellation failure codes, 1 and 2; 0 matches neither.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum CancelTransactionValidationErrors
    {
        InvalidStateToCancel = 1,
        InvalidTypeToCancel = 2
    }
}
