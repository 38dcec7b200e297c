/*
 * Reads app version numbers from the server with one GET per app kind, and the shared API base
 * parses each reply into a wrapped integer.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public partial class GetAppVersionApi : IGetAppVersionApi
    {
        private readonly IApiBase _apiBase;
        private readonly IHttpClientService _httpClient;
        public GetAppVersionApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _apiBase = apiBase;
            _httpClient = httpClient;
        }

        /// <summary>
        /// Both methods follow one pattern and differ only in route: client-app-version here and
        /// advisor-app-version below. Each returns the version as an int inside
        /// APIGetEntityResponse.
        /// </summary>
        public async Task<APIGetEntityResponse<int>> GetClientAppVersion()
        {
            var response = await _httpClient.GetAsync("api/client-app-version");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<int>>(response);
        }

        public async Task<APIGetEntityResponse<int>> GetAdvisorAppVersion()
        {
            var response = await _httpClient.GetAsync("api/advisor-app-version");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<int>>(response);
        }
    }
}
