/*
 * Signs users in and out against the API's authenticate endpoints, keeps the returned access and
 * refresh tokens in local storage, and runs one System.Timers timer that fires shortly before the
 * access token expires. The three public login methods share one private Login path. On full
 * success that path stores the tokens, marks the user authenticated on the
 * ApiAuthenticationStateProvider and starts the timer. When the timer fires, the callback stops it
 * and either raises OnTokenAboutToExpire or, if the token has already expired, logs the user out.
 * The timer starts again only through a login, RefreshToken or StartRefreshTimeForExistingToken,
 * and each place that stores new tokens then calls startRefreshTimer.
 */
using AssetManagement.API.Client;
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.App.Common.Services.Authentication;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.TwoFactor;
using AssetManagement.Core.Models.Users;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using System;
using System.Collections.Generic;
using System.Timers;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace AssetManagement.UI.Common.Code
{
    public class AuthenticationEngine : IAuthenticationEngine
    {
        private readonly ApiAuthenticationStateProvider _authStateProvider;
        private readonly SignOutSessionStateManager _signOutManager;
        private readonly NavigationManager _navigationManager;
        private readonly ILogoutUserApi _logoutApi;
        private readonly IClearClientAppSessionData _sessionData;
        private readonly IApiClient _apiClient;
        private readonly ILocalStorage _localStorage;

        /// <summary>
        /// One timer for the engine's lifetime; its Elapsed handler is attached once in the
        /// constructor, and start and stop only change its Interval and whether it runs.
        /// </summary>
        private Timer _refreshTokenTimer;

        /// <summary>
        /// Raised from the timer callback, off the caller's flow, with the current expiry while the
        /// token is still valid; the engine does not refresh the token by itself at that point.
        /// </summary>
        public event EventHandler<TokenAboutToExpireEventArgs> OnTokenAboutToExpire;
        /// <summary>
        /// Set while the timer callback is running, so a second Elapsed tick that arrives during
        /// its awaits is ignored rather than raising the event or logging out twice.
        /// </summary>
        bool refreshTokenRunning = false;

        public AuthenticationEngine(
            AuthenticationStateProvider authenticationStateProvider,
            SignOutSessionStateManager signOutManager,
            NavigationManager navigationManager,
            IClearClientAppSessionData sessionData,
            IApiClient apiClient,
            ILocalStorage localStorage,
            ILogoutUserApi logoutApi
        )
        {
            // The registered AuthenticationStateProvider must be an
            // ApiAuthenticationStateProvider; any other type makes this cast throw
            // InvalidCastException when the engine is constructed.
            _authStateProvider = (ApiAuthenticationStateProvider)authenticationStateProvider;
            _signOutManager = signOutManager;
            _navigationManager = navigationManager;
            _sessionData = sessionData;
            _apiClient = apiClient;
            _localStorage = localStorage;
            _logoutApi = logoutApi;
            _refreshTokenTimer = new Timer();
            // The timer is created but not started; nothing fires until startRefreshTimer sets an
            // Interval.
            _refreshTokenTimer.Elapsed += _checkIfTokenCanBeRefreshed;
        }

        //### Public Methods
        public async Task LogoutUser()
        {
            // Stopping first keeps the callback from firing while the session is being torn down,
            // where it could start a second logout.
            stopRefreshTimer();
            _sessionData.ClearSessionData();
            await _signOutManager.SetSignOutState();
            await _logoutApi.Logout();
            // forceLoad false navigates inside the running app instead of reloading the page.
            _navigationManager.NavigateTo("/login", forceLoad: false);
        }

        /// <summary>
        /// Login, LoginTwoFactor and LoginResetTwoFactor differ only in the endpoint passed to the
        /// private Login, so they share its success checks and side effects.
        /// </summary>
        public async Task<LoginResultModel> Login(LoginModel loginModel)
        {
            return await Login(loginModel, "/api/v2/authenticate/login");
        }

        public async Task<LoginResultModel> LoginTwoFactor(LoginModel loginModel)
        {
            return await Login(loginModel, "/api/v2/authenticate/login-two-factor");
        }

        public async Task<LoginResultModel> LoginResetTwoFactor(LoginModel loginModel)
        {
            return await Login(loginModel, "/api/v2/authenticate/login-reset-two-factor");
        }

        public async Task StartRefreshTimeForExistingToken()
        {
            // Schedules the timer from the expiry of a token already held, without posting any
            // login.
            await startRefreshTimer();
        }

        public async Task RefreshToken()
        {
            // Stopped first so the timer cannot fire while the refresh request is outstanding; if
            // the status is not OK or the result is unsuccessful, the timer stays stopped.
            stopRefreshTimer();

            var refreshToken = await _localStorage.GetItemAsync<string>("authRefreshToken");
            // The stored refresh token is the post body, and the reply comes back in the same
            // LoginResultModel shape as a login.
            var refreshResult = await _apiClient.PostEntity<LoginResultModel, string>("/api/v2/authenticate/refresh-token", refreshToken);

            if (refreshResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                if (refreshResult.Entity.Successful)
                {
                    await PersistAuthTokens(refreshResult);
                    // Runs after PersistAuthTokens, so the new schedule is computed once the
                    // replacement tokens are stored.
                    await startRefreshTimer();
                }
            }
        }

        public async Task<ResetTwoFactorAuthenticatorModel> RequestResetTwoFactor(LoginModel loginModel)
        {
            var resetRequestResult = await _apiClient.PostEntity<
                ResetTwoFactorAuthenticatorModel,
                LoginModel
            >("/api/v2/authenticate/reset-two-factor-request", loginModel);

            return resetRequestResult.Entity;
        }

        public async Task<ResetTwoFactorAuthenticatorModel> ChangeTwoFactorRequest()
        {
            // A typed null variable supplies the generic body type object for PostEntity; the body
            // argument itself is null.
            object nullObject = null;
            var changeTwoFactorResult = await _apiClient.PostEntity<
                ResetTwoFactorAuthenticatorModel,
                object
            >("/api/v2/authenticate/change-two-factor-request/", nullObject);

            return changeTwoFactorResult.Entity;
        }

        public async Task<ChangeTwoFactorResponseModel> ChangeTwoFactor(ChangeTwoFactorModel model)
        {
            var changeTwoFactorResult = await _apiClient.PostEntity<
                ChangeTwoFactorResponseModel,
                ChangeTwoFactorModel
            >("/api/v2/authenticate/change-two-factor/", model);

            return changeTwoFactorResult.Entity;
        }

        /// <summary>
        /// This and the next four query methods pass straight through to the
        /// ApiAuthenticationStateProvider and add no checks of their own.
        /// </summary>
        public async Task<DateTime> GetTokenExpirey()
        {
            return await _authStateProvider.GetTokenExpirey();
        }

        public async Task<bool> TokenExists()
        {
            return await _authStateProvider.TokenExists();
        }

        public async Task<bool> IsTokenExpired()
        {
            return await _authStateProvider.IsTokenExpired();
        }
        public async Task<AuthenticationState> GetAuthenticationState()
        {
            return await _authStateProvider.GetAuthenticationStateAsync();
        }

        public async Task<List<UserRole>> GetRolesFromToken()
        {
            return await _authStateProvider.GetRolesFromToken();
        }

        //### Private Methods
        private async Task SetUserAuthenticated(LoginModel loginModel, ApiClientResult<LoginResultModel> loginResult)
        {
            // Tokens are written before the provider is marked authenticated, so they are already
            // stored when the authentication state changes.
            await PersistAuthTokens(loginResult);
            _authStateProvider.MarkUserAsAuthenticated(loginModel.Email);
        }

        private async Task PersistAuthTokens(ApiClientResult<LoginResultModel> loginResult)
        {
            // The keys "authToken" and "authRefreshToken" are read back by RefreshToken and by
            // ServerConnectionManager's AccessTokenProvider, so a renamed key must be changed in
            // each of those places.
            await _localStorage.SetItemAsync<string>("authToken", loginResult.Entity.Token);
            await _localStorage.SetItemAsync<string>("authRefreshToken", loginResult.Entity.RefreshToken);
        }

        private async Task<LoginResultModel> Login(LoginModel loginModel, string LoginApiEndpoint)
        {
            // Clears the previous session's data before the request, even if this login then
            // fails.
            _sessionData.ClearSessionData();
            // Records the client's local clock time on the model that is sent.
            loginModel.ClientTime = DateTime.Now.ToLocalTime();
            var loginResult = await _apiClient.PostEntity<
                LoginResultModel, LoginModel
            >(LoginApiEndpoint, loginModel);

            // Tokens are stored and the timer started only when the status is OK, Successful is
            // true and RequiresTwoFactor is false; for example, a successful reply with
            // RequiresTwoFactor true is returned as it is, with no tokens stored and no timer
            // started.
            if (loginResult.StatusCode == System.Net.HttpStatusCode.OK)
            {
                if (loginResult.Entity.Successful)
                {
                    if (!loginResult.Entity.RequiresTwoFactor)
                    {
                        await SetUserAuthenticated(loginModel, loginResult);
                        await startRefreshTimer();
                    }
                }
            }
            // The entity is returned in every case, so the caller reads success and the two-factor
            // flag from it.
            return loginResult.Entity;
        }

        private void stopRefreshTimer()
        {
            // Stop on a timer that is already stopped has no effect, so callers can stop it
            // unconditionally.
            if (_refreshTokenTimer != null)
            {
                _refreshTokenTimer.Stop();
            }
        }

        private async Task startRefreshTimer()
        {
            var expirey = await GetTokenExpirey();
            var millisecondToExpirey = (expirey - DateTime.UtcNow).TotalMilliseconds;
            // Fires one minute before expiry, e.g. 15 minutes left gives 900000 - 60000 = 840000
            // ms. The interval must be above zero, so with a minute or less left it fires halfway
            // to expiry, and at once if the token has already expired.
            _refreshTokenTimer.Interval = millisecondToExpirey > 60000 ? millisecondToExpirey - 60000 : Math.Max(millisecondToExpirey / 2, 1);
            _refreshTokenTimer.Start();
        }

        /// <summary>
        /// Timer callback, run off the caller's flow; as async void, its exceptions reach no
        /// caller, so they are caught here. The flag stops overlapping runs.
        /// </summary>
        private async void _checkIfTokenCanBeRefreshed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!refreshTokenRunning)
            {
                // Stopped on entry because AutoReset is left at its default, so the timer would
                // otherwise fire again after the same Interval while this run is still awaiting.
                stopRefreshTimer();
                refreshTokenRunning = true;
                try
                {
                    if (!await IsTokenExpired())
                    {
                        var tokenExpirey = await _authStateProvider.GetTokenExpirey();
                        // Expiry is read again here so subscribers get its current value in
                        // TokenAboutToExpireEventArgs.
                        OnTokenAboutToExpire?.Invoke(this, new TokenAboutToExpireEventArgs(tokenExpirey));
                    }
                    else
                    {
                        await LogoutUser();
                        // This navigation follows the /login navigation made inside LogoutUser, so
                        // the user ends on /session-expired.
                        _navigationManager.NavigateTo("/session-expired");
                    }
                }
                catch (Exception)
                {
                    // No stored token to read, or the sign-out failed: the timer stays stopped
                    // until the next login or refresh starts it, and a later API call without a
                    // valid token is answered 401, which sends the user to log in.
                }
                finally
                {
                    refreshTokenRunning = false;
                }
            }
        }
    }
}
