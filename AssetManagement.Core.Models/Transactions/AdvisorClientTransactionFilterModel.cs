/*
 * Holds the criteria for listing an advisor's client transactions, optionally narrowed to a single
 * spend state.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public class AdvisorClientTransactionFilterModel
    {
        public string AdvisorUserId { get; set; }
        public TransactionSpendState? TransactionState { get; set; }

    }
}
