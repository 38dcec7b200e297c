/*
 * Requests custody fee data through filtered POST calls. Each method wraps the given filter and
 * optional pagination in a FilterEntityRequestModel, posts it as JSON to its own route, and lets
 * the shared API base parse the reply. The four calls differ only in route and result shape:
 * advisor totals, a client's fee list, a single decimal total, or an advisor's view of client
 * fees.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.CustodyFees;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetAdvisorCustodyFeesApi : IGetAdvisorCustodyFeesApi
    {
        private readonly IApiBase _apiBase;
        private readonly IHttpClientService _httpClient;

        public GetAdvisorCustodyFeesApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        /// <summary>
        /// Pagination defaults to null and is sent in the request either way, and the filter is
        /// passed through unchecked.
        /// </summary>
        public async Task<APIGetEntityResponse<List<CustodyFeesTotalsModel>>> GetAdvisorCustodyFees(CustodyFeeFilterModel filter,
            PaginationModel pagination = null)
        {
            var response = await _httpClient.PostAsJsonAsync("api/custodyfees/advisor-get-by-filter", new FilterEntityRequestModel<CustodyFeeFilterModel>
            {
                Filter = filter,
                Pagination = pagination
            });
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<List<CustodyFeesTotalsModel>>>(response);
        }

        public async Task<APIGetEntityResponse<List<CustodyFeeModel>>> GetClientCustodyFees(CustodyFeeFilterModel filter, PaginationModel pagination = null)
        {
            var response = await _httpClient.PostAsJsonAsync("api/custodyfees/client-get-by-filter", new FilterEntityRequestModel<CustodyFeeFilterModel> { Filter = filter, Pagination = pagination });
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<List<CustodyFeeModel>>>(response);
        }

        public async Task<APIGetEntityResponse<decimal>> GetClientTotalCustodyFees(CustodyFeeFilterModel filter, PaginationModel pagination = null)
        {
            // The total route still receives pagination along with the filter, and the reply is
            // parsed as a wrapped decimal rather than a list.
            var response = await _httpClient.PostAsJsonAsync("api/custodyfees/client-get-total-by-filter", new FilterEntityRequestModel<CustodyFeeFilterModel> { Filter = filter, Pagination = pagination });
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<decimal>>(response);
        }

        /// <summary>
        /// This uses the same request shape as GetClientCustodyFees but posts to the advisor route,
        /// and returns the same CustodyFeeModel list.
        /// </summary>
        public async Task<APIGetEntityResponse<List<CustodyFeeModel>>> GetAdvisorClientCustodyFees(CustodyFeeFilterModel filter, PaginationModel pagination = null)
        {
            var response = await _httpClient.PostAsJsonAsync("api/custodyfees/advisor-get-client-by-filter", new FilterEntityRequestModel<CustodyFeeFilterModel> { Filter = filter, Pagination = pagination });
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<List<CustodyFeeModel>>>(response);
        }
    }
}
