/*
 * Two origins, 1 and 2; 0 matches neither.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum TransactionOrigination
    {
        Internal = 1,
        External = 2
    }
}
