using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.Common.Interfaces.Services.BlockchainProtocol;

/// <summary>
/// Orders an address's keys as its multisig redeem script does.
/// </summary>
public interface ISortKeysLexicographically
{
    List<WalletAddressKeyModel> ReturnSortedAddressKeys(List<WalletAddressKeyModel> addressKeys);
}
