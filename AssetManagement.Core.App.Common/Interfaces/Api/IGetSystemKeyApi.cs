/*
 * Declares a call that fetches the system signing key, wrapped in a get-entity response.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.SigningKeys;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetSystemKeyApi
{
    Task<APIGetEntityResponse<SigningKeyModel>> GetSystemKey();
}
