/*
 * Models a wallet transaction as a list of inputs and a list of purpose-tagged outputs. Withdrawal
 * amount, custody fees, total and change are recomputed from Outputs and Inputs on every read
 * rather than stored. Lookups of a single output by purpose use SingleOrDefault, so they return
 * null or an empty string when no output has that purpose and throw when more than one does. The
 * ordered views sort copies without changing the lists. GetSecurityHash concatenates key fields of
 * the transaction and of its inputs and outputs into one string.
 */
using AssetManagement.Core.Models.CustodyFees;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Wallet;
using AssetManagement.Core.UnitConversions;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace AssetManagement.Core.Models.Transactions
{
    public class TransactionModel : ModelBase
    {
        /// <summary>
        /// Not derived from Inputs or Outputs; it changes only through SetBalanceChangedBtc and
        /// stays zero until that is called.
        /// </summary>
        private decimal _balanceChangedBtc;

        public int Id { get; set; }

        public long? BlockHeight { get; set; }

        public string OnchainId { get; set; }

        public DateTime CreatedAtUtc { get; set; }

        public DateTime? CoSignedAtUtc { get; set; }

        public DateTime? BroadcastAtUtc { get; set; }

        public DateTime? DetectedInBlockAtUtc { get; set; }

        public string UserId { get; set; }

        public int WalletId { get; set; }

        public bool SendMaximum { get; set; }

        /// <summary>
        /// Builds a new list on each read, so adding to the returned list does not change Outputs.
        /// </summary>
        public List<TransactionOutputModel> WithdrawalOutputs
        {
            get
            {
                return Outputs.Where(x => x.Purpose == TransactionOutputPurpose.Withdrawal).ToList();
            }
        }

        /// <summary>
        /// Sums only Withdrawal outputs and is zero when there are none. Change, custody fee and
        /// migration outputs are excluded.
        /// </summary>
        public decimal Amount
        {
            get
            {
                return Outputs
                    .Where(x => x.Purpose == TransactionOutputPurpose.Withdrawal)
                    .Sum(x => x.Amount);
            }
        }

        /// <summary>
        /// Null when no rate is set; otherwise Amount times the rate, so 0.5 at a rate of 60000
        /// gives 30000.
        /// </summary>
        public decimal? AmountUSD
        {
            get
            {
                return UsdBtcRate != null ? Amount * (decimal)UsdBtcRate : null;
            }
        }

        /// <summary>
        /// Amount plus both custody fees plus MiningFee. Change subtracts this total from the sum
        /// of the inputs.
        /// </summary>
        public decimal Total
        {
            get
            {
                return Amount + CustodyFeesBitcoin + MiningFee;
            }
        }

        public decimal MiningFee { get; set; }

        public void SetBalanceChangedBtc(decimal balanceChangedBtc)
        {
            _balanceChangedBtc = balanceChangedBtc;
        }

        public decimal BalanceChangedBtc { get => _balanceChangedBtc; }

        public string AdvisorFeesReceivingAddress
        {
            get
            {
                // SingleOrDefault throws InvalidOperationException if two outputs share this
                // purpose; when there is none, the result is an empty string.
                var advisorOutput = Outputs.SingleOrDefault(x => x.Purpose == TransactionOutputPurpose.AdvisorCustodyFee);
                if (advisorOutput == null)
                {
                    return string.Empty;
                }
                return advisorOutput.Address;
            }
        }

        public string GalmenoFeesReceivingAddress
        {
            get
            {
                var galmenoOutput = Outputs.SingleOrDefault(x => x.Purpose == TransactionOutputPurpose.GalmenoCustodyFee);
                if (galmenoOutput == null)
                {
                    return string.Empty;
                }
                return galmenoOutput.Address;
            }
        }

        public int EsitmatedTransactionSize { get; set; }

        public decimal FeeSatsPerByte { get; set; }

        /// <summary>
        /// Returns the output object itself, or null when there is no change output. ChangeAddress
        /// returns an empty string in that case instead.
        /// </summary>
        public TransactionOutputModel ChangeOutput
        {
            get
            {
                return Outputs.SingleOrDefault(x => x.Purpose == TransactionOutputPurpose.Change);
            }
        }

        public string ChangeAddress
        {
            get
            {
                var changeOutput = Outputs.SingleOrDefault(x => x.Purpose == TransactionOutputPurpose.Change);
                if (changeOutput == null)
                {
                    return string.Empty;
                }
                return changeOutput.Address;
            }
        }

        public string MigrationNewClientKeyWalletAddress
        {
            get
            {
                var migrationOutput = Outputs.SingleOrDefault(x => x.Purpose == TransactionOutputPurpose.MigrateToNewClientKey);
                if (migrationOutput == null)
                {
                    return string.Empty;
                }
                return migrationOutput.Address;
            }
        }

        public string MigrationChangeAdvisorWalletAddress
        {
            get
            {
                var migrationOutput = Outputs.SingleOrDefault(x => x.Purpose == TransactionOutputPurpose.MigrateToNewAdvisor);
                if (migrationOutput == null)
                {
                    return string.Empty;
                }
                return migrationOutput.Address;
            }
        }

        /// <summary>
        /// Removes the single Change output if there is one and does nothing otherwise. Outputs
        /// flagged IsChange under another purpose stay in the list.
        /// </summary>
        public void ClearChangeOutput()
        {
            var changeOutput = Outputs.SingleOrDefault(x => x.Purpose == TransactionOutputPurpose.Change);
            if (changeOutput != null)
            {
                Outputs.Remove(changeOutput);
            }
        }

        /// <summary>
        /// The sum of the inputs minus Total. For example, inputs of 1.0 against 0.7 withdrawn,
        /// 0.01 in custody fees and a 0.0002 mining fee give 0.2898. The value is not clamped, so
        /// it goes negative when the inputs fall short, and it is computed even when no Change
        /// output exists.
        /// </summary>
        public decimal Change
        {
            get
            {
                var totalInputs = Inputs.Sum(x => x.Amount);
                return totalInputs - Total;
            }
        }

        public decimal CustodyFeesBitcoin
        {
            get
            {
                return AdvisorCustodyFeesBitcoin + GalmenoCustodyFeesBitcoin;
            }
        }

        public decimal AdvisorCustodyFeesBitcoin
        {
            get
            {
                return Outputs
                    .Where(x => x.Purpose == TransactionOutputPurpose.AdvisorCustodyFee)
                    .Sum(x => x.Amount);
            }
        }

        public decimal GalmenoCustodyFeesBitcoin
        {
            get
            {
                return Outputs
                    .Where(x => x.Purpose == TransactionOutputPurpose.GalmenoCustodyFee)
                    .Sum(x => x.Amount);
            }
        }

        public TransactionType Type { get; set; }

        public TransactionSpendState SpendTransactionState { get; set; }

        public TransactionCustodyFeeState CustodyFeeState { get; set; }

        public List<TransactionInputModel> Inputs { get; set; } = new List<TransactionInputModel>();

        /// <summary>
        /// Every derived amount and address lookup reads Outputs, so setting it to null makes those
        /// properties throw.
        /// </summary>
        public List<TransactionOutputModel> Outputs { get; set; } = new List<TransactionOutputModel>();

        /// <summary>
        /// Returns a sorted copy. The tie-breakers keep the order deterministic when amounts are
        /// equal.
        /// </summary>
        public List<TransactionInputModel> OrderedInputs
        {
            get
            {
                // ordered by amount, then onchain tx reference, then index
                return Inputs
                    .OrderBy(x => x.Amount)
                    .ThenBy(x => x.OnchainTransactionId)
                    .ThenBy(x => x.OnchainTransactionInputIndex)
                    .ToList();
            }
        }

        public List<TransactionInputModel> ReverseOrderedInputs
        {
            get
            {
                // ordered descending by amount, then onchain tx reference, then index
                return Inputs
                    .OrderByDescending(x => x.Amount)
                    .ThenByDescending(x => x.OnchainTransactionId)
                    .ThenByDescending(x => x.OnchainTransactionInputIndex)
                    .ToList();
            }
        }

        /// <summary>
        /// ThenBy on Purpose compares the enum's numeric values, so outputs with equal amounts are
        /// ordered by those values.
        /// </summary>
        public List<TransactionOutputModel> OrderedOutputs
        {
            get
            {
                return Outputs
                .OrderBy(x => x.Amount)
                .ThenBy(x => x.Purpose)
                .ToList();
            }
        }

        public List<TransactionOutputModel> ReverseOrderedOutputs
        {
            get
            {
                return Outputs
                    .OrderByDescending(x => x.Amount)
                    .ThenByDescending(x => x.Purpose)
                    .ToList();
            }
        }

        public string PartialTransaction { get; set; }
        public string PartialTransactionHex { get; set; }
        public string PartialTransactionBase64 { get; set; }
        /// <summary>
        /// A public field rather than a property. With System.Text.Json's default options fields
        /// are not serialised, so this list is skipped unless field inclusion is turned on.
        /// </summary>
        public List<TransactionInputSignatureModel> CoSignatures = new();

        public string TransactionHex { get; set; }

        public int? AdvisorCustodyFeeBatchStartId { get; set; }
        public int? AdvisorCustodyFeeBatchEndId { get; set; }

        public int? GalmenoCustodyFeeBatchStartId { get; set; }
        public int? GalmenoCustodyFeeBatchEndId { get; set; }

        public decimal? UsdBtcRate { get; set; }

        public string FP { get; set; }

        /// <summary>
        /// The advisor is the co-signing entity unless another value is set.
        /// </summary>
        public WithdrawalTransactionCosignEntity CoSigningEntity { get; set; } = WithdrawalTransactionCosignEntity.Advisor;

        public WalletModel Wallet { get; set; }

        public List<SigningKeyModel> WalletKeysForSigning { get; set; } = new();

        /// <summary>
        /// Builds the string in a fixed field order and walks Inputs and Outputs in list order
        /// rather than through the ordered views, so reordering either list changes the result. It
        /// returns the joined text itself, with no digest applied. Decimals are formatted with the
        /// current culture. OnchainId, each output's Address and, for change outputs, ChangeAddress
        /// must be non-null, or ToString throws.
        /// </summary>
        public string GetSecurityHash()
        {
            var sb = new StringBuilder();

            sb.Append(OnchainId.ToString());
            sb.Append(Type.ToString());
            sb.Append(MiningFee.ToString());
            sb.Append(Change.ToString());
            sb.Append(ChangeAddress.ToString());
            sb.Append(Total.ToString());

            foreach (var input in Inputs)
            {
                sb.Append(input.OnchainTransactionId.ToString());
                sb.Append(input.OnchainTransactionInputIndex.ToString());
            }

            foreach (var output in Outputs)
            {
                sb.Append(output.Amount.ToString());
                sb.Append(output.Purpose.ToString());
                // FeeRecipient is added only for the two custody fee purposes; a null nullable
                // enum formats as an empty string.
                if (output.Purpose == TransactionOutputPurpose.AdvisorCustodyFee || output.Purpose == TransactionOutputPurpose.GalmenoCustodyFee)
                {
                    sb.Append(output.FeeRecipient.ToString());
                }
                sb.Append(output.Address.ToString());
                sb.Append(output.IsChange.ToString());
                sb.Append(output.IsCustodyFee.ToString());

                // Either flag selects the change branch, so an output marked IsChange under
                // another purpose also needs a ChangeAddress.
                if (output.IsChange || output.Purpose == TransactionOutputPurpose.Change)
                {
                    sb.Append(output.ChangeAddress.Address.ToString());
                    sb.Append(output.ChangeAddress.ChildKeyFirstDerivation.ToString());
                    sb.Append(output.ChangeAddress.ChildKeySecondDerivation.ToString());
                }
            }

            return sb.ToString();
        }
    }
}
