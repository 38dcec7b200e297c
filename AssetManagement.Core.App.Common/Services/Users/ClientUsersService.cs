/*
 * Calls the API's user endpoints on the client side, posting or getting JSON through the shared
 * HTTP client service, which attaches the stored bearer token before each call. Most results are
 * decoded by the injected API base helper. GetByFilter and AdvisorClientCreateAsync instead
 * deserialize the body themselves with case-insensitive property names, and GetById uses the
 * client's typed GET. Methods that act on the current advisor or client send a JSON null body.
 */
using AssetManagement.Core.App.Common.Interfaces.Users;
using System;
using System.Threading.Tasks;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using System.Text.Json;
using AssetManagement.Core.Models.ServiceResponses;

namespace AssetManagement.Core.App.Common.Services.Users
{
    public class ClientUsersService : IClientUsersService
    {
        /// <summary>
        /// Decodes the response bodies for most methods here.
        /// </summary>
        private readonly IApiBase _apiBase;
        /// <summary>
        /// Adds the stored bearer token to each request, and a post that fails comes back as a 503
        /// response instead of an exception.
        /// </summary>
        private readonly IHttpClientService _httpClient;

        public ClientUsersService(
            IHttpClientService httpClient,
            IApiBase apiBase)
        {
            _httpClient = httpClient;
            _apiBase = apiBase;
        }

        /// <summary>
        /// Returns list of clinet based on the advisor id
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public async Task<PagedResults<ClientModel>?> GetAdvisorClientsByFilter(UserFilterModel filter, PaginationModel pagination)
        {
            //Set up the filter and pagination
            FilterEntityRequestModel<UserFilterModel> request = new FilterEntityRequestModel<UserFilterModel>();
            // The filter and the pagination travel together in one FilterEntityRequestModel body.
            request.Filter = filter;
            request.Pagination = pagination;
            var response = await _httpClient.PostAsJsonAsync("api/users/getadvisorclients", request);
            return await _apiBase.ParseResponseContent<PagedResults<ClientModel>?>(response);
        }

        public async Task<PagedResults<UserModel>?> GetByFilter(UserFilterModel filter, PaginationModel pagination)
        {
            FilterEntityRequestModel<UserFilterModel> request = new FilterEntityRequestModel<UserFilterModel>();
            request.Filter = filter;
            request.Pagination = pagination;
            var response = await _httpClient.PostAsJsonAsync("api/users/getbyfilter", request);

            // The body is read as text and decoded here with case-insensitive names, so JSON
            // property names match the model whatever their casing.
            var responseContent = await response.Content.ReadAsStringAsync();
            return System.Text.Json.JsonSerializer.Deserialize<PagedResults<UserModel>>(responseContent,  new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }
        /// <summary>
        /// Gets the client count of the current advisor
        /// </summary>
        /// <returns></returns>
        public async Task<APIGetEntityResponse<int>?> GetCurrentAdvisorClientCount()
        {
            //Make our request
            object? nullObject=null;
            // A null object is serialized as the JSON literal null, so the request still carries a
            // body.
            var response = await _httpClient.PostAsJsonAsync("api/users/get-current-advisor-client-count", nullObject);
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<int>?>(response);
        }


        /// <summary>
        /// Removes a client
        /// </summary>
        /// <returns></returns>
        public async Task<APIActionResponse<ClientModel>?> RemoveCurrentClient()
        {

            object? valueNull=null;
            // Uses the same null-body pattern as the client count call.
            var response = await _httpClient.PostAsJsonAsync("api/users/remove-current-client", valueNull);
            return await _apiBase.ParseResponseContent<APIActionResponse<ClientModel>?>(response);
        }

        /// <summary>
        /// Removes the current advisor
        /// </summary>
        /// <returns></returns>
        public async Task<APIActionResponse<ClientModel>?> RemoveCurrentAdviser()
        {

            object? valueNull = null;
            var response = await _httpClient.PostAsJsonAsync("api/users/remove-current-advisor", valueNull);
            return await _apiBase.ParseResponseContent<APIActionResponse<ClientModel>?>(response);
        }


        public async Task<ActionResponse<ClientModel, ClientDeleteValidationErrors>?> RemoveAdvisorClient(int publicId)
        {
            // The bare number is the whole request body; for example, publicId 42 posts 42.
            var response = await _httpClient.PostAsJsonAsync("api/users/remove-advisor-client", publicId);
            // The result pairs the removed ClientModel with ClientDeleteValidationErrors, and the
            // parsed type allows null.
            return await _apiBase.ParseResponseContent<ActionResponse<ClientModel, ClientDeleteValidationErrors>?>(response);
        }

        /// <summary>
        /// Adds a client to the advisors list  of clients we are managing
        /// </summary>
        /// <param name="model"> An instance with properties:email, name,publicId and phone filled</param>
        /// <returns></returns>
        public async Task<CreateEntityResponse<UserModel?, UserAdvisorAddClientValidationErrors>?> AdvisorClientCreateAsync(UserModel model)
        {
            var response = await _httpClient.PostAsJsonAsync("api/users/addclient", model);
            // Decoded directly, as in GetByFilter; validation errors come back inside the same
            // CreateEntityResponse.
            return JsonSerializer.Deserialize<CreateEntityResponse<UserModel?, UserAdvisorAddClientValidationErrors>?>
              (await response.Content.ReadAsStringAsync(), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }

      
        /// <summary>
        /// Gets a user
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<UserModel?> GetById(int id)
        {
            // The id goes into the query string, so 7 gives api/users/getbyid/?id=7.
            // GetAsJsonAsync has no catch, so failures reach the caller instead of becoming a 503
            // response.
            return await _httpClient.GetAsJsonAsync<UserModel?>(
                "api/users/getbyid/?id=" + id);
        }
    }
}
