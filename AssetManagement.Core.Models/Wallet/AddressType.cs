/*
 * Three address kinds with implicit values 0, 1 and 2; Legacy is the default.
 */
namespace AssetManagement.Core.Models.Wallet
{
    public enum AddressType
    {
        Legacy,
        Segwit,
        SegwitP2SH
    }
}
