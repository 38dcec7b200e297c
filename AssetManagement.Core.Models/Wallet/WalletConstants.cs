/*
 * Holds fixed numbers used for wallet address derivation.
 */
namespace AssetManagement.Core.Models.Wallet;

public static class WalletConstants
{
    /// <summary>
    /// Receive addresses start at 0 and change addresses at 1, so the two start values differ.
    /// </summary>
    public const int ReceiveAddressFirstDerivation = 0;
    public const int ChangeAddressFirstDerivation = 1;
    public const int GapLimit = 3;
}
