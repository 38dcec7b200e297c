/*
 * Lists the reasons a client's wallet migration request can be rejected, with each reason's
 * user-facing message attached through a DescriptionAttribute. The numbers are set by hand and
 * skip some values, so the order members are declared in is not their numeric order, and
 * renumbering one changes the meaning of any number already held elsewhere.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.Wallet;

public enum ClientMigrateWalletValidationErrors
{
    [Description("Migration already in progress")]
    WalletMigrationAlreadyInProgress = 1,

    /// <summary>
    /// Value 2 is unused, so the numbering runs 1, 3, 4.
    /// </summary>
    [Description("Cannot migrate to existing advisor")]
    CannotMigrateWalletToSameAdvisor = 3,

    [Description("Pending transaction")]
    PendingTransaction = 4,

    [Description("New key is required")]
    NewKeyMissing = 5,

    [Description("Mining fee below minimum")]
    BelowMinimumMiningFee = 6,

    /// <summary>
    /// Declared between 6 and 7 but numbered 17, so sorting by value puts it last.
    /// </summary>
    [Description("Included in blocks above maximum")]
    IncludedInBlocksCountAboveMaximum = 17,

    [Description("Key cannot be the same as Advisor key")]
    ExtendedPubKeySameAsAdvisorKey = 7,

    [Description("Key cannot be the same as current key")]
    ExtendedPubKeySameAsCurrentClientKey = 8,

    [Description("Xpub is required")]
    ExtendedPubKeyRequired = 9,

    [Description("Xpub for message signing is required")]
    ExtendedPubKeyForMessageSigningRequired = 10,

    [Description("Xpub is not valid")]
    ExtendedPubKeyInvalid = 11,

    [Description("Xpub for message signing is not valid")]
    ExtendedPubKeyForMessageSigningInvalid = 12,

    [Description("Xpub already exists")]
    ExtendedPubKeyExistsForUser = 13,

    [Description("Incoming funds must be confirmed")]
    WalletHasPendingIncomingFunds = 14,

    [Description("Selected Advisor key has been lost")]
    NewAdvisorKeyLost = 15,

    [Description("Key is already managed by Advisor")]
    ExtendedPubKeyCombinationExistsForAdvisor = 16,
}
