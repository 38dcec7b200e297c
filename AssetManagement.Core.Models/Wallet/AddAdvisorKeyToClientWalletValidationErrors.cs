/*
 * Failure codes 0 to 7; after UserDoesNotOwnKey, shared names sit one higher than in
 * AddKeyToWalletValidationErrors, so KeyAlreadyAddedToWallet is 4 versus 3.
 */
namespace AssetManagement.Core.Models.Wallet
{
    public enum AddAdvisorKeyToClientWalletValidationErrors
    {
        UserDoesNotOwnKey = 0,
        AdvisorDoesNotManageClient = 1,
        AdvisorDoesNotManageClientWallet = 2,
        CurrentUserIdNotSet = 3,
        KeyAlreadyAddedToWallet = 4,
        KeyExtendedPublicKeyNotSet = 5,
        AddingKeyWouldExceedTotalKeys = 6,
        KeyEntityAlreadyExistsForWallet = 7
    }
}
