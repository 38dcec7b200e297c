/*
 * Posts email confirmation tokens for advisor and client accounts and queries the
 * is-email-confirmed endpoint. Every response is parsed through ParseResponseContent, so a
 * non-success status throws and a 401 also logs the user out.
 */
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class ConfirmEmailApi : IConfirmEmailApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public ConfirmEmailApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        public async Task<APIActionResponse> ConfirmAdvisorEmail(string token)
        {
            // The token is serialized as a JSON string, so the body is the quoted token.
            HttpResponseMessage response = await _httpClient.PostAsJsonAsync<string>("api/authenticate/confirm-email-advisor", token);
            return await _apiBase.ParseResponseContent<APIActionResponse>(response);
        }

        public async Task<APIActionResponse> ConfirmClientEmail(string token)
        {
            HttpResponseMessage response = await _httpClient.PostAsJsonAsync<string>("api/authenticate/confirm-email-client", token);
            return await _apiBase.ParseResponseContent<APIActionResponse>(response);
        }

        public async Task<APIActionResponse<bool>> IsConfirmed()
        {
            // Typing the null as object makes the body the JSON literal null. The request sends no
            // data of its own, and the answer comes back as the bool inside APIActionResponse.
            object nullEntity = null;
            HttpResponseMessage response = await _httpClient.PostAsJsonAsync<object>("api/authenticate/is-email-confirmed", nullEntity);
            return await _apiBase.ParseResponseContent<APIActionResponse<bool>>(response);
        }
    }
}
