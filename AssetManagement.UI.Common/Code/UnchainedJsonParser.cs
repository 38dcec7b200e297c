/*
 * Turns a TransactionModel into lists of loosely typed objects: one derivation path per input, one
 * input record per input and one output record per output. ParseKeyPaths and ParseInputs both walk
 * OrderedInputs, so entry i in each list describes the same input. Amounts are converted from
 * bitcoin to satoshis and stored as strings.
 */
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.UnitConversions;
using System.Collections.Generic;

namespace AssetManagement.UI.Common.Code;

public class UnchainedJsonParser
{
    public UnchainedJsonParser()
    {
    }

    /// <summary>
    /// Parse the key paths
    /// </summary>
    public List<object> ParseKeyPaths(TransactionModel transaction, SigningKeyModel key)
    {
        List<object> parsedKeypaths = new();

        foreach (TransactionInputModel input in transaction.OrderedInputs)
        {
            // Four hardened steps come from the signing key and two unhardened steps from the
            // input's address; for example, Bip 48, derivations 0, 0 and 2, and child steps 0 and
            // 5 give m/48'/0'/0'/2'/0/5.
            string keyPath = $"m/{key.Bip}'/{key.FirstDerivation}'/{key.SecondDerivation}'/{key.ThirdDerivation}'/{input.Address.ChildKeyFirstDerivation}/{input.Address.ChildKeySecondDerivation}";
            parsedKeypaths.Add(keyPath);
        }
        return parsedKeypaths;
    }

    /// <summary>
    /// Parse the inputs
    /// </summary>
    public List<object> ParseInputs(TransactionModel transaction, SigningKeyModel key)
    {
        List<object> inputs = new();

        foreach (TransactionInputModel input in transaction.OrderedInputs)
        {
            UnchainedInput uciInput = new UnchainedInput();
            // The BTC amount is converted with BitcoinToSatoshis and then turned into a string.
            uciInput.AmountSats = BitcoinUnitConversions.BitcoinToSatoshis(input.Amount).ToString();
            uciInput.TxId = input.OnchainTransactionId;
            uciInput.Index = input.OnchainTransactionInputIndex;
            uciInput.RedeemScriptHex = input.Address.RedeemScriptHex;
            inputs.Add(uciInput);
        }

        return inputs;
    }

    /// <summary>
    /// Parse the ouputs
    /// </summary>
    public List<object> ParseOutputs(TransactionModel transaction)
    {
        List<object> outputs = new();

        foreach (TransactionOutputModel output in transaction.OrderedOutputs)
        {

            UnchainedOutput uciOutput = new UnchainedOutput();
            uciOutput.Address = output.Address;
            uciOutput.AmountSats = BitcoinUnitConversions.BitcoinToSatoshis(output.Amount).ToString();

            // Only change outputs set IsChange and get a redeem script, taken from ChangeAddress;
            // all other outputs leave both fields unset.
            if (output.IsChange)
            {
                uciOutput.IsChange = true;
                uciOutput.RedeemScriptHex = output.ChangeAddress.RedeemScriptHex;
            }
            outputs.Add(uciOutput);
        }
            
        return outputs;
    }
}
