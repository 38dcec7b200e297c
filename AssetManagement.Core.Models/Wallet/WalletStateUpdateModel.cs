/*
 * Pairs a wallet balance snapshot with a migration request in one update object.
 */
namespace AssetManagement.Core.Models.Wallet
{
    public class WalletStateUpdateModel
    {
        public WalletBalanceModel Balance { get; set; }
        public ClientMigrateWalletRequestModel Migration { get; set; }
    }
}
