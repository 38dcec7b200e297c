/*
 * Three address kinds numbered 0 to 2; the default value is LEGACY.
 */
namespace AssetManagement.Core.Models.Blockchain
{
    public enum BitcoinAddressTypes
    {
        LEGACY = 0,
        P2SH = 1,
        SEGWIT = 2
    }
}
