/*
 * Sends wallet-migration requests under the api/migratewallet route. Each method turns its HTTP
 * response into a typed API response through the shared parser. Every method makes exactly one
 * POST and returns what the parser produces, and no state is kept between calls beyond the
 * injected HTTP client and parser. Some calls post a null body, while others send a migration
 * request model, a signing key, a lost-key request or a two-factor code. The routes cover moving a
 * wallet to a new advisor key or a new client key, confirming, cancelling and removing a
 * migration.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Services.Api;

public class MigrateWalletApi : IMigrateWalletApi
{
    /// <summary>
    /// Relative route prefix joined to each endpoint by plain string concatenation. It has no
    /// trailing slash, so every suffix below begins with one.
    /// </summary>
    private static string _urlBase = "api/migratewallet";
    /// <summary>
    /// Injected HTTP client used for every call; this class only ever posts through it.
    /// </summary>
    private readonly IHttpClientService _httpClient;
    /// <summary>
    /// Shared parser that converts each HTTP response into the typed response wrapper named at the
    /// call site.
    /// </summary>
    private readonly IApiBase _apiBase;

    public MigrateWalletApi(IHttpClientService httpClient,
        IApiBase apiBase)
    {
        _httpClient = httpClient;
        _apiBase = apiBase;
    }

    public async Task<APIActionResponse<WalletAddressModel>> GetNewAdvisorKeyReceivingAddress(string advisorCode)
    {
        // The advisor code is interpolated into the query string exactly as given, and the POST
        // sends a null body. The reply is an action response carrying the receiving address.
        var response = await _httpClient.PostAsync(_urlBase + $"/migrate-to-new-advisor-key-address?advisorCode={advisorCode}", null);
        return await _apiBase.ParseResponseContent<APIActionResponse<WalletAddressModel>>(response);
    }

    public async Task<APICreateEntityResponse<ClientMigrateWalletRequestModel>> ClientSelectNewAdvisor(MigrateWalletTransactionRequestModel request)
    {
        // Posts the migration request to start moving the wallet to a new advisor. The reply is
        // parsed as a create-entity response holding the migration request record.
        var response = await _httpClient.PostAsJsonAsync<MigrateWalletTransactionRequestModel>(_urlBase + "/start-migration-to-new-advisor", request);
        return await _apiBase.ParseResponseContent<APICreateEntityResponse<ClientMigrateWalletRequestModel>>(response);
    }

    public async Task<APIGetEntityResponse<WalletAddressModel>> GetNewClientKeyReceivingAddress(AssetManagement.Core.Models.SigningKeys.SigningKeyModel newKey)
    {
        // Sends the new signing key as the body and expects a receiving address back in a
        // get-entity response, not an action response as in the advisor variant.
        var response = await _httpClient.PostAsJsonAsync<AssetManagement.Core.Models.SigningKeys.SigningKeyModel>(_urlBase + $"/migrate-to-new-client-key-address", newKey);
        return await _apiBase.ParseResponseContent<APIGetEntityResponse<WalletAddressModel>>(response);
    }

    public async Task<APICreateEntityResponse<ClientMigrateWalletRequestModel>> StartMigrationSetClientNewKey(MigrateWalletTransactionRequestModel request)
    {
        // Uses the same request and response types as ClientSelectNewAdvisor; only the set-key
        // route differs.
        var response = await _httpClient.PostAsJsonAsync<MigrateWalletTransactionRequestModel>(_urlBase + "/start-migration-set-key", request);
        return await _apiBase.ParseResponseContent<APICreateEntityResponse<ClientMigrateWalletRequestModel>>(response);
    }

    public async Task<APICreateEntityResponse<ClientMigrateWalletRequestModel>> ClientCreateNewKey(MigrateWalletTransactionRequestModel request)
    {
        // Posts to the plain start-migration route. This method, ClientSelectNewAdvisor and
        // StartMigrationSetClientNewKey share one request type and one response type and differ
        // only in route.
        var response = await _httpClient.PostAsJsonAsync<MigrateWalletTransactionRequestModel>(_urlBase + $"/start-migration", request);
        return await _apiBase.ParseResponseContent<APICreateEntityResponse<ClientMigrateWalletRequestModel>>(response);
    }

    public async Task<APIGetEntityResponse<ClientMigrateWalletRequestModel>> ConfirmKeysCreateWallet()
    {
        // Posts a null body and parses the migration request record from a get-entity response.
        var response = await _httpClient.PostAsync(_urlBase + "/confirm-create-new-wallet", null);
        return await _apiBase.ParseResponseContent<APIGetEntityResponse<ClientMigrateWalletRequestModel>>(response);
    }

    public async Task<APIGetEntityResponse<ClientMigrateWalletRequestModel>> Remove()
    {
        // Posts a null body to the remove route and returns the parsed migration request record.
        // Cancel instead returns a delete-entity response.
        var response = await _httpClient.PostAsync(_urlBase + "/remove", null);
        return await _apiBase.ParseResponseContent<APIGetEntityResponse<ClientMigrateWalletRequestModel>>(response);
    }

    public async Task<APIGetEntityResponse<ClientMigrateWalletRequestModel>> ConfirmTransferTwoFactor(string twoFactor)
    {
        // Sends the two-factor code as the body under the confirm-create-transaction route. The
        // reply carries the migration request record.
        var response = await _httpClient.PostAsJsonAsync<string>(_urlBase + "/confirm-create-transaction", twoFactor);
        return await _apiBase.ParseResponseContent<APIGetEntityResponse<ClientMigrateWalletRequestModel>>(response);
    }

    public async Task<APIActionResponse> ConfirmAdvisorLostKey(AdvisorLostKeyRequestModel request)
    {
        // Posts the lost-key request and parses a plain action response with no entity payload.
        var response = await _httpClient.PostAsJsonAsync<AdvisorLostKeyRequestModel>(_urlBase + "/confirm-advisor-lost-key", request);
        return await _apiBase.ParseResponseContent<APIActionResponse>(response);
    }

    public async Task<APIDeleteEntityResponse> Cancel()
    {
        // Posts a null body to the cancel route and parses a delete-entity response rather than
        // the migration record.
        var response = await _httpClient.PostAsync(_urlBase + "/cancel", null);
        return await _apiBase.ParseResponseContent<APIDeleteEntityResponse>(response);
    }

}
