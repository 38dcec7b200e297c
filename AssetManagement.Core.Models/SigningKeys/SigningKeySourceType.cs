/*
 * Key source kinds numbered 1 to 3; 0 matches no member.
 */
namespace AssetManagement.Core.Models.SigningKeys
{
    public enum SigningKeySourceType
    {
        Trezor = 1,
        AzureHSM = 2,
        Ledger = 3
    }
}
