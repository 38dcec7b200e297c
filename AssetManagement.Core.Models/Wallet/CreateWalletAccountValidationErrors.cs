/*
 * Lists the two reasons adding an account to a wallet can fail.
 */
namespace AssetManagement.Core.Models.Wallet;

public enum CreateWalletAccountValidationErrors
{
    ExceedsAccountLimit,
    AccountNameExists
}
