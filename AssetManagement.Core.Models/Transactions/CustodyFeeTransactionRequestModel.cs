/*
 * Carries the inputs for a custody fee payment from one wallet. These are the payment amount and
 * mining fee in bitcoin, a target block count, two optional pairs of batch start and end ids, and
 * the transaction once it is attached.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public class CustodyFeeTransactionRequestModel
    {
        public int WalletId { get; set; }
        public decimal PaymentAmountBitcoin { get; set; }
        public decimal MiningFeeBitcoin { get; set; }

        public int? AdvisorCustodyFeeBatchStartId { get; set; }
        public int? AdvisorCustodyFeeBatchEndId { get; set; }

        public int? GalmenoCustodyFeeBatchStartId { get; set; }
        public int? GalmenoCustodyFeeBatchEndId { get; set; }
        public int IncludedInBlocks { get; set; }

        public TransactionModel Transaction { get; set; }
    }
}
