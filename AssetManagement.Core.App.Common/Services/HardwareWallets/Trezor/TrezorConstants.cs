/*
 * Holds 0x80000000, which is 2147483648 and lies one past int.MaxValue, so it needs a long.
 */
namespace AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor;

public static class TrezorConstants
{
    public const long HardenedPathInitialValue = 0x80000000;
}
