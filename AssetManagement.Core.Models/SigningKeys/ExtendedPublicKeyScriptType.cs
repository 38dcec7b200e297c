/*
 * Five script kinds numbered 0 to 4; the first is the default.
 */
namespace AssetManagement.Core.Models.SigningKeys
{
    public enum ExtendedPublicKeyScriptType
    {
        p2pkh_OR_p2sh = 0,
        p2wpkh_p2sh = 1,
        p2wsh_p2sh = 2,
        p2wpkh = 3,
        p2wsh = 4
    }
}
