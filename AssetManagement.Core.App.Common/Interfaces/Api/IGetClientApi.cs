/*
 * Declares client lookups by public id, returning either the client record or that client's
 * wallet, each wrapped in a get-entity response.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetClientApi
{
    Task<APIGetEntityResponse<ClientModel>> GetClientByPublicId(int publicId);
    Task<APIGetEntityResponse<AssetManagement.Core.Models.Wallet.WalletModel>> GetClientWalletByPublicId(int publicId);
}
