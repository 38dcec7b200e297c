/*
 * Handles authenticator setup and changes against the authenticate routes. It can generate a
 * secret key and URL, verify the first TOTP to enable it, check whether it is on, disable it, and
 * make two change calls. Each method sends one request and passes the reply to the shared API base
 * for parsing. The wrapper type differs per call, and the two change calls parse bare models
 * rather than a wrapper.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.TwoFactor;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GoogleAuthenticatorApi : IGoogleAuthenticatorApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;
        public GoogleAuthenticatorApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }
        public async Task<APIGetEntityResponse<GoogleAuthSetupModel>> GenerateGoogleAuthSecretKeyAndUrl()
        {
            var response = await _httpClient.GetAsync("api/authenticate/generate-google-auth-secretkey-url");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<GoogleAuthSetupModel>>(response);
        }

        /// <summary>
        /// The result is a wrapped bool that this method returns without acting on it.
        /// </summary>
        public async Task<APIGetEntityResponse<bool>> VerifyGoogleAuthInitialTotpAndEnable(InitialGoogleAuthVerifyModel model)
        {
            var response = await _httpClient.PostAsJsonAsync("api/authenticate/verify-initial-google-auth-totp-and-enable", model);
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<bool>>(response);
        }

        /// <summary>
        /// This returns an APIActionResponse rather than an APIGetEntityResponse, carrying a
        /// validation result type from the Users models namespace.
        /// </summary>
        public async Task<APIActionResponse<Models.Users.DisableGoogleAuthValidationResult>> DisableGoogleAuth(DisableTwoFactorModel model)
        {
            var response = await _httpClient.PostAsJsonAsync("api/authenticate/disable-google-auth", model);
            return await _apiBase.ParseResponseContent<APIActionResponse<Models.Users.DisableGoogleAuthValidationResult>>(response);
        }

        public async Task<APIGetEntityResponse<bool>> IsGoogleAuthEnabled()
        {
            var response = await _httpClient.GetAsync("api/authenticate/is-google-auth-enabled");
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<bool>>(response);
        }

        public async Task<ResetTwoFactorAuthenticatorModel> ChangeTwoFactorRequest()
        {

            // A typed null is passed because a bare null literal gives the generic value parameter
            // no type to infer. The request carries no model data, and the route ends with a
            // trailing slash.
            object? nullObject = null;
            var response = await _httpClient.PostAsJsonAsync("api/authenticate/change-two-factor-request/", nullObject);
            return await _apiBase.ParseResponseContent<ResetTwoFactorAuthenticatorModel>(response);
        }

        public async Task<AssetManagement.Core.Models.TwoFactor.ChangeTwoFactorResponseModel> ChangeTwoFactor(AssetManagement.Core.Models.TwoFactor.ChangeTwoFactorModel model)
        {

            // This posts the change model to a route with a trailing slash and parses the reply as
            // a bare ChangeTwoFactorResponseModel.
            var response = await _httpClient.PostAsJsonAsync("api/authenticate/change-two-factor/", model);
            return await _apiBase.ParseResponseContent<AssetManagement.Core.Models.TwoFactor.ChangeTwoFactorResponseModel>(response);
        }
    }
}
