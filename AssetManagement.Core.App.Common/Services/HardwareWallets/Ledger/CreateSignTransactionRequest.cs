/*
 * Assembles the request a Ledger device needs to sign a transaction. For each input in
 * OrderedInputs it fetches the previous transaction's hex from the block explorer and records the
 * redeem script, output index and derivation path. It then adds the partial transaction hex with
 * outputs. Inputs and AssociatedKeysets are filled in the same loop, so entry n of each belongs to
 * the same input.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.Common.Interfaces.HardwareWallets.Ledger;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AssetManagement.Core.App.Common.Services.HardwareWallets.Ledger
{
    public class CreateSignTransactionRequest : ICreateSignTransactionRequest
    {
        private readonly IGetTransactionHexApi _transactionHexApi;
        private readonly IBlockExplorerApi _blockExplorerApi;

        public CreateSignTransactionRequest(IGetTransactionHexApi transactionHexApi, IBlockExplorerApi blockExplorerApi)
        {
            _transactionHexApi = transactionHexApi;
            _blockExplorerApi = blockExplorerApi;
        }

        public async Task<LedgerSignTransactionRequest> CreateLedgerSignRequest(TransactionModel transaction, SigningKeyModel signingKey)
        {
            LedgerSignTransactionRequest request = new LedgerSignTransactionRequest
            {
                Inputs = new List<LedgerSignTransactionRequestInput>()
            };
            List<string> keySets = new List<string>();
            foreach (var i in transaction.OrderedInputs)
            {
                // Each previous-transaction lookup is awaited in turn, one request per input. An
                // error status throws HttpRequestException, and then no request is returned.
                request.Inputs.Add(new LedgerSignTransactionRequestInput
                {
                    PrevTransaction = await _blockExplorerApi.GetTransactionHex(i.OnchainTransactionId),
                    RedeemScript = i.Address.RedeemScriptHex,
                    UtxoIndex = i.OnchainTransactionInputIndex,
                });
                // Example: Bip 44, derivations 0, 0, 0 and child 1/3 give 44'/0'/0'/0'/1/3. The
                // four account levels are hardened and the two child levels are not.
                keySets.Add($"{signingKey.Bip}'/{signingKey.FirstDerivation}'/{signingKey.SecondDerivation}'/{signingKey.ThirdDerivation}'/{i.Address.ChildKeyFirstDerivation}/{i.Address.ChildKeySecondDerivation}");
            }
            request.AssociatedKeysets = keySets;
            request.PartialTxWithOutputs = await _transactionHexApi.GetPartialTransactionOutputsHex(transaction);
            return request;
        }
    }
}
