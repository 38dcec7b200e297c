/*
 * Calls the wallet routes that add, confirm and remove a key on a wallet, sharing one HTTP client
 * and one ApiBase for parsing. AddKey posts the whole WalletKeyModel. ConfirmKey and
 * RemoveKeyFromWallet post only the wallet id, which is serialized as a bare JSON number. Each
 * method asks ApiBase for its own response type: create, validation result or delete.
 */
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Services.Api
{
    /// <summary>
    /// The wallet's key slot: set, confirm and remove the caller's key.
    /// </summary>
    public class WalletKeyApi : IAddKeyToWalletApi, IConfirmWalletKeyApi, IRemoveKeyFromWalletApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public WalletKeyApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _apiBase = apiBase;
            _httpClient = httpClient;
        }

        public async Task<APICreateEntityResponse<WalletKeyModel>> AddKey(WalletKeyModel model)
        {
            var response = await _httpClient.PostAsJsonAsync("api/wallet/add-key", model);
            return await _apiBase.ParseResponseContent<APICreateEntityResponse<WalletKeyModel>>(response);
        }

        public async Task<APIServiceValidationResultResponse> ConfirmKey(int walletId)
        {
            // The body is the integer itself, so the server route must read a plain number from
            // the body rather than an object with a walletId field.
            var response = await _httpClient.PostAsJsonAsync("api/wallet/confirm-key", walletId);
            return await _apiBase.ParseResponseContent<APIServiceValidationResultResponse>(response);
        }

        public async Task<APIDeleteEntityResponse> RemoveKeyFromWallet(int walletId)
        {
            var response = await _httpClient.PostAsJsonAsync("api/wallet/remove-key", walletId);
            return await _apiBase.ParseResponseContent<APIDeleteEntityResponse>(response);
        }
    }
}
