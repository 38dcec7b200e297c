/*
 * Request and result shapes exchanged with a hardware signing device for message signing, public
 * key export, transaction signing and device metadata. Lowercase result member names and the
 * @string escape keep serialized names exactly as spelled. The two key requests hold the coin
 * network both as a private enum and as its integer, set together by SetCoinNetwork.
 */
namespace AssetManagement.Core.Models.HardwareDevices.Ledger
{
    public class LedgerSignMessageRequest
    {
        public string Message { get; set; } = default!;
        public string KeyPath { get; set; } = default!;

        private LedgerCoinNetwork _network;

        /// <summary>
        /// Stores the enum and copies its integer into the public CoinNetwork; writing CoinNetwork
        /// directly leaves _network out of step.
        /// </summary>
        public void SetCoinNetwork(LedgerCoinNetwork network)
        {
            _network = network;
            CoinNetwork = (int)_network;
        }

        public int CoinNetwork { get; set; }
    }

    public class LedgerGetPublicKeyRequest
    {
        public string KeyPath { get; set; } = default!;

        private LedgerCoinNetwork _network;

        /// <summary>
        /// Same pairing of enum and integer as in LedgerSignMessageRequest.
        /// </summary>
        public void SetCoinNetwork(LedgerCoinNetwork network)
        {
            _network = network;
            CoinNetwork = (int)_network;
        }

        public int CoinNetwork { get; set; }
    }

    public class LedgerSignMessageResult
    {
        public bool success { get; set; } = default!;
        public string signature { get; set; } = default!;
    }

    public class LedgerGetPublicKeyResult
    {
        public bool success { get; set; } = default!;
        public string xpub { get; set; } = default!;
    }


    /// <summary>
    /// Carries each input's previous transaction, output index and redeem script, the associated
    /// keysets and a partial transaction with outputs; the lists start null despite default!.
    /// </summary>
    public class LedgerSignTransactionRequest
    {
        public List<LedgerSignTransactionRequestInput> Inputs { get; set; } = default!;
        public List<string> AssociatedKeysets { get; set; } = default!; 
        public string PartialTxWithOutputs { get; set; } = default!;
    }

    public class LedgerSignTransactionRequestInput
    {
        public string PrevTransaction { get; set; } = default!;
        public int UtxoIndex { get; set; } = default!;
        public string RedeemScript { get; set; } = default!;
    }

    /// <summary>
    /// Result holds success and error, while Signatures stays null until assigned.
    /// </summary>
    public class LedgerSignTransactionResult
    {
        public LedgerCallbackResult Result { get; set; } = default!;
        public List<string> Signatures { get; set; } = default!;
    }

    public class LedgerCallbackResult
    {
        public bool Success { get; set; } = default!;
        public string Error { get; set; } = default!;
    }


    public class LedgerGetMetaDataRoot
    {
        public string spec { get; set; } = default!;
        public string model { get; set; } = default!;
        public LedgerVersion version { get; set; } = default!;
        public LedgerMCUVersion mcuVersion { get; set; } = default!;
        public string label { get; set; } = default!;
        public bool pin { get; set; } = default!;
        public bool passphrase { get; set; } = default!;
    }
    public class LedgerVersion
    {
        public int major { get; set; } = default!;
        public int minor { get; set; } = default!;
        public int patch { get; set; } = default!;
        /// <summary>
        /// The @ prefix lets a property be named after the string keyword; its actual name is plain
        /// string.
        /// </summary>
        public string @string { get; set; } = default!;
    }

    public class LedgerMCUVersion
    {
        public int major { get; set; } = default!;
        public int minor { get; set; } = default!;
        public string @string { get; set; } = default!;
    }

}
