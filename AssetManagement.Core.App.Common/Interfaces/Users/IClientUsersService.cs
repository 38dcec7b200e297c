/*
 * Declares user and client queries and removals. Return shapes vary: filtered lists come back as
 * paged results and the lookup by id as a nullable model. The create and remove calls return
 * either responses typed with validation errors or API response wrappers.
 */
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.ServiceResponses;
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Interfaces.Users;

public interface IClientUsersService
{
    Task<CreateEntityResponse<UserModel, UserAdvisorAddClientValidationErrors>> AdvisorClientCreateAsync(UserModel model);
    Task<PagedResults<ClientModel>> GetAdvisorClientsByFilter(UserFilterModel filter, PaginationModel pagination);
    Task<PagedResults<UserModel>> GetByFilter(UserFilterModel filter, PaginationModel pagination);
    /// <summary>
    /// The result is nullable, so callers must handle a null UserModel.
    /// </summary>
    Task<UserModel?> GetById(int id);
    Task<APIGetEntityResponse<int>> GetCurrentAdvisorClientCount();
    /// <summary>
    /// Failures come back as ClientDeleteValidationErrors inside an ActionResponse rather than
    /// through an API response wrapper.
    /// </summary>
    Task<ActionResponse<ClientModel, ClientDeleteValidationErrors>> RemoveAdvisorClient(int publicId);
    Task<APIActionResponse<ClientModel>> RemoveCurrentAdviser();
    Task<APIActionResponse<ClientModel>> RemoveCurrentClient();
}
