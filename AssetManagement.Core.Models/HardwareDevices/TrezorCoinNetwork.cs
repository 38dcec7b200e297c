/*
 * Two networks; Testnet is 0, so an unset value reads as Testnet.
 */
namespace AssetManagement.Core.Models.HardwareDevices
{
    public enum TrezorCoinNetwork
    {
        Testnet = 0,
        Btc = 1
    }
}
