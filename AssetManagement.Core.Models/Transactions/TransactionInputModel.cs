/*
 * Describes one input of a transaction together with the signatures collected for it. A separate
 * signature row type ties a signature string to one input and one signing key by id.
 * TransactionInputModel keeps its stored fields apart from the address, previous transaction and
 * sighash bytes, which are filled from other entities.
 */
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.Wallet;
using System;
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Transactions
{
    public class TransactionInputModel
    {
        #region properties
        public int Id { get; set; }
        public int TransactionId { get; set; }
        public int WalletAddressId { get; set; }
        public string OnchainTransactionId { get; set; }
        public int OnchainTransactionInputIndex { get; set; }
        public decimal Amount { get; set; }
        public int InputAddressFirstDerivation { get; set; }
        public int InputAddressSecondDerivation { get; set; }
        public TransactionInputType Type { get; set; }

        /// <summary>
        /// Initialized to an empty list, so a new input reports zero signatures instead of null.
        /// </summary>
        public List<TransactionInputSignatureModel> Signatures { get; set; } = new List<TransactionInputSignatureModel>();

        #endregion
        #region external entities used...
        public WalletAddressModel Address { get; set; }
        public Hex PrevTransaction { get; set; }
        public byte[] InputSigHash { get; set; }

        #endregion

    }

    public class TransactionInputSignatureModel
    {
        public int Id { get; set; }
        /// <summary>
        /// These two ids link each signature row to exactly one input and one signing key.
        /// </summary>
        public int TransactionInputId { get; set; }
        public int SigningKeyId { get; set; }
        public string  Signature { get; set; }
    }
}
