/*
 * Transaction creation failure codes numbered 1 to 31 with no gaps. Only some members carry a
 * Description, and several labels repeat, so the display text alone cannot tell which member
 * produced it.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.Transactions
{
    public enum CreateTransactionValidationErrors
    {
        /// <summary>
        /// InsufficentFunds (1) and InsufficientFundsUseSetMaxOption (17) share this label text, as
        /// do 6 and 11, and 10 and 12.
        /// </summary>
        [Description("Insufficent Funds")]
        InsufficentFunds = 1,
        /// <summary>
        /// Members without a Description, such as this one, give no attribute text when a label is
        /// looked up.
        /// </summary>
        UnspentOutputsMissing = 2,
        UserDoesNotOwnWallet = 3,
        [Description("Amount can't be negative")]
        AmountMustBeGreaterThanZero = 4,
        MiningFeeMustBeGreaterThanZero = 5,
        [Description("Destination required")]
        DestinationAddressMissing = 6,
        WalletReceiveAddressMissing = 7,
        MustSpendAtLeastOneInput = 8,
        MustHaveAtLeastOneOutput = 9,
        [Description("Invalid address")]
        InvalidSendToAddress = 10,
        [Description("Destination required")]
        OutputAddressMissing = 11,
        [Description("Invalid address")]
        InvalidOutputAddress = 12,
        /// <summary>
        /// InsufficientConfirmedBalance (13) and InsufficientBalancePendingTransactions (15) have
        /// no label, unlike the two funds errors.
        /// </summary>
        InsufficientConfirmedBalance = 13,
        [Description("Outstanding custody fees")]
        OutstandingCustodyFees = 14,
        InsufficientBalancePendingTransactions = 15,
        [Description("Amount is below dust limit")]
        BelowMinimumDustLimit = 16,
        [Description("Insufficent Funds")]
        InsufficientFundsUseSetMaxOption = 17,
        ChangeOutputAddressNotDerivedFromWallet = 18,
        NewWalletAddressNotDerivedFromWallet = 19,
        MigrateClientLostKeyAddressMissing = 20,
        MigrateChangeAdvisorAddressMissing = 21,
        [Description("Advisor fees receiving address missing")]
        CustodyFeeDestinationAddressMissing = 22,
        [Description("Wallet migration in process")]
        WalletMigrationAlreadyInProgress = 23,
        [Description("Cannot migrate to the same advisor")]
        CannotMigrateWalletToSameAdvisor = 24,
        [Description("Broadcast failed")]
        BroadcastFailed = 25,
        [Description("Pending Transaction - Create a new transaction with multiple recipients")]
        PendingTranscaction = 26,
        [Description("Advisor fees receiving address invalid")]
        CustodyFeeDestinationAddressInvalid = 27,
        [Description("Invalid Security Stamp")]
        InvalidSecurityStamp = 28,
        [Description("Wallet Migration in progress")]
        NoFeeWithdrawalWhenPendingMigration = 29,
        [Description("Pending Transaction - co-sign pending transactions before processing fees")]
        PendingTranscactionAdvisorMessage = 30,
        /// <summary>
        /// AdvisorKeyLost is 31, the highest value; UserRegisterValidationErrors has its own
        /// AdvisorKeyLost with value 12.
        /// </summary>
        [Description("Advisor Key is lost")]
        AdvisorKeyLost = 31
    }
}
