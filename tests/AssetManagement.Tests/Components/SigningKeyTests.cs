/*
 * Covers the signing-key components. AddSigningKey extracts a key from a Trezor or Ledger and
 * saves it, ConfirmSigningKey reads the key from the device again and asks the server to confirm
 * it, and SigningKeySelector and WalletKeyDetails show the not-set, not-confirmed and confirmed
 * states. Device calls are observed as JS interop invocations, and device replies are fed back
 * through the components' public callback methods, as the browser script would. The constructor
 * stores a client token before each test renders anything.
 */
using System.Text.Json;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Blockchain;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Wallet;
using AssetManagement.UI.Common;
using Bunit;
using NBitcoin;

namespace AssetManagement.Tests.Components;

public class SigningKeyTests : IDisposable
{
    private readonly TestApp _app = new();

    public SigningKeyTests() => _app.Storage.Items["authToken"] = JsonSerializer.Serialize(TestData.ClientToken());

    /// <summary>
    /// A new key with only derivation levels set: account path 48/1/0/2 and message path 44/1. Its
    /// public keys stay empty until a device fills them.
    /// </summary>
    private static SigningKeyModel NewKey(SigningKeySourceType source) => new()
    {
        SigningEntity = SigningEntityType.Client, SigningKeySource = source, Bip = 48, FirstDerivation = 1, SecondDerivation = 0, ThirdDerivation = 2, MessageSigningBip = 44, MessageSigningFirstDerivation = 1
    };


    [Fact]
    public async Task A_trezor_key_is_extracted_named_and_handed_to_the_page()
    {
        SigningKeyModel saved = null;
        var key = NewKey(SigningKeySourceType.Trezor);
        // SaveKeyCallback captures what is handed back, so the test can check both that it ran and
        // which object it received.
        var cut = _app.Render<AddSigningKey>(p => p.Add(x => x.NewKey, key).Add(x => x.Errors, new List<string>()).Add(x => x.CurrentNetwork, BitcoinNetwork.TestNet).Add(x => x.SaveKeyCallback, k => saved = k));

        TestApp.Button(cut, "Extract Key").Click();

        cut.WaitForAssertion(() => _app.JSInterop.VerifyInvoke("extractManyTrezorPublicKeys"));
        var call = _app.JSInterop.VerifyInvoke("extractManyTrezorPublicKeys");
        // One device call carries two requests: the second argument is the account key and the
        // third is the message-signing key.
        var account = JsonSerializer.Deserialize<TrezorPublicKeyRequest>((string)call.Arguments[1]);
        Assert.Equal(("m/48'/1'/0'/2'", "client@example.com"), (account.KeyPath, account.UserEmailForManifest));
        Assert.Equal("m/44'/1'/0'", JsonSerializer.Deserialize<TrezorPublicKeyRequest>((string)call.Arguments[2]).KeyPath);
        string tpub = TestData.AccountKey(3).ToString(Network.TestNet);
        // The reply lists the xpubs in request order. The first becomes the extended public key
        // and the second the message-signing key.
        await cut.InvokeAsync(() => cut.Instance.TrezorGetManyPublicKeysCallback(JsonSerializer.Serialize(new { success = true, payload = new[] { new { xpub = tpub }, new { xpub = "message-xpub" } } })));

        // A blank name must block saving with a validation message, leaving saved null.
        cut.Find("#name").Change("");
        TestApp.Button(cut, "Add Key").Click();
        Assert.Contains("The Name field is required.", cut.Markup);
        Assert.Null(saved);
        cut.Find("#name").Change("My Trezor");
        TestApp.Button(cut, "Add Key").Click();

        // The instance passed in is filled and handed back, not a copy.
        Assert.Same(key, saved);
        Assert.Equal((tpub, "message-xpub", "My Trezor"), (saved.ExtendedPublicKey, saved.MessageSigningPubKey, saved.Name));
        // SigningKeyDetails shows the key and keeps its native segwit (vpub on the test network) form.
        Assert.StartsWith("vpub", saved.ExtendedPublicKeySegwit);
        Assert.Contains(tpub, cut.Markup);
        Assert.Contains("Trezor", cut.Markup);
    }

    [Fact]
    public void A_ledger_key_is_read_at_the_account_path_with_the_network_version()
    {
        // MainNet makes the CoinNetwork sent to Ledger differ from the test-network cases, while
        // the path keeps the key's own 1' level.
        var cut = _app.Render<AddSigningKey>(p => p.Add(x => x.NewKey, NewKey(SigningKeySourceType.Ledger)).Add(x => x.Errors, new List<string>()).Add(x => x.CurrentNetwork, BitcoinNetwork.MainNet));

        TestApp.Button(cut, "Extract Key").Click();

        cut.WaitForAssertion(() => _app.JSInterop.VerifyInvoke("LedgerGetXpubJS"));
        var request = JsonSerializer.Deserialize<JsonElement>((string)_app.JSInterop.VerifyInvoke("LedgerGetXpubJS").Arguments[1]);
        Assert.Equal("48'/1'/0'/2'", request.GetProperty("KeyPath").GetString());
        Assert.Equal((int)LedgerCoinNetwork.Mainnet, request.GetProperty("CoinNetwork").GetInt32());
    }

    [Fact]
    public void Confirming_reads_the_key_again_and_the_server_confirms_or_refuses_it()
    {
        var confirmed = new List<SigningKeyModel>();
        var current = TestData.Key(3, SigningEntityType.Client);
        // The fake confirms only when the posted xpub equals the stored key's, and then returns
        // the key with IsConfirmed true. Any other xpub gets a refusal carrying the message the
        // component should show.
        _app.Server.On("/api/signingkeys/confirm-key", body =>
        {
            var shown = JsonSerializer.Deserialize<SigningKeyModel>(body, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            return shown.ExtendedPublicKey == current.ExtendedPublicKey
                ? new APICreateEntityResponse<SigningKeyModel>(new SigningKeyModel { Id = 3, IsConfirmed = true }, true, new())
                : new APICreateEntityResponse<SigningKeyModel>(null, false, new() { "The device's key is not the key that was added" });
        });
        // Each run renders a fresh component, shows the key on the device, supplies the given xpub
        // as the device reply, and then clicks Confirm Key.
        IRenderedComponent<ConfirmSigningKey> Confirm(string xpubOnDevice)
        {
            var cut = _app.Render<ConfirmSigningKey>(p => p.Add(x => x.CurrentKey, current).Add(x => x.NewKey, new SigningKeyModel { Id = 3, SigningKeySource = SigningKeySourceType.Trezor, Bip = 48, FirstDerivation = 1, ThirdDerivation = 2 })
                .Add(x => x.Errors, new List<string>()).Add(x => x.ConfirmKeyCallback, k => confirmed.Add(k)));
            TestApp.Button(cut, "Display On Device").Click();
            // Wait blocks until the dispatched reply is applied, so Confirm Key sees the device's
            // xpub.
            cut.InvokeAsync(() => cut.Instance.TrezorGetPublicKeyCallback(JsonSerializer.Serialize(new { success = true, payload = new { xpub = xpubOnDevice } }))).Wait();
            TestApp.Button(cut, "Confirm Key").Click();
            return cut;
        }

        var refused = Confirm(TestData.AccountKey(4).ToString(Network.TestNet));
        refused.WaitForAssertion(() => Assert.Contains("The device's key is not the key that was added", refused.Markup));
        // The refused attempt already calls ConfirmKeyCallback once. The accepted attempt adds two
        // more, for three in total, and the last one is the confirmed key.
        Assert.Single(confirmed);

        Confirm(current.ExtendedPublicKey);
        // The device was asked for the key at the full Trezor account path.
        Assert.Equal("m/48'/1'/0'/2'", JsonSerializer.Deserialize<TrezorPublicKeyRequest>((string)_app.JSInterop.Invocations["extractTrezorPublicKey"].Last().Arguments[1]).KeyPath);
        Assert.True(confirmed.Last().IsConfirmed);
        Assert.Equal(3, confirmed.Count);
    }

    [Fact]
    public async Task A_device_error_while_confirming_is_shown_and_sets_no_key()
    {
        // Renders a key of the given source and starts showing it on the device, leaving the
        // device reply to the test.
        IRenderedComponent<ConfirmSigningKey> Display(SigningKeySourceType source)
        {
            var cut = _app.Render<ConfirmSigningKey>(p => p.Add(x => x.CurrentKey, TestData.Key(3, SigningEntityType.Client))
                .Add(x => x.NewKey, new SigningKeyModel { Id = 3, SigningKeySource = source, Bip = 48, FirstDerivation = 1, ThirdDerivation = 2 }).Add(x => x.Errors, new List<string>()));
            TestApp.Button(cut, "Display On Device").Click();
            return cut;
        }

        var trezor = Display(SigningKeySourceType.Trezor);
        // A Trezor permissions failure should read Access denied and leave the key without an
        // xpub.
        await trezor.InvokeAsync(() => trezor.Instance.TrezorGetPublicKeyCallback("{\"success\":false,\"payload\":{\"error\":\"Permissions not granted\"}}"));
        Assert.Contains("Access denied", trezor.Find(".alert-danger").TextContent);
        Assert.Null(trezor.Instance.NewKey.ExtendedPublicKey);

        var ledger = Display(SigningKeySourceType.Ledger);
        // A Ledger reply without success shows the Ledger failure text.
        await ledger.InvokeAsync(() => ledger.Instance.LedgerGetXpubCallback("{\"success\":false}"));
        Assert.Contains("LedgerGetPublicKey failure", ledger.Find(".alert-danger").TextContent);
    }

    [Fact]
    public void Key_slots_show_not_set_not_confirmed_and_confirmed()
    {
        var key = TestData.Key(3, SigningEntityType.Client);
        // A null wallet key, a key that is not confirmed, and a confirmed key map to the three
        // labels in both components.
        foreach (var (walletKey, state) in new[] { (null, "Key Not Set"), (new WalletKeyModel { SigningKey = key }, "Key Not Confirmed"), (new WalletKeyModel { SigningKey = key, KeyConfirmed = true }, "Key Set and Confirmed") })
        {
            Assert.Contains(state, _app.Render<SigningKeySelector>(p => p.Add(x => x.Entity, SigningEntityType.Client).Add(x => x.WalletKey, walletKey)).Markup);
            Assert.Contains(state, _app.Render<WalletKeyDetails>(p => p.Add(x => x.Entity, SigningEntityType.Client).Add(x => x.WalletKey, walletKey)).Markup);
        }

        var selector = _app.Render<SigningKeySelector>(p => p.Add(x => x.Entity, SigningEntityType.Client).Add(x => x.WalletKey, new WalletKeyModel { SigningKey = key }));
        // Remove opens a confirmation modal instead of removing the key at once.
        TestApp.Button(selector, "Remove").Click();
        Assert.Equal("removeKeyModal", _app.JSInterop.VerifyInvoke("openModal").Arguments[0]);
    }

    public void Dispose() => _app.Dispose();
}
