/*
 * Request that sets the custody fee rate for one wallet, given by its id.
 */
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Wallet
{
    public class UpdateWalletCustodyFeeModel
    {
        public int WalletId { get; set; }
        public decimal FeeRate { get; set; }
    }
}
