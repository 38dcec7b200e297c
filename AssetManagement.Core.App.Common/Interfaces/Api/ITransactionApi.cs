/*
 * Declares the asynchronous transaction calls: cancel, client co-signing, create, fetch by id,
 * filtered fetch and a client list. Each returns a typed API response wrapper around
 * TransactionModel or a related model.
 */
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.ServiceResponses;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface ITransactionApi
{
    /// <summary>
    /// Cancelling returns an update response that carries the transaction, not a delete response.
    /// </summary>
    Task<APIUpdateEntityResponse<TransactionModel>> Cancel(int id);
    Task<APIActionResponse<TransactionCosignaturesModel>> ClientCoSign(TransactionCosignaturesModel model);
    Task<APICreateEntityResponse<TransactionModel>> Create(TransactionModel model);
    Task<APIGetEntityResponse<TransactionModel>> GetById(int id);
    /// <summary>
    /// Takes a filter and a pagination model but returns a plain list, so no page totals appear in
    /// this signature.
    /// </summary>
    Task<APIGetEntityResponse<List<TransactionModel>>> Get(TransactionFilterModel filter, PaginationModel pagination);
    Task<APIGetEntityListResponse<TransactionListItemModel>> GetClientTransactions();
}
