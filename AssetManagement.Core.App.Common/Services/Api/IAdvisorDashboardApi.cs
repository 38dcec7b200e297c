/*
 * Declares four parameterless asynchronous calls. Each returns a get-response wrapper around a
 * distinct advisor dashboard model: primary, AUM balances, fees and client info.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.App.Common.Services.Api;

public interface IAdvisorDashboardApi
{

    Task<APIGetEntityResponse<AdvisorPrimaryDashboardModel>> GetPrimaryDashboard();
    Task<APIGetEntityResponse<AdvisorAUMBalancesDashboarModel>> GetAUMBalancesDashboar();
    Task<APIGetEntityResponse<AdvisorFeesDashboardModel>> GetAdvisorFeeDashboardMetrics();
    Task<APIGetEntityResponse<AdvisorClientInfoDashboardModel>> GetAdvisorClientInfoDashboardMetrics();
}
