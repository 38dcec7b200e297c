/*
 * One wallet address with its redeem script and witness, each in string and hex form, two
 * child-key derivation indexes, an amount and a used flag. The signing-key and UTXO lists start
 * empty, so a new instance can be enumerated without null checks.
 */
using System.Collections.Generic;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;


namespace AssetManagement.Core.Models.Wallet
{
    public class WalletAddressModel : ModelBase
    {
        public int Id { get; set; }
        public int WalletId { get; set; }
        public bool IsChangeAddress { get; set; }
        public string Address { get; set; }
        public string RedeemScript { get; set; }
        public string RedeemScriptHex { get; set; }
        public string Witness { get; set; }
        public string WitnessHex { get; set; }
        public int ChildKeyFirstDerivation { get; set; }
        public int ChildKeySecondDerivation { get; set; }
        /// <summary>
        /// Amount is a stored value, not computed from Utxos, so nothing here keeps the two in
        /// agreement.
        /// </summary>
        public decimal Amount { get; set; }        
        public bool HasBeenUsed { get; set; }

        public List<WalletAddressKeyModel> SigningKeys { get; set; } = new List<WalletAddressKeyModel>();
        public List<UnspentTransactionOutputModel> Utxos { get; set; } = new List<UnspentTransactionOutputModel>();
    }
}
