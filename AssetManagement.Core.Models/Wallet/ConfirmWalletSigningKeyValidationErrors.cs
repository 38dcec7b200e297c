/*
 * Lists the reasons confirming a client or advisor wallet signing key can fail.
 */
namespace AssetManagement.Core.Models.Wallet;

public enum ConfirmWalletSigningKeyValidationErrors
{
    /// <summary>
    /// Numbered implicitly from 0, so a default value of this enum reads as this member.
    /// </summary>
    CurrentUserDoesNotOwnWallet,
    CurrentAdvisorDoesNotManageWalletOwner,
    ClientKeyNotSet,
    AdvisorKeyNotSet,
    ClientKeyAlreadyConfirmed,
    AdvisorKeyAlreadyConfirmed
}
