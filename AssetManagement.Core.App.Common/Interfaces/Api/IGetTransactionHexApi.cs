/*
 * Declares a call that returns a transaction's partial outputs as a hex string.
 */
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetTransactionHexApi
{
    Task<string> GetPartialTransactionOutputsHex(TransactionModel model);
}
