/*
 * Wraps a list of advisor client transaction rows in a type derived from ModelBase.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Transactions
{
    public class AdvisorClientTransactionsModel:ModelBase
    {
        public List<AdvisorClientTransactionModel> AdvisorClientTransactions { get; set; }
    }
}
