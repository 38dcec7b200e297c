/*
 * Sort keys; Date is 0 and so the default.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum TransactionSortField
    {
        Date = 0,
        Balance = 1
    }
}
