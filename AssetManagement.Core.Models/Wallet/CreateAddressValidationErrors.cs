/*
 * Lists the reasons creating a multisig wallet address can fail.
 */
namespace AssetManagement.Core.Models.Wallet;

public enum CreateAddressValidationErrors
{
    ClientKeyNotSet = 1,
    AdvisorKeyNotSet = 2,
    SystemKeyNotSet = 3,
    ClientPubKeyInvalid = 4,
    AdvisorPubKeyInvalid = 5,
    SystemPubKeyInvalid = 6,
    /// <summary>
    /// Numbering starts at 1 and skips 7, so 0 names no member.
    /// </summary>
    MultiSigAddressMissing = 8,
}
