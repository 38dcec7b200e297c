/*
 * Declares ten asynchronous calls for migrating a wallet. Each returns a task of an API response
 * wrapper, and six of them wrap a ClientMigrateWalletRequestModel. Several calls take no argument,
 * so the request they act on is not passed in by the caller. The interface itself sets no order in
 * which the calls must be made.
 */
using AssetManagement.Core.App.Common.Services.Api;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Wallet;
using System.Net.Http.Json;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IMigrateWalletApi
{
    Task<APIActionResponse> ConfirmAdvisorLostKey(AdvisorLostKeyRequestModel request);
    Task<APICreateEntityResponse<ClientMigrateWalletRequestModel>> ClientCreateNewKey(MigrateWalletTransactionRequestModel request);
    Task<APIGetEntityResponse<ClientMigrateWalletRequestModel>> ConfirmKeysCreateWallet();
    /// <summary>
    /// Takes the second-factor code as a plain string, and the signature places no limit on its
    /// format.
    /// </summary>
    Task<APIGetEntityResponse<ClientMigrateWalletRequestModel>> ConfirmTransferTwoFactor(string twoFactor);
    Task<APIGetEntityResponse<WalletAddressModel>> GetNewClientKeyReceivingAddress(SigningKeyModel newKey);
    Task<APIGetEntityResponse<ClientMigrateWalletRequestModel>> Remove();
    /// <summary>
    /// Unlike the client-key call, this one takes a string code rather than a SigningKeyModel, and
    /// returns an action response instead of a get response.
    /// </summary>
    Task<APIActionResponse<WalletAddressModel>> GetNewAdvisorKeyReceivingAddress(string advisorCode);
    Task<APICreateEntityResponse<ClientMigrateWalletRequestModel>> ClientSelectNewAdvisor(MigrateWalletTransactionRequestModel request);
    Task<APICreateEntityResponse<ClientMigrateWalletRequestModel>> StartMigrationSetClientNewKey(MigrateWalletTransactionRequestModel request);
    Task<APIDeleteEntityResponse> Cancel();
}
