/*
 * Declares the client contract for adding a wallet key through the server API.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IAddKeyToWalletApi
{
    Task<APICreateEntityResponse<WalletKeyModel>> AddKey(WalletKeyModel model);
}
