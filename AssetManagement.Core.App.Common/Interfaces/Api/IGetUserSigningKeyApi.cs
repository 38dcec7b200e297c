/*
 * Declares a call that fetches the current user's signing key, wrapped in a get-entity response.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetUserSigningKeyApi
{
    Task<APIGetEntityResponse<SigningKeyModel>> GetUserKey();
}
