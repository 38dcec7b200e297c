/*
 * Holds optional criteria for querying transactions. It offers single and list forms for spend
 * state and type, alongside advisor, client, id, cancellation and text filters. The static
 * PendingStates property supplies a fixed group of four spend states.
 */
using System;
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Transactions
{
    public class TransactionFilterModel
    {
        public static List<TransactionSpendState> PendingStates
        {
            get
            {
                // A new list is built on every read, so a caller that adds to or clears the
                // returned list changes no other caller's copy.
                List<TransactionSpendState> returnValues = new List<TransactionSpendState>();                
                returnValues.Add(TransactionSpendState.PendingAdvisorSignature);
                returnValues.Add(TransactionSpendState.PendingClientSignature);
                returnValues.Add(TransactionSpendState.PendingGalmeNoSignature);
                returnValues.Add(TransactionSpendState.PendingBroadcast);

                return returnValues;
            }
        }
        public bool? IncludeCancelled { get; set; }
        public int? Id { get; set; }
        public TransactionSpendState? SpendState { get; set; }
        public List<TransactionSpendState> SpendStates { get; set; }
        public TransactionType? Type { get; set; }
        public List<TransactionType> Types { get; set; }
        public string AdvisorUserId { get; set; }
        public string ClientUserId { get; set; }
        public string SearchText { get; set; }
        public TransactionFilterModel()
        {
            // Both lists start empty rather than null, so code can call Add or Count on them at
            // once.
            SpendStates = new List<TransactionSpendState>();
            Types = new List<TransactionType>();
        }

    }
}
