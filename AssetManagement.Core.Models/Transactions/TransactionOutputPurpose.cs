/*
 * Output roles numbered 1 to 6; withdrawal, migration, fee and change outputs each get their own
 * value.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public enum TransactionOutputPurpose
    {
        Withdrawal = 1,
        MigrateToNewClientKey = 2,
        MigrateToNewAdvisor = 3,
        AdvisorCustodyFee = 4,
        GalmenoCustodyFee = 5,
        Change = 6
    }
}
