/*
 * Input spend kinds numbered 1 to 3; 0 matches none.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum TransactionInputType
    {
        SPENDMULTISIG = 1,
        SPENDP2SHWITNESS = 2,
        SPENDWITNESS = 3
    }
}
