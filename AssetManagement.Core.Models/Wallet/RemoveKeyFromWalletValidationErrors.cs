/*
 * Lists the reasons removing a key from a wallet can be refused.
 */
namespace AssetManagement.Core.Models.Wallet;

public enum RemoveKeyFromWalletValidationErrors
{
    CannotRemoveKeyFromLiveWallet,
    UserDoesNotOwnKey,
    UserDoesNotOwnWallet,
    CurrentUserIdNotSet,
    AdvisorDoesNotManageWallet
}
