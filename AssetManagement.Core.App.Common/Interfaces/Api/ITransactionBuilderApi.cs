/*
 * Declares four asynchronous builder calls. Each takes its own request model and returns a
 * TransactionModel wrapped in an API response, two as action responses and two as get responses.
 */
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.ServiceResponses;
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface ITransactionBuilderApi
{
    Task<APIActionResponse<TransactionModel>> CustodyFeeTransaction(CustodyFeeTransactionRequestModel request);
    Task<APIActionResponse<TransactionModel>> CustomerWithdrawal(CustomerWithdrawalTransactionRequestModel request);
    Task<APIGetEntityResponse<TransactionModel>> MigrateToNewAdvisorTransaction(MigrateToNewAdvisorTransactionRequestModel request);
    /// <summary>
    /// Takes the same MigrateWalletTransactionRequestModel that IMigrateWalletApi's key and advisor
    /// calls take.
    /// </summary>
    Task<APIGetEntityResponse<TransactionModel>> MigrateToNewClientKeyTransaction(MigrateWalletTransactionRequestModel request);
}
