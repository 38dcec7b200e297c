/*
 * State for moving a client's funds from an old wallet to a new one. It covers the reason, the old
 * wallet and key ids, the new signing key, the advisor details, the new wallet with its
 * confirmation flag, and the transfer transaction with its mining fee, receiving address and
 * two-factor PIN. The nullable ids for the old client key, new wallet, transaction and address may
 * be absent.
 */
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.Models.Wallet
{
    public class ClientMigrateWalletRequestModel : ModelBase
    {
        public int Id { get; set; }
        public MigrateRequestReason MigrateReason { get; set; }

        public string ClientUserId { get; set; }

        /// <summary>
        /// Each id here sits beside its model (OldWalletId/OldWallet,
        /// NewSigningKeyId/NewSigningKey, NewWalletId/NewWallet, TransactionId/Transaction,
        /// WalletAddressId/NewWalletReceivingAddress). Nothing in this class keeps a pair in step.
        /// </summary>
        public int OldWalletId { get; set; }        
        public WalletModel OldWallet { get; set; }

        public int NewSigningKeyId { get; set; }
        public SigningKeyModel NewSigningKey { get; set; }

        public int? OldClientSigningKeyId { get; set; }

        // Advisor will give us one of these, not because we also need it, but so we can check.
        public AdvisorModel NewAdvisor { get; set; }

        public string OldAdvisorUserId { get; set; }
        public string AdvisorCode { get; set; }

        public string NewWalletName { get; set; }
        public bool ConfirmNewWalletKeys { get; set; }

        public int? NewWalletId { get; set; }
        public WalletModel NewWallet { get; set; }

        public bool TransferConfirmedTwoFactor { get; set; }
        public int? TransactionId { get; set; }
        public TransactionModel Transaction { get; set; }
        public int? WalletAddressId { get; set; }
        public WalletAddressModel NewWalletReceivingAddress { get; set; }
        public decimal MiningFeeBitcoin { get; set; }
        public int IncludedInBlocks { get; set; }
        public string TwoFactorPin { get; set; }
        /// <summary>
        /// The zero-balance and dust-balance flags are separate booleans, and this class enforces
        /// no rule between them.
        /// </summary>
        public bool IsZeroBalanceMigration { get; set; }
        public bool IsDustBalanceMigration { get; set; }
    }


}
