/*
 * Posts a transaction model as JSON and returns the reply body as a raw string, the partial
 * outputs hex named by the route.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetTransactionHexApi : IGetTransactionHexApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;
        public GetTransactionHexApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        public async Task<string> GetPartialTransactionOutputsHex(TransactionModel model)
        {
            var response = await _httpClient.PostAsJsonAsync("api/transaction/partial-tx-outputs-hex", model);
            // The body is read as plain text without the API base parser. Whatever the server
            // sends, error text included, is returned as is.
            return await response.Content.ReadAsStringAsync();
        }
    }
}
