/*
 * Drives the client session lifecycle through TestApp. Tokens are seeded into its fake storage as
 * JSON strings, its fake server answers the refresh endpoint, and ClientApp.Start arms the refresh
 * timer. Because the timer fires on its own schedule, tests poll with WaitUntil until storage or
 * navigation changes. Each test gets a fresh TestApp, which Dispose releases.
 */
using System.Reflection;
using System.Security.Claims;
using System.Text.Json;
using AssetManagement.Client;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.App.Common.Models;
using AssetManagement.Core.App.Common.Services.Authentication;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.Transactions;
using AssetManagement.UI.Common.Code;
using Bunit;
using Microsoft.AspNetCore.Components;

namespace AssetManagement.Tests.App;

public class SessionTests : IDisposable
{
    private readonly TestApp _app = new();

    /// <summary>A token whose refresh timer fires about two seconds from now (a minute before it expires), or halfway to expiry when it has a minute or less left.</summary>
    private void StoreTokenExpiringSoon(int seconds = 62)
    {
        // Values are stored JSON-serialized. The exp claim is in Unix seconds, and seconds
        // controls how far ahead of now it lies.
        _app.Storage.Items["authToken"] = JsonSerializer.Serialize(TestData.Jwt(new Dictionary<string, object>
        {
            ["exp"] = DateTimeOffset.UtcNow.AddSeconds(seconds).ToUnixTimeSeconds(), [ClaimTypes.Name] = "client@example.com", ["PublicId"] = 1001
        }));
        // The refresh token is stored as a JSON string too, so assertions compare against the
        // quoted "refresh-2".
        _app.Storage.Items["authRefreshToken"] = JsonSerializer.Serialize("refresh-1");
    }

    /// <summary>
    /// 62 seconds uses the one-minute lead, so the timer fires after about 2 s. 4 seconds uses the
    /// halfway rule, so it also fires after about 2 s. Both fall inside WaitUntil's roughly
    /// five-second window.
    /// </summary>
    [Theory]
    [InlineData(62)]
    [InlineData(4)]
    public async Task A_minute_before_expiry_the_app_refreshes_the_token(int secondsLeft)
    {
        StoreTokenExpiringSoon(secondsLeft);
        string fresh = TestData.ClientToken();
        _app.Server.On("/api/v2/authenticate/refresh-token", new LoginResultModel { Successful = true, Token = fresh, RefreshToken = "refresh-2" });

        await _app.Get<ClientApp>().Start();

        await WaitUntil(() => _app.Storage.Items["authRefreshToken"] == "\"refresh-2\"");
        // The request body is the old refresh token, which shows the stored one was sent.
        Assert.Equal("\"refresh-1\"", _app.Server.Last("/api/v2/authenticate/refresh-token").Body);
        Assert.Equal(JsonSerializer.Serialize(fresh), _app.Storage.Items["authToken"]);
    }

    [Fact]
    public async Task A_token_expired_when_the_timer_fires_ends_the_session()
    {
        StoreTokenExpiringSoon();
        await _app.Get<ClientApp>().Start();
        // The token is replaced after Start, so it has already expired when the timer fires about
        // two seconds later. That should end the session: navigation to session-expired and empty
        // storage.
        _app.Storage.Items["authToken"] = JsonSerializer.Serialize(TestData.Jwt(new Dictionary<string, object> { ["exp"] = DateTimeOffset.UtcNow.AddSeconds(-1).ToUnixTimeSeconds() }));

        await WaitUntil(() => _app.Get<NavigationManager>().Uri.EndsWith("/session-expired"));
        Assert.Empty(_app.Storage.Items);
    }

    [Fact]
    public async Task A_timer_check_that_fails_does_not_stop_later_refreshes()
    {
        StoreTokenExpiringSoon();
        await _app.Get<ClientApp>().Start();
        // With the token removed, the first timer check fails.
        _app.Storage.Items.Remove("authToken");
        // 3000 ms outlasts the roughly two-second timer, so the failing check has run before a new
        // token is stored and the timer is restarted.
        await Task.Delay(3000);
        StoreTokenExpiringSoon();
        _app.Server.On("/api/v2/authenticate/refresh-token", new LoginResultModel { Successful = true, Token = TestData.ClientToken(), RefreshToken = "refresh-2" });

        await _app.Get<IAuthenticationEngine>().StartRefreshTimeForExistingToken();

        await WaitUntil(() => _app.Storage.Items["authRefreshToken"] == "\"refresh-2\"");
    }

    [Fact]
    public async Task Logout_clears_the_tokens_and_the_signed_in_user_and_goes_to_login()
    {
        _app.Storage.Items["authToken"] = JsonSerializer.Serialize(TestData.ClientToken());
        _app.Storage.Items["authRefreshToken"] = "\"r\"";
        var provider = _app.Get<ApiAuthenticationStateProvider>();
        // Seeded with a client token, the provider reports an authenticated user before logout.
        Assert.True((await provider.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated);
        ClaimsPrincipal notified = null;
        // The handler keeps the principal published on logout. If no event fires, notified stays
        // null and the next assertion throws.
        provider.AuthenticationStateChanged += async state => notified = (await state).User;

        await _app.Get<IAuthenticationEngine>().LogoutUser();

        Assert.Empty(_app.Storage.Items);
        Assert.False(notified.Identity.IsAuthenticated);
        Assert.EndsWith("/login", _app.Get<NavigationManager>().Uri);
    }

    [Fact]
    public void Live_transaction_states_raise_the_app_alerts()
    {
        // ClientApp is resolved first, so whatever it sets up when it is built is in place before
        // events are raised.
        _app.Get<ClientApp>();
        var alerts = new List<AlertModel>();
        _app.Get<IAlertsEngine>().OnNewAlert += (_, e) => alerts.Add(e.Alert);
        var connection = _app.Get<IServerConnectionManager>();
        // An event can only be raised from inside its class. The test therefore reads the delegate
        // from the private field that has the event's name and invokes it directly, as a live
        // server message would.
        var raise = (MulticastDelegate)connection.GetType().GetField(nameof(IServerConnectionManager.OnTransactionsChanged), BindingFlags.Instance | BindingFlags.NonPublic).GetValue(connection);

        foreach (var state in new[] { TransactionSpendState.Created, TransactionSpendState.Signing, TransactionSpendState.Signed, TransactionSpendState.Broadcast,
            TransactionSpendState.Confirmed1, TransactionSpendState.Confirmed2, TransactionSpendState.Confirmed3, TransactionSpendState.FailedToBroadcast, TransactionSpendState.FailedToGetConfirmed })
        {
            raise.DynamicInvoke(connection, new TransactionsChangedEventArgs { Created = true, Transaction = new TransactionModel { SpendTransactionState = state } });
        }

        // Nine states give five alerts: Created, Broadcast and the two failure states each raise
        // one, and only one of the three confirmation states raises the confirmed alert. Signing
        // and Signed raise none.
        Assert.Equal(new[] { AlertType.TransactionCreated, AlertType.TransactionBroadcast, AlertType.TransactionConfirmed, AlertType.TransactionFailed, AlertType.TransactionFailed }, alerts.Select(a => a.Type));
        // The third alert is the confirmed one and carries the check icon.
        Assert.Equal(AlertIcons.CircleContainedCheck, alerts[2].Icon);
    }

    /// <summary>
    /// Polls every 100 ms for up to 50 tries, about five seconds. It then asserts once more, so a
    /// timeout fails the test instead of passing silently.
    /// </summary>
    private static async Task WaitUntil(Func<bool> condition)
    {
        for (int i = 0; i < 50 && !condition(); i++)
        {
            await Task.Delay(100);
        }
        Assert.True(condition());
    }

    public void Dispose() => _app.Dispose();
}
