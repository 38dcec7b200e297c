/*
 * Posts a wallet model to one of three wallet routes that send backup details to an advisor or
 * client, or Electrum details to a client. Each reply goes through the shared parser into an
 * action response. The methods differ only in the route string, and none keeps state beyond the
 * injected HTTP client and parser.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Users;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Services.Api;

public class SendBackupWalletDetailsEmailApi : ISendBackupWalletDetailsEmailApi
{

    private readonly IHttpClientService _httpClient;
    private readonly IApiBase _apiBase;

    public SendBackupWalletDetailsEmailApi(IHttpClientService httpClient,
        IApiBase apiBase)
    {
        _httpClient = httpClient;
        _apiBase = apiBase;
    }
    public async Task<APIActionResponse> SendBackupAdvisor(WalletModel wallet)
    {
        // Routes here are full relative paths written inline, with no shared prefix field.
        var response = await _httpClient.PostAsJsonAsync<WalletModel>("api/wallet/send-backup-wallet-details-advisor", wallet);

        return await _apiBase.ParseResponseContent<APIActionResponse>(response);
    }

    public async Task<APIActionResponse> SendBackupClient(WalletModel wallet)
    {
        // Same as SendBackupAdvisor except for the client backup route.
        var response = await _httpClient.PostAsJsonAsync<WalletModel>("api/wallet/send-backup-wallet-details-client", wallet);

        return await _apiBase.ParseResponseContent<APIActionResponse>(response);
    }

    public async Task<APIActionResponse> SendClientElectrum(WalletModel wallet)
    {
        // Sends the same wallet model to the Electrum details route, which exists only for the
        // client.
        var response = await _httpClient.PostAsJsonAsync<WalletModel>("api/wallet/send-electrum-details-client", wallet);

        return await _apiBase.ParseResponseContent<APIActionResponse>(response);
    }

}
