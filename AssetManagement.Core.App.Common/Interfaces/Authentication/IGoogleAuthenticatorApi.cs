/*
 * Declares six asynchronous two-factor calls covering setup generation, verify-and-enable,
 * disable, status query and a change pair. The first four return API response wrappers, while the
 * last two return their models directly.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.TwoFactor;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.App.Common.Interfaces.Authentication;

public interface IGoogleAuthenticatorApi
{
    Task<APIGetEntityResponse<GoogleAuthSetupModel>> GenerateGoogleAuthSecretKeyAndUrl();
    Task<APIGetEntityResponse<bool>> VerifyGoogleAuthInitialTotpAndEnable(InitialGoogleAuthVerifyModel model);
    Task<APIActionResponse<DisableGoogleAuthValidationResult>> DisableGoogleAuth(DisableTwoFactorModel model);
    Task<APIGetEntityResponse<bool>> IsGoogleAuthEnabled();
    /// <summary>
    /// Takes no input and returns its model unwrapped, unlike ChangeTwoFactor, which takes a
    /// ChangeTwoFactorModel.
    /// </summary>
    Task<ResetTwoFactorAuthenticatorModel> ChangeTwoFactorRequest();
    Task<ChangeTwoFactorResponseModel> ChangeTwoFactor(ChangeTwoFactorModel model);
    
}
