/*
 * Shapes for custody fee accounting: CustodyFeeModel records one fee against a wallet,
 * CustodyFeePaymentModel groups fees under one TransactionId, CustodyFeesTotalsModel summarizes
 * pending fees per wallet with two payout addresses and a mining fee estimate,
 * CustodyFeeFilterModel carries query criteria, and WalletFeesProcessModel carries a wallet's
 * client, advisor, fee percentage and balance. A fee points to its payment through
 * CustodyFeePaymentId and Payment, while a payment lists its fees in CustodyFees and brackets them
 * by start and end ids.
 */
namespace AssetManagement.Core.Models.CustodyFees
{
    public class CustodyFeeModel
    {
        public int Id { get;  set; }
        public string ClientUserId { get; set; }
        public string AdvisorUserId { get;  set; }
        public string ReferringAdvisorUserId { get; set; }
        public CustodyFeeRecipient FeeRecipient { get; set; }
        public int WalletId { get;  set; }
        public int WalletBackgroundProcessId { get; set; }
        public DateTime Timestamp { get; set; }
        public decimal FeeAmountBitcoin { get; set; }
        public decimal FeePercentage { get;  set; }
        public decimal WalletBalanceBitcoin { get; set; }
        /// <summary>
        /// Null while the fee has no payment record; Payment is the matching object.
        /// </summary>
        public int? CustodyFeePaymentId { get; set; }
        public virtual CustodyFeePaymentModel? Payment { get; set; }
    }


    public class CustodyFeeFilterModel
    {
        /// <summary>
        /// Every criterion is nullable so each one can be left unset.
        /// </summary>
        public string? NameOrEmail { get; set; }
        public int? ClientPublicId { get; set; }
        public string? AdvisorUserId { get; set; }
        public string? ClientUserId { get; set; }
        public CustodyFeeRecipient? FeeRecipient { get; set; }
        public bool? IsFeePaid { get; set; }
        public int? WalletId { get; set; }
        public bool? WalletIsCurrent { get; set; }
        public int? BatchStartId { get; set; }
        public int? BatchEndId { get; set; }
    }

    public class CustodyFeesTotalsModel
    {
        public int WalletId { get; set; }
        public string ClientUserId { get; set; } = default!;
        public int ClientPublicId { get; set; }
        public string ClientFirstname { get; set; } = default!;
        public string ClientLastname { get; set; } = default!;
        public string ClientEmail { get; set; } = default!;
        public decimal PendingFeesBitcoin { get; set; }
        public decimal PendingAdvisorFeesBitcoin { get; set; }
        public decimal PendingGalmenoFeesBitcoin { get; set; }
        /// <summary>
        /// Start and end ids are held separately for each of the two fee recipients.
        /// </summary>
        public int AdvisorFeesBatchStartId { get; set; }
        public int AdvisorFeesBatchEndId { get; set; }
        public int GalmenoFeesBatchStartId { get; set; }
        public int GalmenoFeesBatchEndId { get; set; }

        public string AdvisorFeesAddress { get; set; } = default!;
        public string GalmeNoFeesAddress { get; set; } = default!;

        /// <summary>
        /// Here default! on value types simply gives 0 and false.
        /// </summary>
        public decimal MiningFeeEstimateBitcoin { get; set; } = default!;
        public bool WalletHasSufficientBalance { get; set; } = default!;

    }



    public class CustodyFeePaymentModel
    {
        public int Id { get; set; }
        public CustodyFeePaymentState State { get; set; }
        public DateTime Timestamp { get; set; }
        public int WalletId { get; set; }
        public string ClientUserId { get; set; } = default!;
        public string AdvisorUserId { get; set; } = default!;
        public int TransactionId { get; set; }
        public string AdvisorFeesAddress { get; set; } = default!;
        public string GalmeNoFeesAddress { get; set; } = default!;
        public decimal PaymentAmountBitcoin { get; set; }

        public List<CustodyFeeModel> CustodyFees { get; set; } = default!;
        public int BatchStartId { get; set; }
        public int BatchEndId { get; set; }
        /// <summary>
        /// These per-recipient bounds are nullable, unlike BatchStartId and BatchEndId, so either
        /// recipient's range can be left unset.
        /// </summary>
        public Nullable<int> AdvisorCustodyFeeBatchStartId { get; set; }
        public Nullable<int> AdvisorCustodyFeeBatchEndId { get; set; }
        public Nullable<int> GalmenoCustodyFeeBatchStartId { get; set; }
        public Nullable<int> GalmenoCustodyFeeBatchEndId { get; set; }
        /// <summary>
        /// Nullable so a payment can exist without a recorded dollar rate.
        /// </summary>
        public decimal? TransactionBtcUsdRate { get; set; }

        /// <summary>
        /// Starts CustodyFees empty so fees can be added without a null check; the string members
        /// still start null despite default!.
        /// </summary>
        public CustodyFeePaymentModel()
        {
            CustodyFees = new List<CustodyFeeModel>();
        }
    }

    public class WalletFeesProcessModel
    {
        public int WalletId { get; set; }
        public string ClientUserId { get; set; } = default!;
        public string AdvisorUserId { get; set; } = default!;
        public decimal AdvisorManagementFeePercent { get; set; }
        public decimal WalletBalanceBitcoin { get; set; }
        public DateTime WalletBalanceUpdatedTimestamp { get; set; }
    }


}
