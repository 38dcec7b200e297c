/*
 * One account within a wallet, with its derivation path index, description, balance and addresses.
 * Name is marked required for data-annotation validation.
 */
using AssetManagement.Core.Models;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Wallet
{
    public class WalletAccountModel : ModelBase
    {
        public int Id { get; set; }
        public string UserId { get; set; }
        public int WalletId { get; set; }
        [Required]
        public string Name { get; set; }
        public int AccountDerivationPath { get; set; }
        public string Decription { get; set; }
        public decimal Balance { get; set; }

        public List<WalletAddressModel> Addresses { get; set; }

        /// <summary>
        /// Addresses starts empty, so a new account never has a null list unless it is reassigned.
        /// </summary>
        public WalletAccountModel()
        {
            Addresses = new List<WalletAddressModel>();
        }
    }
}
