/*
 * Reports a broadcast attempt as a success flag, an on-chain id and a list of error messages.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Transactions
{
    public class TransactionBroadcastResponseModel
    {
        public bool Success { get; set; }
        public string OnchainTransactionId { get; set; }

        public List<string> Errors { get; set; }

        public TransactionBroadcastResponseModel() 
        { 
            // Starting with an empty list lets callers add errors without a null check. Success
            // stays false until it is set.
            Errors= new List<string>();
        }
    }
}
