/*
 * Values are indexes 0 to 9, not the hex in the names; xpub is 0 here but 1 in
 * ExtendedPublicKeyVersionType.
 */
namespace AssetManagement.Core.Models.SigningKeys
{
    public enum ExtendedPublicKeyVersionBytes
    {
        xpub_0x0488b21e = 0,
        ypub_0x049d7cb2 = 1,
        Ypub_0x0295b43f = 2,
        zpub_0x04b24746 = 3,
        Zpub_0x02aa7ed3 = 4,
        tpub_0x043587cf = 5,
        upub_0x044a5262 = 6,
        Upub_0x024289ef = 7,
        vpub_0x045f1cf6 = 8,
        Vpub_0x02575483 = 9
    }
}
