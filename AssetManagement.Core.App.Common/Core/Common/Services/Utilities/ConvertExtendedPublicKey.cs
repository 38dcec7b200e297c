using AssetManagement.Core.Models.SigningKeys;
using NBitcoin.DataEncoders;

namespace AssetManagement.Core.Common.Services.Utilities;

/// <summary>
/// Re-encodes an extended public key with another SLIP-132 version (xpub, ypub, Zpub, tpub, vpub ...).
/// </summary>
public static class ConvertExtendedPublicKey
{
    /// <summary>
    /// Each version's bytes are the hex in the ExtendedPublicKeyVersionBytes member's name, whose
    /// ordinal is one less than the version type's. A null or empty key is returned as it is.
    /// </summary>
    public static string ConvertToVersion(string extendedPublicKey, ExtendedPublicKeyVersionType version)
    {
        if (string.IsNullOrEmpty(extendedPublicKey))
        {
            return extendedPublicKey;
        }
        string versionHex = ((ExtendedPublicKeyVersionBytes)((int)version - 1)).ToString().Split("_0x")[1];
        byte[] data = Encoders.Base58Check.DecodeData(extendedPublicKey);
        Convert.FromHexString(versionHex).CopyTo(data, 0);
        return Encoders.Base58Check.EncodeData(data);
    }
}
