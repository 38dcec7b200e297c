/*
 * Holds a single count of transactions.
 */
namespace AssetManagement.Core.Models.Users
{
    public class AdvisorPendingTransctionsTotalsModel
    {
        public int TransactionCount { get; set; }
    }
}
