/*
 * Lists the reasons creating a wallet can fail, including missing user ids and missing keys.
 */
namespace AssetManagement.Core.Models.Wallet;

public enum CreateWalletValidationErrors
{
    NameExists,
    WalletCountExceeded,
    CurrentUserIdNotSet,
    AdvisorUserIdNotSet,
    SystemKeyMissing,
    AdvisorKeyMissing,
    ClientKeyMissing,
}
