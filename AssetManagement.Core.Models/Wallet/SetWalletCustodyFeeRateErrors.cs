/*
 * Tells which bound a rejected custody fee rate broke: the lower one or the upper one.
 */
namespace AssetManagement.Core.Models.Wallet;

public enum SetWalletCustodyFeeRateErrors
{
    BelowMinimum,
    AboveMaximum
}
