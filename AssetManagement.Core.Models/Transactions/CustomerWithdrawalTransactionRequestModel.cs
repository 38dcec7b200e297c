/*
 * Models a withdrawal request from a customer wallet to a list of recipient rows, with mining and
 * custody fees added on top. The constructor seeds one empty row, and AddRecipient and
 * RemoveRecipient grow or shrink the list at its end. AddRecipient stops at MaxRecipients, and
 * Total is recomputed from the rows on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetManagement.Core.Models.Transactions
{
    public class CustomerWithdrawalTransactionRequestModel
    {
        public List<CustomerWithdrawalRecipientModal> Recipients { get; set; }
        public string SendAllAddress { get; set; }
        public decimal MiningFeeBitcoin { get; set; }
        public decimal CustodyFeesBitcoin { get; set; }

        public decimal Total
        {
            get
            {
                // Sums the bitcoin amount of every row plus both fees, and leaves the USD amounts
                // out. Rows of 0.5 and 0.25 with fees of 0.0001 and 0.002 give 0.7521.
                return Recipients.Sum(x => x.AmountToWithdrawBitcoin) + MiningFeeBitcoin + CustodyFeesBitcoin;
            }
        }
        public int IncludedInBlocks { get; set; }
        public bool SpendMaximum { get; set; } = false;

        /// <summary>
        /// Shared by every instance and read by AddRecipient on each call. With 3, a fourth call
        /// after three rows adds nothing.
        /// </summary>
        public static int MaxRecipients = 3;

        /// <summary>
        /// Defaults to the advisor as cosigner unless the caller sets another value.
        /// </summary>
        public WithdrawalTransactionCosignEntity CoSigningEntity { get; set; } = WithdrawalTransactionCosignEntity.Advisor;
        public CustomerWithdrawalTransactionRequestModel()
        {
            // Starts with one blank row, so Total on a new request equals the two fees alone.
            Recipients = new List<CustomerWithdrawalRecipientModal>();
            Recipients.Add(new CustomerWithdrawalRecipientModal());
        }

        public void AddRecipient()
        {
            // Adds a row only while the count is below MaxRecipients.
            if (Recipients.Count >= MaxRecipients) return;

            Recipients.Add(new CustomerWithdrawalRecipientModal());
        }
        public void RemoveRecipient()
        {
            // Removes the last row, and nothing keeps the final remaining row from being removed.
            // On an empty list the index is -1, and RemoveAt throws ArgumentOutOfRangeException.
            int recipientIndex = Recipients.Count - 1;
            Recipients.RemoveAt(recipientIndex);
        }
    }
    public class CustomerWithdrawalRecipientModal
    {
        public string DestinationAddress { get; set; }


        /// <summary>
        /// These range checks apply only when the model goes through DataAnnotations validation.
        /// The bitcoin amount must lie between 0.00000001 and 21000000 inclusive.
        /// </summary>
        [Range(0.00000001, 21000000, ErrorMessage = "Invalid Amount")]
        public decimal AmountToWithdrawBitcoin { get; set; }

        /// <summary>
        /// The USD amount has a floor of 0.01 under the same validation.
        /// </summary>
        [Range(0.01, 21000000, ErrorMessage = "Invalid Amount")]
        public decimal AmountToWithdrawUsd { get; set; }

    }
}
