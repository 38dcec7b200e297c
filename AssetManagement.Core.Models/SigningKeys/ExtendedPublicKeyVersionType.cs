/*
 * The same ten prefixes numbered 1 to 10, each one above its ExtendedPublicKeyVersionBytes index.
 */
namespace AssetManagement.Core.Models.SigningKeys
{
    public enum ExtendedPublicKeyVersionType
    {
        xpub = 1,
        ypub = 2,
        Ypub = 3,
        zpub = 4,
        Zpub = 5,
        tpub = 6,
        upub = 7,
        Upub = 8,
        vpub = 9,
        Vpub = 10
    }
}
