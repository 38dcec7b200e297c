/*
 * Fetches advisor data from the server. Each method sends one HTTP request through the injected
 * client service to a fixed relative route, then hands the raw response to the shared API base,
 * which parses it into an APIGetEntityResponse wrapper. No state is kept between calls beyond the
 * two injected services.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetAdvisorApi : IGetAdvisorApi
    {
        private readonly IApiBase _apiBase;
        private readonly IHttpClientService _httpClient;
        public GetAdvisorApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _apiBase = apiBase;
            _httpClient = httpClient;
        }

        public async Task<APIGetEntityResponse<AdvisorModel>> GetClientAdvisor()
        {
            var response = await _httpClient.GetAsync("api/advisor/get-client-advisor");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<AdvisorModel>>(response);
        }

        public async Task<APIGetEntityResponse<AdvisorModel>> GetCurrentAdvisor()
        {
            var response = await _httpClient.GetAsync("api/advisor/current-advisor");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<AdvisorModel>>(response);
        }

        public async Task<APIGetEntityResponse<AdvisorSearchResultModel>> SearchAdvisorCode(string code)
        {
            // The code goes into the query string as written, with no encoding step here. The POST
            // sends a null body, so the search depends on the query string alone.
            var response = await _httpClient.PostAsync($"api/advisor/search-advisor-code?advisorCode={code}", null);
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<AdvisorSearchResultModel>>(response);
        }
    }
}
