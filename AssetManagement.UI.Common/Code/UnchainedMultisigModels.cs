/*
 * Plain data holders describing the inputs and outputs of a multisig transaction; satoshi amounts
 * are kept as strings, and each input is identified by its transaction id and output index.
 */
namespace AssetManagement.UI.Common.Code
{
    public class UnchainedInput
    {
        public string TxId { get; set; }
        public int Index { get; set; }
        public string AmountSats { get; set; }
        public string RedeemScriptHex { get; set; }
        public string AddressType { get; set; }
    }

    public class UnchainedOutput
    {
        public string Address { get; set; }
        public string AmountSats { get; set; }
        public string RedeemScriptHex { get; set; }
        public bool IsChange { get; set; }
    }
}
