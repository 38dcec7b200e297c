// Stand-in for the platform's back-end: the bitcoin rules it and the device stand-ins share
// (2-of-3 sorted multisig P2WSH on testnet, segwit signature hashes).
using System.Text;
using NBitcoin;
using NBitcoin.Crypto;

namespace AssetManagement.Api.Stub;

public static class Bitcoin
{
    public static readonly Network Network = Network.TestNet;

    public static ExtKey Root(string seed) => ExtKey.CreateFromSeed(Hashes.SHA256(Encoding.UTF8.GetBytes(seed)));

    /// <summary>BIP67: the public keys sorted, m of them needed.</summary>
    public static Script Multisig(int m, IEnumerable<PubKey> keys) =>
        PayToMultiSigTemplate.Instance.GenerateScriptPubKey(m, keys.OrderBy(k => k.ToHex(), StringComparer.Ordinal).ToArray());

    public static BitcoinAddress Address(Script witnessScript) => witnessScript.WitHash.GetAddress(Network);

    public static Script ScriptOf(string address) => BitcoinAddress.Create(address, Network).ScriptPubKey;

    public static Money Btc(decimal amount) => Money.Coins(amount);

    public static Transaction NewTransaction(IEnumerable<(string TxId, int Index)> inputs, IEnumerable<TxOut> outputs)
    {
        var tx = Network.CreateTransaction();
        tx.Version = 1;
        foreach (var (txId, index) in inputs)
        {
            tx.Inputs.Add(new OutPoint(uint256.Parse(txId), index));
        }
        tx.Outputs.AddRange(outputs);
        return tx;
    }

    public static uint256 SignatureHash(Transaction tx, int input, Script witnessScript, Money amount) =>
        tx.GetSignatureHash(witnessScript, input, SigHash.All, new TxOut(amount, witnessScript.WitHash.ScriptPubKey), HashVersion.WitnessV0);

    /// <summary>
    /// The key a device or extended key gives at a path such as "m/48'/1'/0'/2'/0/1" or "48'/1'/0'/2'".
    /// </summary>
    public static KeyPath Path(string path) => KeyPath.Parse(path.StartsWith("m") ? path : "m/" + path);

    public static KeyPath Path(IEnumerable<long> path) => new(path.Select(p => (uint)p).ToArray());

    /// <summary>The same key whatever version bytes encode it (xpub, tpub, vpub ...).</summary>
    public static ExtPubKey ParseExtKey(string extendedKey)
    {
        byte[] data = NBitcoin.DataEncoders.Encoders.Base58Check.DecodeData(extendedKey);
        return new ExtPubKey(data.Skip(4).ToArray());
    }

    public static string Encode(ExtPubKey key, uint version)
    {
        byte[] data = BitConverter.GetBytes(version).Reverse().Concat(key.ToBytes()).ToArray();
        return NBitcoin.DataEncoders.Encoders.Base58Check.EncodeData(data);
    }

    /// <summary>The hash a Bitcoin signed message signs: the magic prefix, the length, the message.</summary>
    private static uint256 MessageHash(string message)
    {
        byte[] text = Encoding.UTF8.GetBytes(message);
        byte[] data = Encoding.ASCII.GetBytes("\x18Bitcoin Signed Message:\n").Concat(new NBitcoin.Protocol.VarInt((ulong)text.Length).ToBytes()).Concat(text).ToArray();
        return Hashes.DoubleSHA256(data);
    }

    /// <summary>A Bitcoin signed message in base64: the recovery header, then r and s.</summary>
    public static string SignMessage(Key key, string message)
    {
        var signature = key.SignCompact(MessageHash(message));
        return Convert.ToBase64String(new[] { (byte)(27 + 4 + signature.RecoveryId) }.Concat(signature.Signature).ToArray());
    }

    public static bool VerifyMessage(PubKey key, string message, string signature)
    {
        byte[] data = Convert.FromBase64String(signature);
        return data.Length == 65 && PubKey.RecoverCompact(MessageHash(message), new CompactSignature((data[0] - 27) & 3, data[1..])) == key;
    }

    public const uint Xpub = 0x0488B21E;
    public const uint Tpub = 0x043587CF;
}
