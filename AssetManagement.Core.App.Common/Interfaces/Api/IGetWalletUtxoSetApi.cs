/*
 * Declares a call that fetches the unspent transaction outputs for a wallet id.
 */
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetWalletUtxoSetApi
{
    Task<List<UnspentTransactionOutputModel>> GetUtxo(int walletId);
}
