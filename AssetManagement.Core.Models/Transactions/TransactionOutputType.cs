/*
 * Output script kinds numbered 1 to 4; SPENDWITNESS is 4 here but 3 in TransactionInputType.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum TransactionOutputType
    {
        PAYTOADDRESS = 1,
        PAYTOMULTISIG = 2,
        PAYTOWITNESS = 3,
        SPENDWITNESS = 4
    }
}
