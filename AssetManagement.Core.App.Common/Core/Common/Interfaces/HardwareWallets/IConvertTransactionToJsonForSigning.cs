using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;

namespace AssetManagement.Core.Common.Interfaces.HardwareWallets;

/// <summary>
/// Builds a device's inputs and outputs for co-signing a transaction with the key of one entity.
/// </summary>
public interface IConvertTransactionToJsonForSigning
{
    List<object> ParseTransactionInputs(WalletModel wallet, TransactionModel transaction, SigningEntityType signingKeyEntity);
    List<object> ParseTransactionOutputs(TransactionModel transaction, WalletModel wallet, SigningEntityType signingKeyEntity);
}
