/*
 * Signing-key creation failures numbered 0 to 11, each with a Description attribute giving its
 * display text.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.SigningKeys
{
    public enum CreateSigningKeyValidationErrors
    {
        /// <summary>
        /// NameRequired is 0, so an uninitialised value of this enum reads as this error.
        /// </summary>
        [Description("Key name is required")]
        NameRequired = 0,
        [Description("Xpub is required")]
        ExtendedPubKeyRequired = 1,
        [Description("Xpub for message signing is required")]
        ExtendedPubKeyForMessageSigningRequired = 2,
        [Description("Xpub is not valid")]
        ExtendedPubKeyInvalid = 3,
        [Description("Xpub for message signing is not valid")]
        ExtendedPubKeyForMessageSigningInvalid = 4,
        /// <summary>
        /// NameExistsForUser and ExtendedPubKeyExistsForUser are separate codes, so a duplicate
        /// name and a duplicate xpub can be reported apart.
        /// </summary>
        [Description("Key name already exists")]
        NameExistsForUser = 5,
        [Description("Xpub already exists")]
        ExtendedPubKeyExistsForUser = 6,
        [Description("Security hash invalid for key")]
        InvalidHashForExtPubKey = 7,
        [Description("Confirm key does not match")]
        ConfirmKeyDoesNotMatch = 8,
        [Description("Key cannot be the same as Advisor key")]
        ExtendedPubKeySameAsAdvisorKey = 9,
        [Description("Two factor authentication must be enabled")]
        TwoFactorAuthNotEnabled = 10,
        [Description("Key is already managed by advisor")]
        ExtendedPubKeyCombinationExistsForAdvisor = 11,
    }
}
