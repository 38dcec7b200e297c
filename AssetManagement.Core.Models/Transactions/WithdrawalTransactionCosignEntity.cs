/*
 * Cosign parties, 1 and 2; 0 matches neither.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum WithdrawalTransactionCosignEntity
    {
        Advisor = 1,
        System = 2
    }
}
