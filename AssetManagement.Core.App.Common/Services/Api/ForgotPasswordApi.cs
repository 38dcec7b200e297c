/*
 * Covers two calls behind a forgotten password. SendForgotPasswordToken posts an email to the
 * generatepasswordtoken endpoint, and ResetForgotPassword posts a ForgotPasswordModel to the
 * forgotpassword endpoint. Both parse their responses with ParseResponseContent, so a failure
 * status throws, and a 401 also logs out and redirects to /login.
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
    public class ForgotPasswordApi : IForgotPasswordApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public ForgotPasswordApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        public async Task<APIUpdateEntityResponse<UserModel>> ResetForgotPassword(ForgotPasswordModel model)
        {
            HttpResponseMessage response = await _httpClient.PostAsJsonAsync<ForgotPasswordModel>("api/authenticate/forgotpassword", model);
            return await _apiBase.ParseResponseContent<APIUpdateEntityResponse<UserModel>>(response);
        }

        public async Task<APIServiceValidationResultResponse> SendForgotPasswordToken(string email)
        {
            // The email is serialized as a JSON string, so the body is the quoted address.
            HttpResponseMessage response = await _httpClient.PostAsJsonAsync<string>("api/authenticate/generatepasswordtoken", email);
            return await _apiBase.ParseResponseContent<APIServiceValidationResultResponse>(response);
        }
    }
}
