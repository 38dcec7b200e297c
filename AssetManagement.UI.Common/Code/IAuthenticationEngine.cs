/*
 * Declares the authentication operations the UI relies on: plain, two-factor and two-factor-reset
 * login, logout, changing two-factor settings, and token checks for existence, expiry, roles and
 * refresh. It also exposes the Blazor AuthenticationState and an event tied to the token nearing
 * expiry.
 */
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.TwoFactor;
using AssetManagement.Core.Models.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AssetManagement.UI.Common.Code;

public interface IAuthenticationEngine
{
    event EventHandler<TokenAboutToExpireEventArgs> OnTokenAboutToExpire;
    Task<ChangeTwoFactorResponseModel> ChangeTwoFactor(ChangeTwoFactorModel model);
    Task<ResetTwoFactorAuthenticatorModel> ChangeTwoFactorRequest();
    Task<AuthenticationState> GetAuthenticationState();
    Task<List<UserRole>> GetRolesFromToken();
    Task<DateTime> GetTokenExpirey();
    Task<bool> IsTokenExpired();
    Task<LoginResultModel> Login(LoginModel loginModel);
    Task<LoginResultModel> LoginResetTwoFactor(LoginModel loginModel);
    Task<LoginResultModel> LoginTwoFactor(LoginModel loginModel);
    Task LogoutUser();
    Task RefreshToken();
    Task<ResetTwoFactorAuthenticatorModel> RequestResetTwoFactor(LoginModel loginModel);
    Task StartRefreshTimeForExistingToken();
    Task<bool> TokenExists();
}
