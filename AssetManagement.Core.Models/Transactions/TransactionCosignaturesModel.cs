/*
 * Groups the input signatures gathered for one transaction under that transaction's id.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Transactions
{
    public class TransactionCosignaturesModel
    {
        public int TransactionId { get; set; }
        public List<TransactionInputSignatureModel> Signatures { get; set; }
    }
}
