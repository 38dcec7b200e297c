/*
 * Asks the server to build transactions under the api/transactionbuilder route. The builds are for
 * a client withdrawal, a custody fee, or a wallet migration to a new advisor or a new client key.
 * Each request model is posted as the body, and every response passes through the shared parser.
 * Withdrawal and fee builds come back as action responses, while the two migration builds come
 * back as get-entity responses, all carrying a transaction model. The class keeps no state beyond
 * the injected HTTP client and parser.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Services.Api;

public class TransactionBuilderApi : ITransactionBuilderApi
{
    /// <summary>
    /// Route prefix with no trailing slash; each endpoint suffix supplies its own leading slash.
    /// </summary>
    private static string _urlBase = "api/transactionbuilder";
    private readonly IHttpClientService _httpClient;
    private readonly IApiBase _apiBase;

    public TransactionBuilderApi(IHttpClientService httpClient, IApiBase apiBase)
    {
        _httpClient = httpClient;
        _apiBase = apiBase;
    }

   
    public async Task<APIActionResponse<TransactionModel>> CustomerWithdrawal(CustomerWithdrawalTransactionRequestModel request)
    {
        // Posts the withdrawal request and returns the built transaction inside an action
        // response.
        var response = await _httpClient.PostAsJsonAsync<CustomerWithdrawalTransactionRequestModel>(_urlBase + "/client-withdrawal", request);
        return await _apiBase.ParseResponseContent<APIActionResponse<TransactionModel>>(response);
    }

    public async Task<APIActionResponse<TransactionModel>> CustodyFeeTransaction(CustodyFeeTransactionRequestModel request)
    {
        // Same flow as CustomerWithdrawal on the custody-fee route, with its own request type.
        var response = await _httpClient.PostAsJsonAsync<CustodyFeeTransactionRequestModel>(_urlBase + "/custody-fee-withdrawal", request);
        return await _apiBase.ParseResponseContent<APIActionResponse<TransactionModel>>(response);
    }

    public async Task<APIGetEntityResponse<TransactionModel>> MigrateToNewAdvisorTransaction(MigrateToNewAdvisorTransactionRequestModel request)
    {
        // Takes a dedicated advisor-migration request type, unlike the client-key variant below,
        // and returns a get-entity response.
        var response = await _httpClient.PostAsJsonAsync<MigrateToNewAdvisorTransactionRequestModel>(_urlBase + "/migrate-wallet-new-advisor", request);
        return await _apiBase.ParseResponseContent<APIGetEntityResponse<TransactionModel>>(response);
    }

    public async Task<APIGetEntityResponse<TransactionModel>> MigrateToNewClientKeyTransaction(MigrateWalletTransactionRequestModel request)
    {
        // Uses the same request type that MigrateWalletApi posts when starting a migration, here
        // sent to the new-client-key builder route.
        var response = await _httpClient.PostAsJsonAsync<MigrateWalletTransactionRequestModel>(_urlBase + "/migrate-wallet-new-client-key", request);
        return await _apiBase.ParseResponseContent<APIGetEntityResponse<TransactionModel>>(response);
    }

}
