/*
 * Filter for wallet addresses. Every field is nullable, including the used and change flags, so
 * each criterion can be left unset.
 */
namespace AssetManagement.Core.Models.Wallet
{
    public class WalletAddressFilterModel
    {
        public int? ClientPublicId { get; set; }
        public int? Id { get; set; }
        public int? WalletId { get; set; }
        public int? WalletAccountId { get; set; }
        public bool? HasBeenUsed { get; set; }
        public bool? IsChange { get; set; }
    }
}
