/*
 * Fetches the BTC to USD exchange rate through two GET routes, and the shared API base parses each
 * reply into a wrapped BtcUsdRateModel.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetCurrenciesApi : IGetCurrenciesApi
    {
        private readonly IApiBase _apiBase;
        private readonly IHttpClientService _httpClient;
        public GetCurrenciesApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _apiBase = apiBase;
            _httpClient = httpClient;
        }

        public async Task<APIGetEntityResponse<BtcUsdRateModel>> GetCurrentBtcUsdRate()
        {
            var response = await _httpClient.GetAsync("api/currency/current-btc-usd-rate");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<BtcUsdRateModel>>(response);
        }

        /// <summary>
        /// This has the same result type as GetCurrentBtcUsdRate but calls a different route:
        /// btc-usd-rate instead of current-btc-usd-rate. Which value each route serves is decided
        /// by the server, not here.
        /// </summary>
        public async Task<APIGetEntityResponse<BtcUsdRateModel>> GetBtcUsdRate()
        {
            var response = await _httpClient.GetAsync("api/currency/btc-usd-rate");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<BtcUsdRateModel>>(response);
        }
    }
}
