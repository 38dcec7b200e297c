/*
 * Declares an empty request type for moving to a new advisor, and it carries no data.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public class MigrateToNewAdvisorTransactionRequestModel
    {
    }
}
