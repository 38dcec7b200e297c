/*
 * One output of a transaction: its amount, purpose and type, destination address, optional
 * derivation indexes, custody fee recipient, and change or migration address. TransactionModel
 * groups and sums outputs by Purpose, and reads ChangeAddress when IsChange is set or Purpose is
 * Change.
 */
using AssetManagement.Core.Models.CustodyFees;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.Models.Transactions
{
    public class TransactionOutputModel
    {
        public int Id { get; set; }

        public int TransactionId { get; set; }

        public TransactionOutputType Type { get; set; }

        public TransactionOutputPurpose Purpose { get; set; }

        public decimal Amount { get; set; }

        public int? OutputAddressFirstDerivation { get; set; }

        public int? OutputAddressSecondDerivation { get; set; }

        public string Address { get; set; }

        public bool IsCustodyFee { get; set; }

        public CustodyFeeRecipient? FeeRecipient { get; set; }

        public bool IsChange { get; set; }

        public WalletAddressModel ChangeAddress { get; set; }

        public WalletAddressModel MigrationAddress { get; set; }

        public int SignOrder { get; set; }
    }
}
