/*
 * Loads a client, or that client's wallet, by public id. Each is one GET request whose reply the
 * shared API base parses into a wrapped model.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetClientApi : IGetClientApi
    {
        private readonly IApiBase _apiBase;
        private readonly IHttpClientService _httpClient;
        public GetClientApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _apiBase = apiBase;
            _httpClient = httpClient;
        }

        public async Task<APIGetEntityResponse<ClientModel>> GetClientByPublicId(int publicId)
        {
            var response = await _httpClient.GetAsync($"api/client/get-by-public-id?publicId={publicId}");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<ClientModel>>(response);
        }

        /// <summary>
        /// Although this class is client-focused, the wallet comes from the advisor clients route.
        /// The public id is an integer in the query string, so it needs no encoding.
        /// </summary>
        public async Task<APIGetEntityResponse<WalletModel>> GetClientWalletByPublicId(int publicId)
        {
            var response = await _httpClient.GetAsync($"api/advisor/clients/getwalletbyuserid?publicId={publicId}");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<WalletModel>>(response);
        }
    }
}
