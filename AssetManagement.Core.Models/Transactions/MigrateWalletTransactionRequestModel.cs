/*
 * Carries a wallet migration request. It holds the destination address, mining fee and target
 * block count, the advisor code and two-factor pin supplied with it, the stated reason, and the
 * attached transaction and signing key.
 */
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Wallet;
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.Transactions
{
    public class MigrateWalletTransactionRequestModel
    {
        public WalletAddressModel DestinationAddress { get; set; }
        public decimal MiningFeeBitcoin { get; set; }
        public int IncludedInBlocks { get; set; }

        public string AdvisorCode { get; set; }

        public string TwoFactorPin { get; set; }

        public MigrateRequestReason MigrateReason { get; set; }

        public TransactionModel Transaction { get; set; }

        public SigningKeyModel SigningKey { get; set; }

    }
}
