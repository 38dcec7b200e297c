/*
 * Declares two asynchronous registration calls. Both take a RegisterModel and return a
 * RegisterResultModel directly, with no API response wrapper.
 */
using AssetManagement.Core.Models.Authentication;

namespace AssetManagement.Core.App.Common.Interfaces.Authentication;

public interface IClientAuthService
{
    Task<RegisterResultModel> RegisterAdvisor(RegisterModel registerModel);
    Task<RegisterResultModel> RegisterClient(RegisterModel registerModel);
}
