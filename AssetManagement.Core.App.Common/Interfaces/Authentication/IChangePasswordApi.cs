/*
 * Declares two asynchronous password-change calls, named for advisors and for clients. Both take a
 * ChangePasswordModel and return an update response carrying a UserModel.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.App.Common.Interfaces.Authentication;

public interface IChangePasswordApi
{
    Task<APIUpdateEntityResponse<UserModel>> ChangePasswordAdvisor(ChangePasswordModel model);
    Task<APIUpdateEntityResponse<UserModel>> ChangePasswordClient(ChangePasswordModel model);
}
