/*
 * Logs the user out on the client side. It deletes the stored access and refresh tokens, tells the
 * authentication state provider the user has left, and clears the Authorization header so later
 * requests go out without credentials. No server call is made.
 */
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using Blazored.LocalStorage;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class LogoutUserApi : ILogoutUserApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly ILocalStorage _localStorage;
        private readonly Microsoft.AspNetCore.Components.Authorization.AuthenticationStateProvider _authenticationStateProvider;

        public LogoutUserApi(IHttpClientService httpClient, ILocalStorage localStorage, Microsoft.AspNetCore.Components.Authorization.AuthenticationStateProvider authenticationStateProvider)
        {
            _httpClient = httpClient;
            _localStorage = localStorage;
            _authenticationStateProvider = authenticationStateProvider;


        }
        public async Task Logout()
        {
            await _localStorage.RemoveItemAsync("authToken");
            await _localStorage.RemoveItemAsync("authRefreshToken");
            ((Services.Authentication.ApiAuthenticationStateProvider)_authenticationStateProvider).MarkUserAsLoggedOut();
            _httpClient.DefaultRequestHeaders.Authorization = null;
        }
    }
}
