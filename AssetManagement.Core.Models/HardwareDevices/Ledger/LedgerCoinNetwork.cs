/*
 * Two members carrying explicit 32-bit constants rather than small indexes.
 */
namespace AssetManagement.Core.Models.HardwareDevices.Ledger
{
    public enum LedgerCoinNetwork
    {
        Testnet = 0x043587CF,
        Mainnet = 0x0488B21E
    }
}
