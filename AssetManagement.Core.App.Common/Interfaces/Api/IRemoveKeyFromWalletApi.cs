/*
 * Declares one asynchronous call that takes a wallet's integer id and returns a delete response.
 */
using AssetManagement.Core.App.Common.Services.Api;
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IRemoveKeyFromWalletApi
{
    Task<APIDeleteEntityResponse> RemoveKeyFromWallet(int walletId);
}
