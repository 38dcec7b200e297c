/*
 * Links one wallet address to one signing key. It holds that key's extended, plain and compressed
 * public key strings and a child-derivation flag. SigningKey defaults to null.
 */
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.Models.Wallet
{
    public class WalletAddressKeyModel
    {
        public int Id { get; set; }
        public int WalletAddressId { get; set; }
        public int SigningKeyId { get; set; }
        public bool IsChildDerived { get; set; }
        public string ExtendedPublicKey { get; set; }
        public string PublicKey { get; set; }
        public string PublicKeyCompressed { get; set; }
        public SigningKeyModel SigningKey { get; set; } = null;

    }
}
