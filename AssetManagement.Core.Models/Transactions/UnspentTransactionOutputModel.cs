/*
 * Describes one unspent on-chain output: the transaction id and output index that locate it, its
 * block height, script details and amount, and the wallet address id and two key derivation
 * indexes it maps to.
 */
namespace AssetManagement.Core.Models.Transactions
{
    public class UnspentTransactionOutputModel
    {
        public long OnchainTransactionBlockHeight { get; set; }

        public string OnchainTransactionId { get; set; }

        public int Index { get; set; }

        public string ScriptPubKey { get; set; }

        public string ScriptPubKeyASM { get; set; }

        public string ScriptPubKeyType { get; set; }

        public string ScriptPubKeyAddress { get; set; }

        public decimal Amount { get; set; }

        public int WalletAddressId { get; set; }

        public int KeyFirstDerivation { get; set; }

        public int KeySecondDerivation { get; set; }
    } 
}
