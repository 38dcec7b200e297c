/*
 * Tests the transaction components: signing with a Trezor or Ledger in SignTransactionDetails, the
 * amounts, dollar values and explorer link in the details views, sending signatures from the
 * client Home page, and confirming a change address on a device. Device work is simulated by
 * checking the JS interop call's arguments and then invoking the component's callback with a
 * reply. Server work goes through TestApp's fake endpoints. Expected numbers come from the
 * TestData transaction, whose ordered inputs are aa then bb.
 */
using System.Text.Json;
using AssetManagement.Client.Pages;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Users;
using AssetManagement.UI.Common;
using Bunit;

namespace AssetManagement.Tests.Components;

public class TransactionTests : IDisposable
{
    private readonly TestApp _app = new();
    /// <summary>
    /// Web defaults decode the camelCase bodies that components post.
    /// </summary>
    private static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web);


    /// <summary>
    /// Strips tags, so a dollar amount split across elements can be matched as visible text.
    /// </summary>
    private static string Text<T>(IRenderedComponent<T> cut) where T : Microsoft.AspNetCore.Components.IComponent =>
        System.Text.RegularExpressions.Regex.Replace(cut.Markup, "<[^>]+>", "");

    /// <summary>
    /// Builds a wallet for the given device source and signs with its client key. The callback
    /// defaults to a no-op.
    /// </summary>
    private IRenderedComponent<SignTransactionDetails> RenderSign(TransactionModel transaction, SigningKeySourceType source, Action<TransactionModel> signed = null)
    {
        var wallet = TestData.Wallet(source);
        return _app.Render<SignTransactionDetails>(p => p.Add(x => x.Wallet, wallet).Add(x => x.Transaction, transaction).Add(x => x.SigningKey, wallet.ClientKey.SigningKey)
            .Add(x => x.TransactionSignedCallback, signed ?? (_ => { })));
    }

    [Fact]
    public void Trezor_signatures_pair_with_the_ordered_inputs_get_the_sighash_byte_and_are_kept_once()
    {
        var transaction = TestData.Transaction();
        var cut = RenderSign(transaction, SigningKeySourceType.Trezor);

        TestApp.Button(cut, "Sign").Click();

        var call = _app.JSInterop.VerifyInvoke("signTrezorMultisig");
        // The fourth argument names the coin, and the test network is expected.
        Assert.Equal("test", call.Arguments[3]);
        // Inputs reach the device in ordered form, aa before bb, so the returned signatures pair
        // with inputs by position.
        Assert.Equal(new[] { "aa", "bb" }, JsonSerializer.Deserialize<JsonElement[]>((string)call.Arguments[1]).Select(i => i.GetProperty("prev_hash").GetString()));
        // The device returns DER signatures without a sighash type byte. The component is expected
        // to append 01, SIGHASH_ALL, to each.
        string result = "{\"success\":true,\"payload\":{\"signatures\":[\"30aa\",\"30bb\"],\"serializedTx\":\"00\"}}";
        cut.InvokeAsync(() => cut.Instance.TrezorSignMultisigKeyCallback(result)).Wait();

        Assert.Equal("30aa01", transaction.Inputs.Single(i => i.OnchainTransactionId == "aa").Signatures.Single().Signature);
        Assert.Equal("30bb01", transaction.Inputs.Single(i => i.OnchainTransactionId == "bb").Signatures.Single().Signature);
        // Every signature is recorded under signing key 3, the wallet's client key.
        Assert.All(transaction.Inputs, i => Assert.Equal(3, i.Signatures.Single().SigningKeyId));
        Assert.NotNull(TestApp.Button(cut, "Send"));

        // Replaying the same reply must not add duplicates: an error is shown and each input still
        // holds one signature.
        cut.InvokeAsync(() => cut.Instance.TrezorSignMultisigKeyCallback(result)).Wait();
        Assert.Contains("Signature already exists", cut.Markup);
        Assert.All(transaction.Inputs, i => Assert.Single(i.Signatures));

        TestApp.Button(cut, "Cancel").Click();
        Assert.Equal("signTransactionModal", _app.JSInterop.VerifyInvoke("closeModal").Arguments[0]);
    }

    [Fact]
    public void Ledger_signing_fetches_the_previous_transactions_and_the_outputs_and_keeps_the_signatures_as_given()
    {
        var transaction = TestData.Transaction();
        // The explorer fake echoes the requested id, so each previous-transaction hex shows which
        // input it was fetched for.
        _app.Server.On("/api/explorer/gettransactionhex", body => "hex-of-" + JsonSerializer.Deserialize<string>(body));
        _app.Server.On("/api/transaction/partial-tx-outputs-hex", "outputs-hex");
        var cut = RenderSign(transaction, SigningKeySourceType.Ledger);

        TestApp.Button(cut, "Sign").Click();

        cut.WaitForAssertion(() => _app.JSInterop.VerifyInvoke("LedgerSignMultisigJS"));
        var request = JsonSerializer.Deserialize<LedgerSignTransactionRequest>((string)_app.JSInterop.VerifyInvoke("LedgerSignMultisigJS").Arguments[1]);
        Assert.Equal(new[] { "hex-of-aa", "hex-of-bb" }, request.Inputs.Select(i => i.PrevTransaction));
        // Each keyset is the account path plus the input address's change flag and index, in
        // ordered input order: aa's address uses index 2 and bb's uses index 1.
        Assert.Equal(new[] { "48'/1'/0'/2'/0/2", "48'/1'/0'/2'/0/1" }, request.AssociatedKeysets);
        Assert.Equal("outputs-hex", request.PartialTxWithOutputs);
        // Ledger signatures already include the sighash byte and are kept unchanged.
        cut.InvokeAsync(() => cut.Instance.LedgerSignMultisigCallback("{\"Result\":{\"Success\":true},\"Signatures\":[\"30aa01\",\"30bb01\"]}")).Wait();

        Assert.Equal("30aa01", transaction.Inputs.Single(i => i.OnchainTransactionId == "aa").Signatures.Single().Signature);
        cut.WaitForAssertion(() => Assert.NotNull(TestApp.Button(cut, "Send")));
    }

    [Fact]
    public async Task Details_show_dollar_values_at_the_transaction_rate_else_the_current_rate_and_the_link_once_broadcast()
    {
        var transaction = TestData.Transaction();
        var cut = _app.Render<TransactionDetailsNew>(p => p.Add(x => x.Transaction, transaction).Add(x => x.SigningKey, TestData.Key(3, SigningEntityType.Client)));

        // With no client signature yet, the status reads Pending Client Signature.
        Assert.Contains("Pending Client Signature", cut.Markup);
        Assert.Contains("$30003.00", Text(cut));  // Total 1.0001 at 30000
        Assert.Contains("0.0999", cut.Markup);     // Change: 1.1 in, 1.0001 out
        Assert.Contains("Confirm On Device", cut.Markup);
        Assert.DoesNotContain("blockstream", cut.Markup);

        // Without a rate of its own the transaction is valued at the latest rate the app knows.
        transaction.UsdBtcRate = null;
        cut.Render();
        // Without any known rate, no dollar value is shown.
        Assert.DoesNotContain("$", cut.Markup);
        _app.Storage.Items["authToken"] = JsonSerializer.Serialize(TestData.ClientToken());
        // Starting ClientApp fetches the current rate. 20000.555 makes the rounding to cents
        // visible.
        _app.Server.On("/api/currency/current-btc-usd-rate", new APIGetEntityResponse<BtcUsdRateModel>(new BtcUsdRateModel { Rate = 20000.555m }));
        await _app.Get<AssetManagement.Client.ClientApp>().Start();
        transaction.OnchainId = "txid";
        transaction.SpendTransactionState = TransactionSpendState.Broadcast;
        cut.Render();
        Assert.Contains("$20002.56", Text(cut));  // 1.0001 x 20000.555, rounded to cents
        // A broadcast transaction with an on-chain id links to its test-network explorer page.
        Assert.Contains("https://blockstream.info/testnet/tx/txid", cut.Markup);

        // The older details component still shows the BTC total.
        var legacy = _app.Render<TransactionDetails>(p => p.Add(x => x.Transaction, TestData.Transaction()).Add(x => x.SigningKey, TestData.Key(3, SigningEntityType.Client)));
        Assert.Contains("1.0001", legacy.Markup);
    }

    [Fact]
    public void Send_posts_the_client_signatures_from_the_wallet_page()
    {
        _app.Storage.Items["authToken"] = JsonSerializer.Serialize(TestData.ClientToken());
        var wallet = TestData.Wallet();
        // The client, its transaction list, the transaction itself, cosigning and backup details
        // are all faked, so Home can load the list and send signatures.
        _app.Server.On("/api/client/get-by-public-id", new APIGetEntityResponse<ClientModel>(new ClientModel { PublicId = 1001, Wallet = wallet }));
        _app.Server.On("/api/transaction/client-get-transactions", new APIGetEntityListResponse<TransactionListItemModel>(true, new() { new TransactionListItemModel { TransactionId = 11, State = TransactionSpendState.PendingClientSignature, Amount = 0.8m } }));
        _app.Server.On("/api/transaction/getbyid/", new APIGetEntityResponse<TransactionModel>(TestData.Transaction()));
        // Echoes the posted signatures back as the action result.
        _app.Server.On("/api/transaction/client-cosign", body => new APIActionResponse<TransactionCosignaturesModel>(JsonSerializer.Deserialize<TransactionCosignaturesModel>(body, Web), true, new(), true));
        _app.Server.On("/api/wallet/send-backup-wallet-details-client", new APIActionResponse(true, new()));
        var page = _app.Render<Home>();

        // WaitForAssertion retries the click until Home has loaded and rendered the Sign button.
        page.WaitForAssertion(() => TestApp.Button(page, "Sign").Click());
        page.WaitForAssertion(() => Assert.Equal("signTransactionModal", _app.JSInterop.VerifyInvoke("openModal").Arguments[0]));
        var sign = page.FindComponent<SignTransactionDetails>();
        TestApp.Button(sign, "Sign").Click();
        // The reply leaves out serializedTx because only the signatures are used.
        sign.InvokeAsync(() => sign.Instance.TrezorSignMultisigKeyCallback("{\"success\":true,\"payload\":{\"signatures\":[\"30aa\",\"30bb\"]}}")).Wait();
        TestApp.Button(sign, "Send").Click();

        page.WaitForAssertion(() => Assert.NotNull(_app.Server.Requests.FirstOrDefault(r => r.PathAndQuery == "/api/transaction/client-cosign").Body));
        var sent = JsonSerializer.Deserialize<TransactionCosignaturesModel>(_app.Server.Last("/api/transaction/client-cosign").Body, Web);
        Assert.Equal(11, sent.TransactionId);
        // Signatures are sent per transaction input id in ordered input order: 22 for aa, then 21
        // for bb, each with 01 appended.
        Assert.Equal(new[] { (22, "30aa01"), (21, "30bb01") }, sent.Signatures.Select(s => (s.TransactionInputId, s.Signature)));
    }

    [Fact]
    public void Confirm_address_asks_the_device_for_the_change_address_and_reports_a_match_or_the_device_error()
    {
        var address = TestData.Address(33, 1, 0, true);
        var cut = _app.Render<ConfirmAddressOnDevice>(p => p.Add(x => x.SigningKey, TestData.Key(3, SigningEntityType.Client)).Add(x => x.Address, address));

        TestApp.Button(cut, "Confirm On Device").Click();

        var call = _app.JSInterop.VerifyInvoke("confirmAddressOnDevice");
        Assert.Equal("Trezor", call.Arguments[1]);
        // The serialized path is the Trezor account path plus the address's 1/0.
        Assert.Equal("m/48'/1'/0'/2'/1/0", JsonSerializer.Deserialize<JsonElement>((string)call.Arguments[2]).GetProperty("serializedPath").GetString());
        // The address's redeem script is passed to the device as the fourth argument.
        Assert.Equal(address.RedeemScriptHex, call.Arguments[3]);
        // A device reply is reported as confirmed in the markup.
        cut.InvokeAsync(() => cut.Instance.ConfirmAddressOnDeviceCallback("{\"address\":\"tb1qaddress33\"}"));
        Assert.Contains("Address confirmed on device", cut.Markup);

        // This time the interop call throws a JSException, which the component is expected to
        // report as Incorrect Device.
        _app.JSInterop.SetupVoid("confirmAddressOnDevice", _ => true).SetException(new Microsoft.JSInterop.JSException("Pubkey not found in multisig script"));
        TestApp.Button(cut, "Confirm On Device").Click();
        cut.WaitForAssertion(() => Assert.Contains("Incorrect Device", cut.Markup));
    }

    public void Dispose() => _app.Dispose();
}
