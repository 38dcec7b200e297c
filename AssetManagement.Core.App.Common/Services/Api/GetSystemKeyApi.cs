/*
 * Retrieves the system signing key with one GET request and parses the reply through the shared
 * API base into a wrapped SigningKeyModel. The class holds only its two injected services.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetSystemKeyApi : IGetSystemKeyApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public GetSystemKeyApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _apiBase = apiBase;
            _httpClient = httpClient;
        }

        public async Task<APIGetEntityResponse<SigningKeyModel>> GetSystemKey()
        {
           // The route is fixed and takes no parameters, so every call requests the same key.
           var response = await _httpClient.GetAsync("api/signingkeys/get-galmeno-key");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<SigningKeyModel>>(response);
        }
    }
}
