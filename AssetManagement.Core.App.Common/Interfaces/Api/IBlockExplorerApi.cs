/*
 * Declares block-explorer lookups: unspent outputs by address or wallet id, whether an address has
 * received funds or is in the mempool, and raw transaction hex.
 */
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IBlockExplorerApi
{
    Task<List<UnspentTransactionOutputModel>> GetUtxoForAddress(string address);
    Task<bool> AddressHasReceivedTransaction(string address);
    Task<bool> AddressExistsInMempool(string address);
    Task<string> GetTransactionHex(string transactionId);
    Task<List<UnspentTransactionOutputModel>> GetUtxoForWallet(int walletId);
}
