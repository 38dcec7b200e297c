using System.Text.Json;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.SigningKeys;
using AssetManagement.Core.Models.TwoFactor;
using AssetManagement.UI.Common;
using Bunit;

namespace AssetManagement.Tests.Components;

public class TwoFactorSettingsTests : IDisposable
{
    private readonly TestApp _app = new();
    private static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web);


    /// <summary>
    /// Stubs the is-enabled answer before rendering, then waits until the markup shows it. Each
    /// test therefore starts from a settled state: "IS ENABLED" when enabled, otherwise the
    /// "Enable" button. Callbacks that are left out become no-ops.
    /// </summary>
    private IRenderedComponent<GoogleTwoFactorAuthorisation> Render(bool enabled, SigningKeyModel key, Action<bool> enabledCallback = null, Action<bool> disabledCallback = null)
    {
        _app.Server.On("/api/authenticate/is-google-auth-enabled", new APIGetEntityResponse<bool>(enabled));
        var cut = _app.Render<GoogleTwoFactorAuthorisation>(p => p.Add(x => x.Key, key)
            .Add(x => x.EnableTwoFactorCallback, enabledCallback ?? (_ => { }))
            .Add(x => x.DisabledTwoFactorCallback, disabledCallback ?? (_ => { })));
        // The answer arrives after the first render. Without this wait, a later button lookup
        // could run against the markup from before the answer.
        cut.WaitForAssertion(() => Assert.Contains(enabled ? "IS ENABLED" : "Enable", cut.Markup));
        return cut;
    }

    [Fact]
    public async Task Enabling_shows_the_qr_code_and_the_right_code_enables_two_factor()
    {
        bool? enabled = null;
        _app.Server.On("/api/authenticate/generate-google-auth-secretkey-url", new APIGetEntityResponse<GoogleAuthSetupModel>(new GoogleAuthSetupModel { SecretKey = "SECRET", BarCodeUrl = "otpauth://totp/x?secret=SECRET" }));
        // Only "123456" verifies. Any other code answers false, which produces the failure message
        // checked below.
        _app.Server.On("/api/authenticate/verify-initial-google-auth-totp-and-enable", body => new APIGetEntityResponse<bool>(JsonSerializer.Deserialize<InitialGoogleAuthVerifyModel>(body, Web).TotpCode == "123456"));
        var cut = Render(false, null, e => enabled = e);

        // Found and clicked in one turn of the renderer, so the render that follows the answer of
        // is-google-auth-enabled cannot come between.
        await cut.InvokeAsync(() => TestApp.Button(cut, "Enable").ClickAsync(new()));
        cut.WaitForAssertion(() => Assert.Equal("otpauth://totp/x?secret=SECRET", _app.JSInterop.VerifyInvoke("setQrCodeValue").Arguments[0]));
        // A five-digit code must leave Submit disabled.
        cut.Find("input[name=inputOtpCode]").Input("12345");
        Assert.True(TestApp.Button(cut, "Submit").HasAttribute("disabled"));
        cut.Find("input[name=inputOtpCode]").Input("654321");
        TestApp.Button(cut, "Submit").Click();
        cut.WaitForAssertion(() => Assert.Contains("Verification failed, try again", cut.Markup));
        cut.Find("input[name=inputOtpCode]").Input("123456");
        TestApp.Button(cut, "Submit").Click();

        cut.WaitForAssertion(() => Assert.Contains("IS ENABLED", cut.Markup));
        Assert.True(enabled);
        // The secret from the setup answer must be sent back together with the code.
        Assert.Equal("SECRET", JsonSerializer.Deserialize<InitialGoogleAuthVerifyModel>(_app.Server.Last("/api/authenticate/verify-initial-google-auth-totp-and-enable").Body, Web).SecretKey);
    }

    [Fact]
    public async Task Changing_the_device_signs_the_issued_pin_and_sends_the_new_authenticator_pin()
    {
        var key = TestData.Key(3, SigningEntityType.Client);
        _app.Server.On("/api/v2/authenticate/change-two-factor-request/", new ResetTwoFactorAuthenticatorModel
        {
            Successful = true, TwoFactorSigningPin = "777111", Bip = 48, FirstDerivation = 1, SecondDerivation = 0, ThirdDerivation = 2,
            NewGoogleAuthSetup = new GoogleAuthSetupModel { SecretKey = "NEW", BarCodeUrl = "otpauth://new" }
        });
        _app.Server.On("/api/v2/authenticate/change-two-factor/", body =>
            JsonSerializer.Deserialize<ChangeTwoFactorModel>(body, Web).AuthenticatorSetupPin == "123456" ? new ChangeTwoFactorResponseModel { Successful = true } : new ChangeTwoFactorResponseModel { Error = "Incorrect authenticator pin" });
        var cut = Render(true, key);

        TestApp.Button(cut, "Change Device").Click();
        // The modal id is matched exactly as the component spells it.
        Assert.Equal("disbaleGoogleAuthModal", _app.JSInterop.VerifyInvoke("openModal").Arguments[0]);
        cut.Find("input[name=confirm-ready]").Change(true);
        TestApp.Button(cut, "Change 2FA").Click();
        cut.WaitForAssertion(() => _app.JSInterop.VerifyInvoke("signTrezorMessage"));
        // The second JS argument is the request as a JSON string.
        var request = JsonSerializer.Deserialize<TrezorSignMessageRequest>((string)_app.JSInterop.VerifyInvoke("signTrezorMessage").Arguments[1]);
        // The coin follows the key's first derivation: 1 is the test network.
        Assert.Equal(("test", "777111"), (request.coin, request.message));
        // Run on the renderer's dispatcher, as a JS callback into the component would be.
        await cut.InvokeAsync(() => cut.Instance.TrezorSignMessageCallback("{\"success\":true,\"payload\":{\"signature\":\"SIG\"}}"));
        cut.WaitForAssertion(() => _app.JSInterop.VerifyInvoke("setQrCodeValue"));
        cut.Find("#twoFactorPin").Input("999999");
        TestApp.Button(cut, "Submit").Click();
        cut.WaitForAssertion(() => Assert.Contains("Incorrect authenticator pin", cut.Markup));
        // A refused pin removes the pin input. The flow must start again from the confirmation
        // tick and a fresh signature.
        Assert.Empty(cut.FindAll("#twoFactorPin"));

        cut.Find("input[name=confirm-ready]").Change(true);
        TestApp.Button(cut, "Change 2FA").Click();
        await cut.InvokeAsync(() => cut.Instance.TrezorSignMessageCallback("{\"success\":true,\"payload\":{\"signature\":\"SIG\"}}"));
        cut.Find("#twoFactorPin").Input("123456");
        TestApp.Button(cut, "Submit").Click();

        cut.WaitForAssertion(() => Assert.Equal("disbaleGoogleAuthModal", _app.JSInterop.VerifyInvoke("closeModal").Arguments[0]));
        var sent = JsonSerializer.Deserialize<ChangeTwoFactorModel>(_app.Server.Last("/api/v2/authenticate/change-two-factor/").Body, Web);
        // The signature, the issued pin, the new secret and the typed pin must all reach the
        // server together.
        Assert.Equal(("SIG", "777111", "NEW", "123456"), (sent.Signature, sent.TwoFactorPin, sent.AuthenticatorSecretKey, sent.AuthenticatorSetupPin));
    }

    [Fact]
    public void Without_a_key_change_disables_two_factor()
    {
        bool? reported = null;
        _app.Server.On("/api/authenticate/disable-google-auth", new APIActionResponse<int>(0, true, new(), true));
        var cut = Render(true, null, disabledCallback: e => reported = e);

        TestApp.Button(cut, "Change Device").Click();
        cut.Find("input[name=confirm-ready]").Change(true);
        TestApp.Button(cut, "Change 2FA").Click();

        // With no key, the disabled callback receives false and no change request is made.
        cut.WaitForAssertion(() => Assert.False(reported));
        Assert.Contains("Enable", cut.Markup);
        // Requests holds value tuples, so a missing match gives default with a null PathAndQuery.
        // Null here proves change-two-factor-request was never called.
        Assert.Null(_app.Server.Requests.FirstOrDefault(r => r.PathAndQuery.Contains("change-two-factor-request")).PathAndQuery);
    }

    [Fact]
    public async Task Sign_message_signs_the_fixed_text_at_the_message_key_path_and_hands_back_the_signature()
    {
        string signature = null;
        var key = TestData.Key(3, SigningEntityType.Client);
        // FirstDerivation 0 selects the "btc" coin, where 1 selects "test".
        key.FirstDerivation = 0;
        key.MessageSigningPubKey = "xpub-of-the-message-key";
        var cut = _app.Render<SignMessage>(p => p.Add(x => x.Key, key).Add(x => x.SignMessageCallback, s => signature = s));

        cut.Find("button").Click();

        cut.WaitForAssertion(() => _app.JSInterop.VerifyInvoke("signTrezorMessage"));
        var request = JsonSerializer.Deserialize<TrezorSignMessageRequest>((string)_app.JSInterop.VerifyInvoke("signTrezorMessage").Arguments[1]);
        Assert.Equal(("btc", "Remove Two Factor"), (request.coin, request.message));
        // Each hardened index is 2^31 plus the index: 2147483648 + 44 = 2147483692 and 2147483648
        // + 1 = 2147483649. This gives 44'/1'/0'/0/0, built from the key's message-signing Bip and
        // derivations.
        Assert.Equal("[2147483692,2147483649,2147483648,0,0]", JsonSerializer.Serialize(request.path));
        await cut.InvokeAsync(() => cut.Instance.TrezorSignMessageCallback("{\"success\":true,\"payload\":{\"signature\":\"SIG\",\"address\":\"1abc\"}}"));
        Assert.Equal("SIG", signature);
    }

    public void Dispose() => _app.Dispose();
}
