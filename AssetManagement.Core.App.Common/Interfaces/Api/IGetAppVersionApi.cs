/*
 * Declares calls that fetch the client and advisor app version numbers as integers.
 */
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetAppVersionApi
{
    Task<APIGetEntityResponse<int>> GetClientAppVersion();
    Task<APIGetEntityResponse<int>> GetAdvisorAppVersion();
}
