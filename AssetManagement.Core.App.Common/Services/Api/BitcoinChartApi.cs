/*
 * Fetches bitcoin candle chart data with a GET to the server and hands the response to the shared
 * ParseResponseContent. The result is the deserialized APIGetEntityResponse wrapper on success and
 * an exception otherwise, and a 401 also logs the user out.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models;
using AssetManagement.Core.Models.APIResponses;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class BitcoinChartApi : IBitcoinChartApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public BitcoinChartApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        public async Task<APIGetEntityResponse<BitcoinCandleChartRoot>> GetCandleChartData()
        {
            HttpResponseMessage response = await _httpClient.GetAsync("api/bitcoinchart/candle-data");

            return await _apiBase.ParseResponseContent<APIGetEntityResponse<BitcoinCandleChartRoot>>(response);
        }
    }
}
