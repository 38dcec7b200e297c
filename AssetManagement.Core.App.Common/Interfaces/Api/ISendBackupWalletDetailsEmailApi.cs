/*
 * Declares three asynchronous email calls. Each takes a full WalletModel and returns a non-generic
 * action response with no typed payload.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface ISendBackupWalletDetailsEmailApi
{
    Task<APIActionResponse>SendBackupAdvisor(WalletModel wallet);
    Task<APIActionResponse>SendBackupClient(WalletModel wallet);
    Task<APIActionResponse> SendClientElectrum(WalletModel wallet);
}
