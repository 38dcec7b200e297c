/*
 * Plain data holders: one for an output's address, its satoshi amount as a string, its redeem
 * script hex and its change flag, and one for a key path string.
 */
namespace AssetManagement.UI.Common.Code;

public class UnchainedChangeOutput
{
    public string Address { get; set; }
    public string AmountSats { get; set; }
    public string RedeemScriptHex { get; set; }
    public bool IsChange { get; set; }
        
}

public class UnchainedKeyPath
{
    public string KeyPath { get; set; }
}
