/*
 * Declares a status check that returns a boolean inside an action response, plus two confirmation
 * calls that each take a token string.
 */
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Interfaces.Authentication;

public interface IConfirmEmailApi
{
    Task<APIActionResponse<bool>> IsConfirmed();

    Task<APIActionResponse> ConfirmAdvisorEmail(string token);
    Task<APIActionResponse> ConfirmClientEmail(string token);
}
