/*
 * Joins a wallet to one signing key and records whether that key is confirmed. WalletModel reads
 * this flag for its client, advisor and system keys.
 */
using AssetManagement.Core.Models;
using AssetManagement.Core.Models.SigningKeys;


namespace AssetManagement.Core.Models.Wallet
{
    public class WalletKeyModel : ModelBase
    {
        public int Id { get; set; }
        public int WalletId { get; set; }
        public int SigningKeyId { get; set; }
        public bool KeyConfirmed { get; set; }
        public SigningKeyModel SigningKey { get; set; }      
    }
}
