using AssetManagement.Core.Common.Interfaces.Services.BlockchainProtocol;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.Common.Services.BlockchainProtocol;

/// <summary>
/// BIP67: the keys of a multisig script in the order of their compressed public keys' bytes.
/// </summary>
public class SortKeysLexicographically : ISortKeysLexicographically
{
    public List<WalletAddressKeyModel> ReturnSortedAddressKeys(List<WalletAddressKeyModel> addressKeys)
    {
        return addressKeys.OrderBy(k => Convert.FromHexString(k.PublicKeyCompressed), Comparer<byte[]>.Create((a, b) => a.AsSpan().SequenceCompareTo(b))).ToList();
    }
}
