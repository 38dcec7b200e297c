/*
 * Declares wallet account lookups for one account by id, wrapped in a get-entity response, or for
 * a wallet's accounts as a bare list.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetWalletAccountApi
{
    Task<APIGetEntityResponse<WalletAccountModel>> GetById(int id);
    Task<List<WalletAccountModel>> GetAccountsForWallet(int walletId);
}
