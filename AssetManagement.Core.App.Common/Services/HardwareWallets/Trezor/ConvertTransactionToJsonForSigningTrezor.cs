/*
 * Builds the input and output objects a Trezor device expects for signing a multisig Bitcoin
 * transaction, one object per transaction input or output, in their stored order. Each input gets
 * a key path, the reference to the previous output, a satoshi amount and a multisig block whose
 * public keys are ordered by the injected sorter. The key path is the signer's hardened path plus
 * the address's two child derivations. The wallet-based methods look up cosigner nodes through the
 * wallet's keys, while AdvisorParseTransactionInputs takes them straight from the address keys.
 * Results are List<object>, so plain outputs and change outputs can share one list even though
 * they are different types.
 */
using AssetManagement.Core.Common.Interfaces.HardwareWallets;
using AssetManagement.Core.Common.Interfaces.Services.BlockchainProtocol;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Wallet;
using AssetManagement.Core.UnitConversions;

namespace AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor
{
    public class ConvertTransactionToJsonForSigningTrezor : IConvertTransactionToJsonForSigning
    {


        /// <summary>
        /// Sets the order of public keys in every multisig block built here, for inputs and change
        /// outputs alike.
        /// </summary>
        private readonly ISortKeysLexicographically _sortKeys;

        public ConvertTransactionToJsonForSigningTrezor( ISortKeysLexicographically sortKeys)
        {

            _sortKeys = sortKeys;

        }

        //Parse input with a signing key instead of a wallet
        public List<object> AdvisorParseTransactionInputs(SigningKeyModel parentWalletKey, TransactionModel transaction)
        {
            // The hardened prefix comes from parentWalletKey for every input, so only the two
            // address-level derivations differ from one input to the next.
            List<object> trezorInputs = new List<object>();
            foreach (var input in transaction.OrderedInputs)
            {
                TrezorTxInput trezorInput = new TrezorTxInput();
                
                List<object> addressIndex = TrezorUtilities.ReturnHardenedKeyPath(parentWalletKey);
                // The address's two child derivations follow the hardened prefix; for example,
                // derivations 0 and 5 become the last two entries of address_n.
                addressIndex.Add(input.Address.ChildKeyFirstDerivation);
                addressIndex.Add(input.Address.ChildKeySecondDerivation);
                trezorInput.address_n = addressIndex;
                // prev_hash and prev_index together identify the earlier on-chain output that this
                // input spends.
                trezorInput.prev_index = input.OnchainTransactionInputIndex;
                trezorInput.prev_hash = input.OnchainTransactionId;
                // The enum member name is sent unchanged as the script type string.
                trezorInput.script_type = input.Type.ToString();
                // The amount is converted by BitcoinToSatoshis and then sent as a string.
                trezorInput.amount = BitcoinUnitConversions.BitcoinToSatoshis(input.Amount).ToString();
                var addressKeys = _sortKeys.ReturnSortedAddressKeys(input.Address.SigningKeys.ToList());

                //Add the multisig portion of the input
                var trezorPubkeys = new List<TrezorPubkey>();
                foreach (var addressKey in addressKeys)
                {
                    TrezorPubkey acctPubkey = new TrezorPubkey();
                    // The node is taken directly from the address key; the wallet-based methods
                    // instead fetch it through the wallet's keys and fill in address_n.
                    acctPubkey.node = addressKey.ExtendedPublicKey;
                    acctPubkey.address_n = new List<object>();
                    //leave address_n empty
                    trezorPubkeys.Add(acctPubkey);

                }
                trezorInput.multisig = new TrezorMultisig();
                trezorInput.multisig.pubkeys = trezorPubkeys;
                // Signatures already collected on the input are passed through in their stored
                // order and are not reordered here to match the sorted public keys.
                trezorInput.multisig.signatures = input.Signatures.Select(x => x.Signature).ToList();
                // The required signature count is fixed at 2 instead of being read from a wallet;
                // for example, a three-key address lists three pubkeys with m = 2.
                trezorInput.multisig.m = 2;
                trezorInputs.Add(trezorInput);

            }
            return trezorInputs;
        }



        /// <summary>
        /// Builds device inputs for the wallet member named by signingEntity: that member's key
        /// supplies the hardened path, and the wallet's keys supply every cosigner node.
        /// </summary>
        public List<object> ParseTransactionInputs(WalletModel wallet, TransactionModel transaction, SigningEntityType signingEntity)
        {

            List<object> trezorInputs = new List<object>();
            foreach (var input in transaction.OrderedInputs)
            {
                TrezorTxInput trezorInput = new TrezorTxInput();
                // First throws InvalidOperationException if no wallet key belongs to
                // signingEntity, and with several matches the first in WalletKeys order wins. The
                // lookup runs again for every input but returns the same key each time.
                WalletKeyModel walletKey = wallet.WalletKeys.First(x => x.SigningKey.SigningEntity == signingEntity);
                List<object> addressIndex = TrezorUtilities.ReturnHardenedKeyPath(walletKey.SigningKey);
                addressIndex.Add(input.Address.ChildKeyFirstDerivation);
                addressIndex.Add(input.Address.ChildKeySecondDerivation);
                trezorInput.address_n = addressIndex;
                trezorInput.prev_index = input.OnchainTransactionInputIndex;
                trezorInput.prev_hash = input.OnchainTransactionId;
                //You must specify script type correctly
                trezorInput.script_type = input.Type.ToString();
                //converting to the lowest unit of measurement
                trezorInput.amount = BitcoinUnitConversions.BitcoinToSatoshis(input.Amount).ToString();

                //Need to put the public keys in lexicological order and the signatures in the same order as the public keys
                var addressKeys = _sortKeys.ReturnSortedAddressKeys(input.Address.SigningKeys.ToList());

                //Add the multisig portion of the input
                var trezorPubkeys = new List<TrezorPubkey>();

                //Need to loop through the walletKeys of our users wallet and get the corresponding signing keys via the wallet keys
                foreach (var addressKey in addressKeys)
                {
                    // Single throws unless exactly one wallet key has this address key's
                    // SigningKeyId, so every address key must appear in the wallet exactly once.
                    SigningKeyModel walletSigningKey = wallet.WalletKeys.Single(x => x.SigningKeyId == addressKey.SigningKeyId).SigningKey;
                    TrezorPubkey acctPubkey = new TrezorPubkey();
                    acctPubkey.node = walletSigningKey.ExtendedPublicKey;
                    acctPubkey.address_n = new List<object>();
                    // address_n holds the same two child derivations that end the signer's own
                    // path, for example [0, 5], whereas the advisor variant leaves it empty.
                    acctPubkey.address_n.Add(input.Address.ChildKeyFirstDerivation);
                    acctPubkey.address_n.Add(input.Address.ChildKeySecondDerivation);
                    trezorPubkeys.Add(acctPubkey);

                }
                trezorInput.multisig = new TrezorMultisig();
                trezorInput.multisig.pubkeys = trezorPubkeys;
                // No signatures are carried over here, and m comes from the wallet; for example, a
                // 2-of-3 wallet gives m = 2.
                trezorInput.multisig.signatures = new List<string>();
                //Trezor expects this to just be a number so we can leave it empty here and packed frames wont be needed either
                trezorInput.multisig.m = wallet.SignaturesRequired;
                trezorInputs.Add(trezorInput);

            }
            return trezorInputs;
        }

        /// <summary>
        /// Treats every output, change included, as a pay-to-address output with a fixed script
        /// type, so none is described by key path or multisig keys.
        /// </summary>
        public List<object> ParseTransactionOutputs(TransactionModel transaction)
        {
            List<object> trezorOutputs = new List<object>();
            foreach (var output in transaction.OrderedOutputs)
            {
                TrezorTxOutput trezorOutput = new TrezorTxOutput();
                trezorOutput.script_type = "PAYTOADDRESS";
                trezorOutput.amount = BitcoinUnitConversions.BitcoinToSatoshis(output.Amount).ToString();
                trezorOutput.address = output.Address;
                trezorOutputs.Add(trezorOutput);
            }
            return trezorOutputs;
        }

        /// <summary>
        /// Change outputs are described by key path and multisig keys, built the same way as
        /// inputs, while all other outputs are sent by address.
        /// </summary>
        public List<object> ParseTransactionOutputs(TransactionModel transaction, WalletModel wallet, SigningEntityType signingEntity)
        {
            List<object> trezorOutputs = new List<object>();
            foreach (var output in transaction.OrderedOutputs)
            {
                if (output.Purpose == TransactionOutputPurpose.Change)
                {
                    TrezorTxChangeOutput trezorChangeOutput = new TrezorTxChangeOutput();

                    // This is the same signer lookup as in ParseTransactionInputs, and it throws
                    // in the same way when signingEntity has no key.
                    WalletKeyModel walletKey = wallet.WalletKeys.First(x => x.SigningKey.SigningEntity == signingEntity);
                    List<object> addressIndex = TrezorUtilities.ReturnHardenedKeyPath(walletKey.SigningKey);
                    // The path ends in the change address's derivations rather than those of a
                    // spent input.
                    addressIndex.Add(output.ChangeAddress.ChildKeyFirstDerivation);
                    addressIndex.Add(output.ChangeAddress.ChildKeySecondDerivation);
                    trezorChangeOutput.address_n = addressIndex;
                    trezorChangeOutput.script_type = output.Type.ToString();
                    trezorChangeOutput.amount = BitcoinUnitConversions.BitcoinToSatoshis(output.Amount).ToString();
                    var addressKeys = _sortKeys.ReturnSortedAddressKeys(output.ChangeAddress.SigningKeys.ToList());




                    //Need to loop through the walletKeys of our users wallet and get the corresponding signing keys via the wallet keys
                    var trezorPubkeys = new List<TrezorPubkey>();
                    foreach (var addressKey in addressKeys)
                    {
                        // Single throws if a change address key is missing from the wallet's keys
                        // or appears more than once.
                        SigningKeyModel walletSigningKey = wallet.WalletKeys.Single(x => x.SigningKeyId == addressKey.SigningKeyId).SigningKey;
                        TrezorPubkey acctPubkey = new TrezorPubkey();
                        acctPubkey.node = walletSigningKey.ExtendedPublicKey;
                        acctPubkey.address_n = new List<object>();
                        acctPubkey.address_n.Add(output.ChangeAddress.ChildKeyFirstDerivation);
                        acctPubkey.address_n.Add(output.ChangeAddress.ChildKeySecondDerivation);
                        trezorPubkeys.Add(acctPubkey);

                    }
                    trezorChangeOutput.multisig = new TrezorMultisig();
                    trezorChangeOutput.multisig.pubkeys = trezorPubkeys;
                    trezorChangeOutput.multisig.signatures = new List<string>();
                    // An output has no signatures yet, and m matches the wallet's requirement, as
                    // it does for inputs.
                    trezorChangeOutput.multisig.m = wallet.SignaturesRequired;
                    trezorOutputs.Add(trezorChangeOutput);
                }


                else
                {
                    TrezorTxOutput trezorOutput = new TrezorTxOutput();
                    // Non-change outputs keep their own script type, unlike the one-argument
                    // overload, which always sends PAYTOADDRESS.
                    trezorOutput.script_type = output.Type.ToString();

                    trezorOutput.amount = BitcoinUnitConversions.BitcoinToSatoshis(output.Amount).ToString();
                    trezorOutput.address = output.Address;
                    trezorOutputs.Add(trezorOutput);
                }

            }
            return trezorOutputs;
        }

      

     
    }
}
