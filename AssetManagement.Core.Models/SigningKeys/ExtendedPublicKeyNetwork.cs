/*
 * Two networks; Mainet is 0 and therefore the default value.
 */
namespace AssetManagement.Core.Models.SigningKeys
{
    public enum ExtendedPublicKeyNetwork
    {
        Mainet = 0,
        Testnet = 1
    }
}
