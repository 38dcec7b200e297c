using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;

namespace AssetManagement.Core.Common.Interfaces.HardwareWallets.Ledger;

/// <summary>
/// Builds the request a Ledger signs a multisig transaction from.
/// </summary>
public interface ICreateSignTransactionRequest
{
    Task<LedgerSignTransactionRequest> CreateLedgerSignRequest(TransactionModel transaction, SigningKeyModel signingKey);
}
