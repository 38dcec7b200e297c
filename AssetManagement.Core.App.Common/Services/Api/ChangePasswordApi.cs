/*
 * Sends a password change for either an advisor or a client account, each to its own endpoint, and
 * passes the response to ParseResponseContent. The two methods differ only in the route. Both
 * return the update wrapper around the user model on success. Any failure status throws, and a 401
 * also logs the user out and redirects to /login.
 */
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.Users;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class ChangePasswordApi : IChangePasswordApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public ChangePasswordApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        public async Task<APIUpdateEntityResponse<UserModel>> ChangePasswordAdvisor(ChangePasswordModel model)
        {
            HttpResponseMessage response = await _httpClient.PostAsJsonAsync<ChangePasswordModel>("api/authenticate/changepassword-advisor", model);
            return await _apiBase.ParseResponseContent<APIUpdateEntityResponse<UserModel>>(response);
        }

        public async Task<APIUpdateEntityResponse<UserModel>> ChangePasswordClient(ChangePasswordModel model)
        {
            HttpResponseMessage response = await _httpClient.PostAsJsonAsync<ChangePasswordModel>("api/authenticate/changepassword-client", model);
            return await _apiBase.ParseResponseContent<APIUpdateEntityResponse<UserModel>>(response);
        }
    }
}
