/*
 * Represents one row of a transaction history, with amounts, state, running balance and an
 * optional attached transaction. BalanceChangedAmountUsd converts the bitcoin change to dollars on
 * every read. It takes the rate from the attached transaction first and falls back to the row's
 * own UsdBtcRate.
 */
using System;

using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.Transactions
{
    public class TransactionListItemModel
    {

        public int? TransactionId { get; set; }
        public string OnchainTransactionId { get; set; }
        public long? BlockHeight { get; set; }
        public DateTime? Timestamp { get; set; }

        public TransactionType Type { get; set; }
        public TransactionOrigination Originated { get; set; }

        public decimal Amount { get; set; }
        public decimal? UsdBtcRate { get; set; }
        public decimal BalanceChangedAmountBtc { get; set; }
        public decimal? BalanceChangedAmountUsd
        {
            get
            {
                // The attached transaction's rate wins even when the row has its own rate. With
                // neither rate present the result is null.
                if (Transaction!=null && Transaction.UsdBtcRate != null)
                {
                    if (BalanceChangedAmountBtc < 0)
                    {
                        // Negates an outflow so the dollar figure is the size of the change
                        // without its sign. A rate of 30000 and a change of -0.0015 give 45.00.
                        return decimal.Round(Transaction.UsdBtcRate.Value * (BalanceChangedAmountBtc * -1), 2);
                    }
                    else
                    {
                        // decimal.Round to two places sends midpoints to the even digit, so 12.345
                        // becomes 12.34.
                        return decimal.Round(Transaction.UsdBtcRate.Value * BalanceChangedAmountBtc, 2);
                    }
                }
                else if (UsdBtcRate.HasValue)
                {
                    if (BalanceChangedAmountBtc < 0)
                    {
                        // Applies the same rule using the row's own rate. A rate of 20000 and a
                        // change of 0.00123 give 24.60.
                        return decimal.Round(UsdBtcRate.Value * (BalanceChangedAmountBtc * -1), 2);
                    }
                    else
                    {
                        return decimal.Round(UsdBtcRate.Value * BalanceChangedAmountBtc, 2);
                    }
                }
                return null;
            }
        }

        public TransactionSpendState State { get; set; }

        public decimal AccumulatedBalance { get; set; }

        /// <summary>
        /// Left out of System.Text.Json output while null, so rows without an attached transaction
        /// serialize without this field.
        /// </summary>
        [JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault)]
        public TransactionModel Transaction { get; set; }
    }
}
