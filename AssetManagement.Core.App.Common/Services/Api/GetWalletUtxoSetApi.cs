/*
 * Fetches a wallet's unspent transaction outputs by posting the wallet id and parsing the reply
 * through the shared API base.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetWalletUtxoSetApi : IGetWalletUtxoSetApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public GetWalletUtxoSetApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        public async Task<List<UnspentTransactionOutputModel>> GetUtxo(int walletId)
        {
            // The bare int is the whole JSON body, so walletId 42 is sent as 42. The reply is
            // parsed as a plain list with no wrapper.
            var response = await _httpClient.PostAsJsonAsync("api/wallet/getwalletutxo", walletId);
            return await _apiBase.ParseResponseContent<List<UnspentTransactionOutputModel>>(response);
        }
    }
}
