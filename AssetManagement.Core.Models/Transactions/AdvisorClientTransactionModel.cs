/*
 * Pairs one transaction with a client's name, email and public id.
 */
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.Models.Transactions
{
    public class AdvisorClientTransactionModel
    {
        public TransactionModel Transaction { get; set; }
        public string  ClientName { get; set; }

        public string ClientEmail { get; set; }

        public int ClientPublicId { get; set; }
      

    }
}
