/*
 * Failure codes 0 to 6 for adding a key to a wallet; UserDoesNotOwnKey is 0 and so the default.
 */
namespace AssetManagement.Core.Models.Wallet
{
    public enum AddKeyToWalletValidationErrors
    {
        UserDoesNotOwnKey = 0,
        UserDoesNotOwnWallet = 1,
        CurrentUserIdNotSet = 2,
        KeyAlreadyAddedToWallet = 3,
        KeyExtendedPublicKeyNotSet = 4,
        AddingKeyWouldExceedTotalKeys = 5,
        KeyEntityAlreadyExistsForWallet = 6
    }
}
