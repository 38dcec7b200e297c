/*
 * Declares a call that confirms a wallet's key by wallet id and returns validation results.
 */
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IConfirmWalletKeyApi
{
    Task<APIServiceValidationResultResponse> ConfirmKey(int walletId);
}
