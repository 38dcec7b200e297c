/*
 * Declares advisor lookups for the current advisor, a search by advisor code, and the advisor
 * linked to the current client.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetAdvisorApi
{
    Task<APIGetEntityResponse<AdvisorModel>> GetCurrentAdvisor();
    Task<APIGetEntityResponse<AdvisorSearchResultModel>> SearchAdvisorCode(string code);
    Task<APIGetEntityResponse<AdvisorModel>> GetClientAdvisor();
}
