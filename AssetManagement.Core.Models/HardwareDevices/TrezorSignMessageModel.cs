/*
 * Mirrors the JSON of a hardware wallet's calls: message signing, public key export for one or
 * many keys, transaction signing with multisig inputs and outputs, address confirmation and device
 * metadata, plus a Hex wrapper convertible to and from string. Snake and camel case member names
 * match those keys as written. Amounts travel as strings, and several path members are typed
 * object so they can hold a list or a string. Result types pre-create their payload collections,
 * while other reference members stay null until set.
 */
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.HardwareDevices
{
    /// <summary>
    /// Wraps a string and converts implicitly both ways, so a Hex and a string can be used in place
    /// of each other; the value is fixed at construction.
    /// </summary>
    public class Hex
    {
        private readonly string _value = default!;
        /// <summary>
        /// Leaves the value null, so converting a default Hex to string gives null.
        /// </summary>
        public Hex()
        {
            
        }

        public Hex(string value)
        {
            _value = value;
        }

        /// <summary>
        /// A null Hex reference throws NullReferenceException here, since d is dereferenced.
        /// </summary>
        public static implicit operator string(Hex d)
        {
            // Just return the value directly.
            return d._value;
        }

        public static implicit operator Hex(string d)
        {
            return new Hex(d);
        }

    }

    public class TrezorSignMessageRequest
    {
        public string coin { get; set; } = default!;
        /// <summary>
        /// Typed object so it can carry any path shape; pathStr holds a text form separately.
        /// </summary>
        public object path { get; set; } = default!;
        public string pathStr { get; set; } = default!;
        public string message { get; set; } = default!;
    }

    public class TrezorSignMessagePayload
    {
        public string address { get; set; } = default!;
        public string signature { get; set; } = default!;
        public string error { get; set; } = default!;
    }

    public class TrezorSignMessageRoot
    {
        public bool success { get; set; } = default!;
        public TrezorSignMessagePayload payload { get; set; } = default!;
    }



    // getPublicKey
    public class TrezorGetPublicKeyPayload
    {
        public List<long> path { get; set; } = default!;
        public string serializedPath { get; set; } = default!;
        public string xpub { get; set; } = default!;
        public string xpubSegwit { get; set; } = default!;
        public string chainCode { get; set; } = default!;
        public long childNum { get; set; } = default!;
        public string publicKey { get; set; } = default!;
        public long fingerprint { get; set; } = default!;
        public int depth { get; set; } = default!;
        public string error { get; set; } = default!;
    }

    public class TrezorGetPublicKeyResult
    {
        public bool success { get; set; } = default!;
        public TrezorGetPublicKeyPayload payload { get; set; } = default!;

        /// <summary>
        /// Creates payload and its path list up front, so readers can reach payload.path before any
        /// data arrives; the payload strings stay null.
        /// </summary>
        public TrezorGetPublicKeyResult()
        {
            payload = new TrezorGetPublicKeyPayload();
            payload.path = new List<long>();
        }
    }

    // getPublicKey
    public class TrezorGetManyPublicKeysResult
    {
        public bool success { get; set; } = default!;
        public List<TrezorGetPublicKeyPayload> payload { get; set; } = default!;

        /// <summary>
        /// Starts with an empty list, so an unfilled result enumerates zero keys.
        /// </summary>
        public TrezorGetManyPublicKeysResult()
        {
            payload = new List<TrezorGetPublicKeyPayload>();
        }
    }


    public class TrezorPublicKeyRequest
    {
        public string KeyPath { get; set; } = default!;
        public string UserEmailForManifest { get; set; } = default!;

        private TrezorCoinNetwork _network;
        /// <summary>
        /// Read-only and recomputed as the enum member name; before SetCoinNetwork it names the
        /// enum's zero value, or gives "0" if no member has that value.
        /// </summary>
        public string CoinNetwork { get { return _network.ToString(); } }

        public void SetCoinNetwork(TrezorCoinNetwork network)
        {
            _network = network;
        }
    }

    /// <summary>
    /// Numeric payload fields such as depth, fingerprint and childNum are held here as strings.
    /// </summary>
    public class TrezorPublicKeyResult
    {
        public string PublicKey { get; set; } = default!;
        public string ChainCode { get; set; } = default!;
        public string Depth { get; set; } = default!;
        public string FingerPrint { get; set; } = default!;
        public string ChildNum { get; set; } = default!;
        public string XPub { get; set; } = default!;
        public string XPubSegwit { get; set; } = default!;
    }


    // signTransaction
    public class TrezorSignTransactionResponseRoot
    {
        public bool success { get; set; } = default!;
        public TrezorSignTransactionResponse payload { get; set; } = default!;

    }
    public class TrezorSignTransactionResponse
    {
        public string error { get; set; } = default!;
        public string serializedTx { get; set; } = default!;
        public string[] signatures { get; set; } = default!;
    }


    /// <summary>
    /// Outputs are typed by the abstract base, so any derived output shape can be added.
    /// </summary>
    public class TrezorSignTransactionRequest
    {
        public List<TrezorTxInput> inputs { get; set; } = default!;
        public List<TrezorTxOutputBase> outputs { get; set; } = default!;
    }

    // signTransaction
    public class TrezorPubkey
    {
        public string node { get; set; } = default!;
        public List<object> address_n { get; set; } = default!;
    }

    public class TrezorTxOutput
    {
        public string script_type { get; set; } = default!;
        public string amount { get; set; } = default!;
        public string address { get; set; } = default!;
    }

    /// <summary>
    /// Not derived from TrezorTxOutputBase, so it cannot be added to
    /// TrezorSignTransactionRequest.outputs.
    /// </summary>
    public class TrezorTxChangeOutput
    {
        public object address_n { get; set; } = default!;
        public string script_type { get; set; } = default!;
        public string amount { get; set; } = default!;
        public TrezorMultisig multisig { get; set; } = default!;
    }


    // multisig class
    public class TrezorMultisig
    {
        public List<TrezorPubkey> pubkeys { get; set; } = default!;
        public List<string> signatures { get; set; } = default!;
        public int m { get; set; } = default!;
    }

    /// <summary>
    /// TrezorTxInput, which the request's inputs use, does not derive from this and repeats these
    /// fields with multisig added.
    /// </summary>
    public abstract class TrezorInputBase
    {
        public int prev_index { get; set; }
        public string prev_hash { get; set; } = default!;
        public string amount { get; set; } = default!;
        public string script_type { get; set; } = default!;
    }

    public class TrezorSpendWitness : TrezorInputBase
    {
        public object address_n { get; set; } = default!;
        /// <summary>
        /// Fixes script_type at construction, though the public setter still allows a later change.
        /// </summary>
        public TrezorSpendWitness()
        {
            script_type = "SPENDWITNESS";
        }
    }

    public class TrezorTxInput
    {
        public object address_n { get; set; } = default!;
        public int prev_index { get; set; } = default!;
        public string prev_hash { get; set; } = default!;
        public string script_type { get; set; } = default!;
        public TrezorMultisig multisig { get; set; } = default!;
        public string amount { get; set; } = default!;
    }

    public abstract class TrezorTxOutputBase
    {
        public string script_type { get; set; } = default!;
        public string amount { get; set; } = default!;
    }

    /// <summary>
    /// Same members as TrezorTxAddressOutput; both add only an address to the base.
    /// </summary>
    public class TrezorPayToAddress : TrezorTxOutputBase
    {
        public string address { get; set; } = default!;
    }

    public class TrezorTxAddressOutput : TrezorTxOutputBase
    {
        public string address { get; set; } = default!;
    }

    public class TrezorTxMultisigOutput : TrezorTxOutputBase
    {
        public object address_n { get; set; } = default!; // either (array or string) compatibleAssert(param.node, "HDNodePathType") || compatibleAssert(param.address_n, "Array", "hardened/unhardened");
        public TrezorMultisig multisig { get; set; } = default!;
    }

    public class ConfirmAddressOnDeviceRoot
    {
        /// <summary>
        /// A list of object lets mixed element types bind.
        /// </summary>
        public List<object> path { get; set; } = default!;
        public string serializedPath { get; set; } = default!;
        public string address { get; set; } = default!;
    }

    public class TrezorGetMetaDataRoot
    {
        public string spec { get; set; } = default!;
        public string model { get; set; } = default!;
        public TrezorVersion version { get; set; } = default!;
        public string label { get; set; } = default!;
        public bool pin { get; set; } = default!;
        public bool passphrase { get; set; } = default!;
    }
    public class TrezorVersion
    {
        public int major { get; set; } = default!;
        public int minor { get; set; } = default!;
        public int patch { get; set; } = default!;
        public string @string { get; set; } = default!;
    }
}
