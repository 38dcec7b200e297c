// Stand-in for the hardware devices (no device is attached here): what a Trezor and a Ledger
// would answer, computed from each request with the device's own seed (seed.json deviceSeeds).
// The browser side of the stand-ins is stubs/devices/*.js, which posts each call here.
using System.Text.Json;
using System.Text.Json.Nodes;
using NBitcoin;
using NBitcoin.Crypto;

namespace AssetManagement.Api.Stub;

public static class Devices
{
    private static ExtKey Root(StubState state, string device) => Bitcoin.Root(state.DeviceSeeds[device]);

    private static JsonObject Fail(string error) => new() { ["success"] = false, ["payload"] = new JsonObject { ["error"] = error } };

    private static JsonObject Ok(JsonNode payload) => new() { ["success"] = true, ["payload"] = payload };

    /// <summary>A path as a string ("m/48'/1'/0'/2'", "48'/1'/0'/2'") or as Trezor's numbers; null when empty.</summary>
    private static KeyPath PathOf(JsonNode path)
    {
        if (path is JsonArray numbers) return numbers.Count == 0 ? null : Bitcoin.Path(numbers.Select(n => n.GetValue<long>()));
        string text = path?.GetValue<string>();
        return string.IsNullOrEmpty(text) || text == "m" ? null : Bitcoin.Path(text);
    }

    private static JsonArray Numbers(KeyPath path) => new(path.Indexes.Select(i => JsonValue.Create((long)i)).ToArray());

    private static uint? TrezorVersion(string coin) => coin?.ToLowerInvariant() switch
    {
        "btc" or "bitcoin" => Bitcoin.Xpub,
        "test" or "testnet" => Bitcoin.Tpub,
        _ => null
    };

    private static JsonObject PublicKey(ExtKey root, JsonNode request)
    {
        var path = PathOf(request["path"]);
        uint? version = TrezorVersion(request["coin"]?.GetValue<string>() ?? "btc");
        if (path == null) return null;
        var key = root.Derive(path).Neuter();
        return new JsonObject
        {
            ["path"] = Numbers(path), ["serializedPath"] = path.ToString(),
            ["xpub"] = version == null ? null : Bitcoin.Encode(key, version.Value), ["chainCode"] = Convert.ToHexString(key.ChainCode).ToLowerInvariant(),
            ["childNum"] = key.Child, ["publicKey"] = key.PubKey.ToHex(), ["fingerprint"] = BitConverter.ToUInt32(key.ParentFingerprint.ToBytes()), ["depth"] = key.Depth
        };
    }

    /// <summary>m of the given public keys; the device's own key at the path must be one of them.</summary>
    private static Script MultisigWithOwnKey(PubKey own, IEnumerable<PubKey> keys, int m) =>
        keys.Contains(own) ? Bitcoin.Multisig(m, keys) : throw new InvalidOperationException("Pubkey not found in multisig script");

    private static IEnumerable<PubKey> Cosigners(JsonNode multisig) => multisig["pubkeys"].AsArray().Select(p =>
    {
        string node = p["node"].GetValue<string>();
        // A node is an extended key with the child path under it, or a public key in hex.
        return node.Length == 66 ? new PubKey(node) : Bitcoin.ParseExtKey(node).Derive(Bitcoin.Path(p["address_n"].AsArray().Select(n => n.GetValue<long>()))).PubKey;
    });

    private static JsonObject TrezorSignTransaction(ExtKey root, JsonNode request)
    {
        var inputs = request["inputs"].AsArray();
        var outputs = request["outputs"].AsArray().Select(o => new TxOut(Money.Satoshis(long.Parse(o["amount"].GetValue<string>())),
            o["address"] != null ? Bitcoin.ScriptOf(o["address"].GetValue<string>())
                : MultisigWithOwnKey(root.Derive(PathOf(o["address_n"])).PrivateKey.PubKey, Cosigners(o["multisig"]), o["multisig"]["m"].GetValue<int>()).WitHash.ScriptPubKey));
        var tx = Bitcoin.NewTransaction(inputs.Select(i => (i["prev_hash"].GetValue<string>(), i["prev_index"].GetValue<int>())), outputs);
        var signatures = new JsonArray();
        for (int n = 0; n < inputs.Count; n++)
        {
            var key = root.Derive(PathOf(inputs[n]["address_n"])).PrivateKey;
            var script = MultisigWithOwnKey(key.PubKey, Cosigners(inputs[n]["multisig"]), inputs[n]["multisig"]["m"].GetValue<int>());
            var hash = Bitcoin.SignatureHash(tx, n, script, Money.Satoshis(long.Parse(inputs[n]["amount"].GetValue<string>())));
            signatures.Add(Convert.ToHexString(key.Sign(hash).ToDER()).ToLowerInvariant());
        }
        // serializedTx here is the transaction with no signature or witness in it, unlike Trezor
        // Connect, whose serializedTx is the transaction with the device's signatures put in.
        return new JsonObject { ["signatures"] = signatures, ["serializedTx"] = tx.ToHex() };
    }

    private static JsonArray LedgerSignTransaction(ExtKey root, JsonNode request)
    {
        var inputs = request["inputs"].AsArray().Select(i => (Tx: Transaction.Parse(i[0].GetValue<string>(), Bitcoin.Network), Index: i[1].GetValue<int>(), Script: Script.FromHex(i[2].GetValue<string>()))).ToList();
        var stream = new BitcoinStream(Convert.FromHexString(request["outputScriptHex"].GetValue<string>()));
        var outputs = new List<TxOut>();
        stream.ReadWrite(ref outputs);
        var tx = Bitcoin.NewTransaction(inputs.Select(i => (i.Tx.GetHash().ToString(), i.Index)), outputs);
        var keysets = request["associatedKeysets"].AsArray();
        var signatures = new JsonArray();
        for (int n = 0; n < inputs.Count; n++)
        {
            var key = root.Derive(Bitcoin.Path(keysets[n].GetValue<string>())).PrivateKey;
            var multisig = PayToMultiSigTemplate.Instance.ExtractScriptPubKeyParameters(inputs[n].Script);
            MultisigWithOwnKey(key.PubKey, multisig.PubKeys, multisig.SignatureCount);
            var hash = Bitcoin.SignatureHash(tx, n, inputs[n].Script, inputs[n].Tx.Outputs[inputs[n].Index].Value);
            signatures.Add(Convert.ToHexString(new TransactionSignature(key.Sign(hash), SigHash.All).ToBytes()).ToLowerInvariant());
        }
        return signatures;
    }

    /// <summary>The P2WSH address of a multisig script the device's own key at the path is in.</summary>
    private static JsonObject ShowAddress(ExtKey root, KeyPath path, IEnumerable<PubKey> keys, int m)
    {
        var script = MultisigWithOwnKey(root.Derive(path).PrivateKey.PubKey, keys, m);
        return new JsonObject { ["address"] = Bitcoin.Address(script).ToString(), ["serializedPath"] = path.ToString(), ["path"] = Numbers(path) };
    }

    public static void MapDeviceEndpoints(this WebApplication app)
    {
        // Trezor Connect answers {success, payload}, with payload.error when the device refuses.
        app.MapPost("/devices/trezor/{method}", (string method, JsonNode request, StubState state) =>
        {
            var root = Root(state, "Trezor");
            try
            {
                switch (method)
                {
                    case "getPublicKey":
                        var requests = request["bundle"]?.AsArray().ToList() ?? new List<JsonNode> { request };
                        var keys = requests.Select(r => PublicKey(root, r)).ToList();
                        if (keys.Any(k => k == null)) return Fail("Forbidden key path");
                        if (keys.Any(k => k["xpub"] == null)) return Fail("Coin not found");
                        return Ok(request["bundle"] != null ? new JsonArray(keys.ToArray()) : keys[0]);
                    case "signMessage":
                        var path = PathOf(request["path"]);
                        if (path == null) return Fail("Forbidden key path");
                        var key = root.Derive(path).PrivateKey;
                        return Ok(new JsonObject { ["address"] = key.PubKey.GetAddress(ScriptPubKeyType.Legacy, Bitcoin.Network).ToString(), ["signature"] = Bitcoin.SignMessage(key, request["message"].GetValue<string>()) });
                    case "signTransaction":
                        return Ok(TrezorSignTransaction(root, request));
                    case "getAddress":
                        return Ok(ShowAddress(root, PathOf(request["path"]), Cosigners(request["multisig"]), request["multisig"]["m"].GetValue<int>()));
                    case "getFeatures":
                        // These features are fixed: a model T at 2.6.0 whatever device is meant. A
                        // real Trezor reports its own model, firmware and settings, and many more
                        // fields. pin_protection is true here although no PIN is ever asked.
                        return Ok(new JsonObject { ["model"] = "T", ["label"] = "Trezor stand-in", ["major_version"] = 2, ["minor_version"] = 6, ["patch_version"] = 0, ["pin_protection"] = true, ["passphrase_protection"] = false });
                    default:
                        return Fail("Method not allowed");
                }
            }
            catch (InvalidOperationException e)
            {
                return Fail(e.Message);
            }
        });

        // The Ledger bitcoin app answers with its result, or a status error text (400).
        app.MapPost("/devices/ledger/{method}", (string method, JsonNode request, StubState state) =>
        {
            var root = Root(state, "Ledger");
            try
            {
                switch (method)
                {
                    case "getWalletXpub":
                        var path = PathOf(request["path"]) ?? throw new InvalidOperationException("Ledger device: Condition of use not satisfied (denied by the user?)");
                        return Results.Json(new { xpub = Bitcoin.Encode(root.Derive(path).Neuter(), request["xpubVersion"].GetValue<uint>()) });
                    case "signMessage":
                        var key = root.Derive(PathOf(request["path"]) ?? throw new InvalidOperationException("Ledger device: Condition of use not satisfied (denied by the user?)")).PrivateKey;
                        byte[] compact = Convert.FromBase64String(Bitcoin.SignMessage(key, System.Text.Encoding.UTF8.GetString(Convert.FromHexString(request["messageHex"].GetValue<string>()))));
                        return Results.Json(new { v = compact[0] - 31, r = Convert.ToHexString(compact[1..33]).ToLowerInvariant(), s = Convert.ToHexString(compact[33..]).ToLowerInvariant() });
                    case "signP2SHTransaction":
                        return Results.Json(LedgerSignTransaction(root, request));
                    case "showMultisigAddress":
                        var multisig = PayToMultiSigTemplate.Instance.ExtractScriptPubKeyParameters(Script.FromHex(request["redeemScript"].GetValue<string>()));
                        return Results.Json(ShowAddress(root, PathOf(request["path"]), multisig.PubKeys, multisig.SignatureCount));
                    default:
                        return Results.Text("UNKNOWN_ERROR (0x6d02)", statusCode: 400);
                }
            }
            catch (InvalidOperationException e)
            {
                return Results.Text(e.Message, statusCode: 400);
            }
        });
    }
}
