/*
 * Wraps the server's transaction routes: co-signing, creating, filtering, fetching by id,
 * cancelling, and listing a client's transactions. Each method makes one HTTP call through the
 * injected client and hands the response to the shared parser, which builds the typed wrapper
 * named at the call. Get is the only method that builds a request object, bundling filter and
 * pagination before posting. GetById and GetClientTransactions use GET, and the rest use POST.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Services.Api;

public class TransactionApi : ITransactionApi
{
    private readonly IHttpClientService _httpClient;
    private readonly IApiBase _apiBase;

    public TransactionApi(IHttpClientService httpClient, IApiBase apiBase)
    {
        _httpClient = httpClient;
        _apiBase = apiBase;
    }

    public async Task<APIActionResponse<TransactionCosignaturesModel>> ClientCoSign(TransactionCosignaturesModel model)
    {
        // Posts the co-signatures model and expects a co-signatures model back inside an action
        // response.
        var response = await _httpClient.PostAsJsonAsync<TransactionCosignaturesModel>("api/transaction/client-cosign", model);
        return await _apiBase.ParseResponseContent<APIActionResponse<TransactionCosignaturesModel>>(response);
    }

    public async Task<APICreateEntityResponse<TransactionModel>> Create(TransactionModel model)
    {
        // Posts the new transaction and parses a create-entity response holding a transaction
        // model.
        var response = await _httpClient.PostAsJsonAsync<TransactionModel>("api/transaction/create", model);
        return await _apiBase.ParseResponseContent<APICreateEntityResponse<TransactionModel>>(response);
    }

    public async Task<APIGetEntityResponse<List<TransactionModel>>> Get(TransactionFilterModel filter, PaginationModel pagination)
    {
        // Filter and pagination travel together in one body, so this read is sent as a POST. Both
        // values are copied as given, including null.
        var request = new FilterEntityRequestModel<TransactionFilterModel>();
        request.Filter = filter;
        request.Pagination = pagination;

        // The client-filter route returns the matching transactions as a list inside a get-entity
        // response.
        var response = await _httpClient.PostAsJsonAsync<FilterEntityRequestModel<TransactionFilterModel>>("api/transaction/client-filter-transactions", request);
        return await _apiBase.ParseResponseContent<APIGetEntityResponse<List<TransactionModel>>>(response);
    }

    public async Task<APIGetEntityResponse<TransactionModel>> GetById(int id)
    {
        // The id is appended by string concatenation; for example, id 42 gives
        // api/transaction/getbyid/?id=42.
        var response = await _httpClient.GetAsync("api/transaction/getbyid/?id=" + id);
        return await _apiBase.ParseResponseContent<APIGetEntityResponse<TransactionModel>>(response);
    }

    public async Task<APIUpdateEntityResponse<TransactionModel>> Cancel(int id)
    {
        // The id is posted as the body rather than put in the URL. The reply is an update-entity
        // response holding a transaction model.
        var response = await _httpClient.PostAsJsonAsync<int>("api/transaction/cancel", id);
        return await _apiBase.ParseResponseContent<APIUpdateEntityResponse<TransactionModel>>(response);
    }

    public async Task<APIGetEntityListResponse<TransactionListItemModel>> GetClientTransactions()
    {
        // The request takes no parameters. The reply is a get-entity-list response of list-item
        // models rather than full transaction models.
        var response = await _httpClient.GetAsync("api/transaction/client-get-transactions");
        return await _apiBase.ParseResponseContent<APIGetEntityListResponse<TransactionListItemModel>>(response);
    }
}
