/*
 * Exercises LoginComponent against TestApp's fake server and JS interop: the password form, the
 * two-factor PIN dialog, the wrong-portal notice, and resetting a lost authenticator by signing a
 * server-issued PIN on a Trezor or Ledger. RenderLogin fills the form for the client portal and
 * routes LoginSuccessCallback into a flag, which shows whether login completed. Posted bodies are
 * decoded with web JSON defaults to check what was sent, and storage shows whether tokens were
 * kept.
 */
using System.Text.Json;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.HardwareDevices;
using AssetManagement.Core.Models.HardwareDevices.Ledger;
using AssetManagement.Core.Models.TwoFactor;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.Core.Models.Users;
using AssetManagement.UI.Common;
using Bunit;
using Microsoft.AspNetCore.Components;

namespace AssetManagement.Tests.Components;

public class LoginComponentTests : IDisposable
{
    private readonly TestApp _app = new();
    /// <summary>
    /// Set only by LoginSuccessCallback. False means the component never reported a completed
    /// login.
    /// </summary>
    private bool _loggedIn;

    private IRenderedComponent<LoginComponent> RenderLogin()
    {
        var cut = _app.Render<LoginComponent>(p => p.Add(x => x.UserPortal, UserType.Client).Add(x => x.LoginSuccessCallback, (TransactionModel _) => _loggedIn = true));
        cut.Find("#email").Change("client@example.com");
        cut.Find("#password").Change("Client-pass-1");
        return cut;
    }

    /// <summary>
    /// Static, so Success() and the storage assertions share one token value.
    /// </summary>
    private static readonly string Token = TestData.ClientToken();

    /// <summary>
    /// A complete, correct-portal success, used as the final server answer in the PIN and reset
    /// flows.
    /// </summary>
    private static LoginResultModel Success() => new() { Successful = true, IsCorrectPortal = true, Token = Token, RefreshToken = "refresh" };


    [Fact]
    public void Password_login_sends_the_form_and_opens_the_pin_dialog_when_two_factor_is_on()
    {
        // RequiresTwoFactor wins over Successful: the dialog opens and no token is kept yet.
        _app.Server.On("/api/v2/authenticate/login", new LoginResultModel { RequiresTwoFactor = true, Successful = true, Token = Token, IsCorrectPortal = true });
        var cut = RenderLogin();

        TestApp.Button(cut, "Log In").Click();

        // The dialog is opened through JS interop, so the test checks the openModal call's first
        // argument.
        cut.WaitForAssertion(() => Assert.Equal("twoFactorModal", _app.JSInterop.VerifyInvoke("openModal").Arguments[0]));
        // Web defaults decode the camelCase JSON the component posts.
        var sent = JsonSerializer.Deserialize<LoginModel>(_app.Server.Last("/api/v2/authenticate/login").Body, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        Assert.Equal(("client@example.com", "Client-pass-1", UserType.Client), (sent.Email, sent.Password, sent.UserPortal));
        Assert.False(_loggedIn);
        Assert.Empty(_app.Storage.Items);
    }

    [Fact]
    public void An_empty_form_or_a_refused_login_sends_nothing_or_shows_the_error_and_the_wrong_portal_notice()
    {
        // Rendered with the form left empty, so validation should stop the submit before any
        // request reaches the server.
        var cut = _app.Render<LoginComponent>(p => p.Add(x => x.UserPortal, UserType.Client));
        TestApp.Button(cut, "Log In").Click();
        Assert.Contains("Email is required.", cut.Markup);
        Assert.Empty(_app.Server.Requests);

        // The refused answer has Successful unset and IsCorrectPortal false. The server error
        // should show, together with the other-portal notice.
        _app.Server.On("/api/v2/authenticate/login", new LoginResultModel { Error = "Please use the portal for your account", IsCorrectPortal = false });
        cut.Find("#email").Change("adviser@example.com");
        cut.Find("#password").Change("Adviser-pass-1");
        TestApp.Button(cut, "Log In").Click();

        cut.WaitForAssertion(() => Assert.Contains("Please use the portal for your account", cut.Find(".alert-danger").TextContent));
        // The adviser on the client portal is sent to the adviser portal.
        Assert.Contains("Please login through adviser portal", cut.Markup);
        Assert.Contains("http://adviser.test/", cut.Markup);
        // Only the notice for the other portal appears, not the one for the portal in use.
        Assert.DoesNotContain("Please login through client portal", cut.Markup);
    }

    [Fact]
    public void Six_character_pin_logs_in_and_stores_the_tokens()
    {
        _app.Server.On("/api/v2/authenticate/login", new LoginResultModel { RequiresTwoFactor = true, IsCorrectPortal = true });
        // The handler reads the posted PIN: only 123456 gets Success(), and any other PIN gets the
        // incorrect-PIN error.
        _app.Server.On("/api/v2/authenticate/login-two-factor", body =>
            JsonSerializer.Deserialize<LoginModel>(body, new JsonSerializerOptions(JsonSerializerDefaults.Web)).TwoFactorPin == "123456" ? Success() : new LoginResultModel { Error = "Incorrect two factor pin" });
        var cut = RenderLogin();
        TestApp.Button(cut, "Log In").Click();

        // Five and seven characters both leave Submit disabled, so only exactly six can be sent.
        foreach (string pin in new[] { "12345", "1234567" })
        {
            cut.Find("#twoFactorPin").Input(pin);
            Assert.True(TestApp.Button(cut, "Submit").HasAttribute("disabled"));
        }
        // A PIN that has six characters but is wrong reaches the server and is refused, and no
        // token is stored.
        cut.Find("#twoFactorPin").Input("654321");
        TestApp.Button(cut, "Submit").Click();
        cut.WaitForAssertion(() => Assert.Contains("Incorrect two factor pin", cut.Markup));
        Assert.Empty(_app.Storage.Items);

        cut.Find("#twoFactorPin").Input("123456");
        TestApp.Button(cut, "Submit").Click();

        cut.WaitForAssertion(() => Assert.True(_loggedIn));
        // The token is stored JSON-serialized, so the expected value is serialized the same way.
        Assert.Equal(JsonSerializer.Serialize(Token), _app.Storage.Items["authToken"]);
        Assert.Equal("\"refresh\"", _app.Storage.Items["authRefreshToken"]);
    }

    [Fact]
    public async Task Lost_authenticator_is_reset_with_a_device_signature_and_the_new_pin()
    {
        _app.Server.On("/api/v2/authenticate/login", new LoginResultModel { RequiresTwoFactor = true, IsCorrectPortal = true });
        // The reset answer supplies the PIN to sign, the key's derivation levels, and the new
        // authenticator's secret and QR URL.
        _app.Server.On("/api/v2/authenticate/reset-two-factor-request", new ResetTwoFactorAuthenticatorModel
        {
            Successful = true, TwoFactorSigningPin = "482913", Bip = 48, FirstDerivation = 1, SecondDerivation = 0, ThirdDerivation = 2,
            NewGoogleAuthSetup = new GoogleAuthSetupModel { SecretKey = "NEWSECRET", BarCodeUrl = "otpauth://totp/x?secret=NEWSECRET" }
        });
        _app.Server.On("/api/v2/authenticate/login-reset-two-factor", Success());
        var cut = RenderLogin();
        TestApp.Button(cut, "Log In").Click();
        // The reset path: follow the lost-authenticator link, tick the readiness box, then choose
        // a device.
        cut.Find("a:contains('Lost two factor authenticator?')").Click();
        cut.Find("input[name=confirm-ready]").Change(true);

        TestApp.Button(cut, "Use Trezor").Click();

        cut.WaitForAssertion(() => _app.JSInterop.VerifyInvoke("signTrezorMessage"));
        var request = JsonSerializer.Deserialize<TrezorSignMessageRequest>((string)_app.JSInterop.VerifyInvoke("signTrezorMessage").Arguments[1]);
        // Trezor signs the PIN itself as the message, on the test coin.
        Assert.Equal(("test", "482913"), (request.coin, request.message));
        // The path is 48/1/0/2 each increased by 2147483648, followed by unhardened 0/0.
        Assert.Equal("[2147483696,2147483649,2147483648,2147483650,0,0]", JsonSerializer.Serialize(request.path));
        // The device reply is supplied by calling the callback directly, as the browser script
        // would. InvokeAsync runs it on the renderer's dispatcher.
        await cut.InvokeAsync(() => cut.Instance.TrezorSignMessageCallback("{\"success\":true,\"payload\":{\"signature\":\"SIG\",\"address\":\"a\"}}"));
        // A successful signature leads to the new authenticator's QR code being set.
        cut.WaitForAssertion(() => Assert.Equal("otpauth://totp/x?secret=NEWSECRET", _app.JSInterop.VerifyInvoke("setQrCodeValue").Arguments[0]));
        cut.Find("#twoFactorPin").Input("111222");
        TestApp.Button(cut, "Submit").Click();

        // A completed reset login navigates to the root path.
        cut.WaitForAssertion(() => Assert.EndsWith("/", _app.Services.GetService(typeof(NavigationManager)) is NavigationManager n ? n.Uri : ""));
        var sent = JsonSerializer.Deserialize<LoginModel>(_app.Server.Last("/api/v2/authenticate/login-reset-two-factor").Body, new JsonSerializerOptions(JsonSerializerDefaults.Web));
        // The final request carries the device signature, the signed PIN, the new secret and the
        // PIN read from the new authenticator.
        Assert.Equal(("SIG", "482913", "NEWSECRET", "111222"), (sent.Signature, sent.SignaturePin, sent.AuthenticatorSecret, sent.TwoFactorPin));
    }

    [Fact]
    public void Ledger_reset_signs_the_pin_at_the_message_path_on_the_network_coin()
    {
        _app.Server.On("/api/v2/authenticate/login", new LoginResultModel { RequiresTwoFactor = true, IsCorrectPortal = true });
        _app.Server.On("/api/v2/authenticate/reset-two-factor-request", new ResetTwoFactorAuthenticatorModel
        {
            Successful = true, TwoFactorSigningPin = "482913", Bip = 44, FirstDerivation = 1, SecondDerivation = 0,
            NewGoogleAuthSetup = new GoogleAuthSetupModel { SecretKey = "S", BarCodeUrl = "otpauth://x" }
        });
        var cut = RenderLogin();
        TestApp.Button(cut, "Log In").Click();
        cut.Find("a:contains('Lost two factor authenticator?')").Click();
        cut.Find("input[name=confirm-ready]").Change(true);

        TestApp.Button(cut, "Use Ledger").Click();

        cut.WaitForAssertion(() => _app.JSInterop.VerifyInvoke("LedgerSignMessageJS"));
        var request = JsonSerializer.Deserialize<JsonElement>((string)_app.JSInterop.VerifyInvoke("LedgerSignMessageJS").Arguments[1]);
        Assert.Equal("44'/1'/0'/0/0", request.GetProperty("KeyPath").GetString());
        // CoinNetwork is sent as the enum's integer value, and Testnet is expected here.
        Assert.Equal((int)LedgerCoinNetwork.Testnet, request.GetProperty("CoinNetwork").GetInt32());
        Assert.Equal("482913", request.GetProperty("Message").GetString());
    }

    public void Dispose() => _app.Dispose();
}
