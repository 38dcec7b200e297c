/*
 * Queries the server for transaction fee rates, either a single rate for a target number of blocks
 * or a set of estimates. The shared API base parses each reply.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.FeeEstimator;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetFeeRateAPI : IGetFeeRateAPI
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public GetFeeRateAPI(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        /// <summary>
        /// includedWithinBlocks goes straight into the query string, so 6 yields
        /// fee-rate?includedWithinBlocks=6. This method makes no range check on the value.
        /// </summary>
        public async Task<APIGetEntityResponse<decimal>> GetFeeRate(int includedWithinBlocks)
        {
            var response = await _httpClient.GetAsync($"api/fees/fee-rate?includedWithinBlocks={includedWithinBlocks}");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<decimal>>(response);
        }

        public async Task<APIGetEntityResponse<FeeEstimatorModel>> GetFeeRateEstimates()
        {
            var response = await _httpClient.GetAsync("api/fees/fee-rate-estimates");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<FeeEstimatorModel>>(response);
        }
    }
}
