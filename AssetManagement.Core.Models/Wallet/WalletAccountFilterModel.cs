/*
 * Filter for wallet accounts. Any field left null is an unset criterion.
 */
namespace AssetManagement.Core.Models.Wallet
{
    public class WalletAccountFilterModel
    {
        public string UserId { get; set; }
        public int? Id { get; set; }
        public int? WalletId { get; set; }
        public string Name { get; set; }
    }
}
