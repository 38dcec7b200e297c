/*
 * Posts a signing key model to one of three signingkeys routes through the shared HTTP client:
 * add, confirm, and confirm a replacement key. It hands each response to
 * ApiBase.ParseResponseContent, which reads it as an APICreateEntityResponse of SigningKeyModel.
 * The three methods differ only in the route, so a new key step follows the same two lines with
 * its own path.
 */
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class AddSigningKeyApi : IAddSigningKeyApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public AddSigningKeyApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _apiBase = apiBase;
            _httpClient = httpClient;
        }

        public async Task<APICreateEntityResponse<SigningKeyModel>> AddKey(SigningKeyModel model)
        {
            // Status codes are not checked here; how a failed response is handled depends on
            // ApiBase.ParseResponseContent.
            var response = await _httpClient.PostAsJsonAsync("api/signingkeys/add-key", model);
            return await _apiBase.ParseResponseContent<APICreateEntityResponse<SigningKeyModel>>(response);
        }

        public async Task<APICreateEntityResponse<SigningKeyModel>> ConfirmKey(SigningKeyModel model)
        {
            var response = await _httpClient.PostAsJsonAsync("api/signingkeys/confirm-key", model);
            return await _apiBase.ParseResponseContent<APICreateEntityResponse<SigningKeyModel>>(response);
        }

        public async Task<APICreateEntityResponse<SigningKeyModel>> ConfirmReplacementKey(SigningKeyModel model)
        {
            var response = await _httpClient.PostAsJsonAsync("api/signingkeys/confirm-replacement-key", model);
            return await _apiBase.ParseResponseContent<APICreateEntityResponse<SigningKeyModel>>(response);
        }
    }
}
