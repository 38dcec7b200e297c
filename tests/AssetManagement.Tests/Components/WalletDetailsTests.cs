using System.Text.Json;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Wallet;
using AssetManagement.UI.Common;
using Bunit;
using Microsoft.AspNetCore.Components;

namespace AssetManagement.Tests.Components;

public class WalletDetailsTests : IDisposable
{
    private readonly TestApp _app = new();

    /// <summary>
    /// The single labelled button carries its current state in aria-label.
    /// </summary>
    private string Label(IRenderedComponent<WalletDetailsContainer> cut) => cut.Find("button[aria-label]").GetAttribute("aria-label");

    [Fact]
    public void The_backup_button_sends_the_wallet_and_shows_its_progress()
    {
        _app.Server.On("/api/wallet/send-backup-wallet-details-client", new APIActionResponse(true, new()));
        var wallet = TestData.Wallet();
        var cut = _app.Render<WalletDetailsContainer>(p => p.Add(x => x.Wallet, wallet));
        Assert.Contains(wallet.SystemKey.SigningKey.ExtendedPublicKey, cut.Markup);
        // Path built from the key's Bip 48 and derivations 1, 0, 2.
        Assert.Contains("m 48' 1' 0' 2'", cut.Markup);

        cut.Find("button[aria-label]").Click();

        // The label reverts by itself after success, so both states are awaited in turn with a
        // longer timeout.
        cut.WaitForAssertion(() => Assert.Equal("Backup Sent", Label(cut)), TimeSpan.FromSeconds(3));
        cut.WaitForAssertion(() => Assert.Equal("Send Email Backup", Label(cut)), TimeSpan.FromSeconds(3));
        // The body is the whole wallet; 7 is the id given by TestData.Wallet.
        Assert.Equal(7, JsonSerializer.Deserialize<WalletModel>(_app.Server.Last("/api/wallet/send-backup-wallet-details-client").Body, new JsonSerializerOptions(JsonSerializerDefaults.Web)).Id);
    }

    [Fact]
    public void A_refused_backup_reads_not_sent()
    {
        _app.Server.On("/api/wallet/send-backup-wallet-details-client", new APIActionResponse(false, new() { "No e-mail address" }));
        var cut = _app.Render<WalletDetailsContainer>(p => p.Add(x => x.Wallet, TestData.Wallet()));

        cut.Find("button[aria-label]").Click();

        cut.WaitForAssertion(() => Assert.Equal("Backup Not Sent", Label(cut)), TimeSpan.FromSeconds(3));
    }

    [Fact]
    public void The_electrum_switch_shows_the_multisig_keys_and_sends_the_electrum_instructions()
    {
        _app.Server.On("/api/wallet/send-electrum-details-client", new APIActionResponse(true, new()));
        var cut = _app.Render<WalletDetailsContainer>(p => p.Add(x => x.Wallet, TestData.Wallet()));

        cut.Find("input[type=checkbox]").Click();

        Assert.Contains("Client Xpub for Electrum Multisig", cut.Markup);
        Assert.Contains("Vpub", cut.Markup);
        Assert.Equal("Send Electrum Instructions", Label(cut));
        cut.Find("button[aria-label]").Click();
        cut.WaitForAssertion(() => Assert.Equal("Instructions Sent", Label(cut)), TimeSpan.FromSeconds(3));
        // One click must send exactly one request.
        Assert.Single(_app.Server.Requests, r => r.PathAndQuery == "/api/wallet/send-electrum-details-client");
    }

    [Fact]
    public void Page_widgets_render_their_content()
    {
        var bar = _app.Render<TopAppBarAnon>();
        Assert.Equal(new[] { "#", "/register", "/login" }, bar.FindAll("a").Select(a => a.GetAttribute("href")));
        Assert.Contains("TESTNET - ONLY USE TEST BTC", _app.Render<TestnetBanner>(p => p.Add(x => x.IsTestnet, true)).Markup);
        Assert.DoesNotContain("TESTNET", _app.Render<TestnetBanner>(p => p.Add(x => x.IsTestnet, false)).Markup);
        Assert.Contains("The name can be anything of your choosing", _app.Render<TooltipContainer>(p => p.Add(x => x.Text, "The name can be anything of your choosing")).Markup);

        RenderFragment content = b => b.AddMarkupContent(0, "<p>loaded</p>");
        Assert.Contains("spinner-border", _app.Render<SpinnerContainerComponent>(p => p.Add(x => x.IsLoading, true).Add(x => x.ChildContent, content)).Markup);
        Assert.Contains("loaded", _app.Render<SpinnerContainerComponent>(p => p.Add(x => x.IsLoading, false).Add(x => x.ChildContent, content)).Markup);
        foreach (var icon in new[] { typeof(SvgPathBitcoin), typeof(SvgPathCircleContainedCheck), typeof(SvgPathHardwareDevice), typeof(SvgPathRefresh), typeof(SvgPathSearch), typeof(SvgPathShield), typeof(SvgPathThreePeople), typeof(SvgPathTriangleContainedExclamation) })
        {
            // Each icon is rendered alone, and its markup must be a bare path element with no svg
            // wrapper.
            Assert.StartsWith("<path", ((IRenderedComponent<IComponent>)_app.Render(b => { b.OpenComponent(0, icon); b.CloseComponent(); }).FindComponents<IComponent>()[0]).Markup.Trim());
        }

        var values = new List<decimal>();
        var slider = _app.Render<Slider>(p => p.Add(x => x.Label, "Fee").Add(x => x.Min, 0).Add(x => x.Max, 50).Add(x => x.Step, 1).Add(x => x.BindingValueChanged, v => values.Add(v)));
        slider.Find("input[type=range]").Change("25");
        Assert.Equal(new[] { 25m }, values);
        Assert.Equal("25", slider.Find("label").GetAttribute("data-value"));
        // A value given before Max fills to its place once Max is known.
        var early = _app.Render<Slider>(p => p.Add(x => x.BindingValue, 25m).Add(x => x.Min, 0).Add(x => x.Max, 50));
        // 25 on a 0 to 50 range fills 25 / 50 = 50.0% of the track.
        Assert.Contains("rgb(255, 171, 0) 50.0%", early.Find("input").GetAttribute("style"));
        // Before the wallet has loaded the details show without keys.
        Assert.Contains("Wallet Details", _app.Render<WalletDetailsContainer>().Markup);

        var wallet = TestData.Wallet();
        var legacy = _app.Render<WalletDetailsComponent>(p => p.Add(x => x.Wallet, wallet));
        Assert.Contains(wallet.ClientKey.SigningKey.ExtenedPubKeyShortened, legacy.Markup);
    }

    public void Dispose() => _app.Dispose();
}
