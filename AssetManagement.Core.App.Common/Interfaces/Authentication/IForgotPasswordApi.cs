/*
 * Declares two calls. The first takes an email string and returns a validation result response.
 * The second takes a ForgotPasswordModel and returns an update response with a UserModel.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.App.Common.Interfaces.Authentication;

public interface IForgotPasswordApi
{
    Task<APIServiceValidationResultResponse> SendForgotPasswordToken(string email);
    Task<APIUpdateEntityResponse<UserModel>> ResetForgotPassword(ForgotPasswordModel model);
}
