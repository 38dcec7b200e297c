/*
 * Exercises the request path shared by the API wrappers, using the test app's fake server. The
 * stored token goes out as a bearer header, and answers are read whatever the case of their
 * property names. A 503 or a failed connection throws and raises a service-unavailable alert,
 * while a 401 clears storage and navigates to the login page. IApiClient differs: a 400 comes back
 * as a status plus a parsed body instead of an exception.
 */
using System.Net;
using AssetManagement.API.Client;
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.App.Common.Models;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.SigningKeys;
using Microsoft.AspNetCore.Components;

namespace AssetManagement.Tests.App;

public class ApiBaseTests : IDisposable
{
    private readonly TestApp _app = new();

    [Fact]
    public async Task Success_is_read_case_insensitively_and_401_logs_out_and_503_raises_the_alert()
    {
        await _app.Storage.SetItemAsync("authToken", "token");
        // The answer spells ENTITY in capitals, so the read below passes only if deserialization
        // ignores property-name case.
        _app.Server.On("/api/signingkeys/get-galmeno-key", "{\"ENTITY\":{\"name\":\"System\"}}");
        var api = _app.Get<IGetSystemKeyApi>();
        Assert.Equal("System", (await api.GetSystemKey()).Entity.Name);
        Assert.Equal("bearer token", _app.Server.Requests[0].Authorization);

        var alerts = new List<AlertModel>();
        _app.Get<IAlertsEngine>().OnNewAlert += (_, e) => alerts.Add(e.Alert);
        // The status stays on the fake server for every later request until it is changed for the
        // 401 case.
        _app.Server.Status = HttpStatusCode.ServiceUnavailable;
        Assert.Equal("Server is unavailable", (await Assert.ThrowsAsync<Exception>(api.GetSystemKey)).Message);
        Assert.Equal(("Could not reach server", AlertType.ServiceUnavailable), (alerts.Single().Message, alerts.Single().Type));

        _app.Server.Status = HttpStatusCode.Unauthorized;
        await Assert.ThrowsAsync<Exception>(api.GetSystemKey);
        // The token stored at the start is gone after the 401, and navigation ends at the login
        // page.
        Assert.Empty(_app.Storage.Items);
        Assert.EndsWith("/login", _app.Get<NavigationManager>().Uri);
    }

    [Fact]
    public async Task A_server_that_cannot_be_reached_counts_as_unavailable()
    {
        _app.Server.Routes.Clear();
        var alerts = new List<AlertModel>();
        _app.Get<IAlertsEngine>().OnNewAlert += (_, e) => alerts.Add(e.Alert);
        // Clearing the routes leaves only this handler, so the failure comes from the transport
        // instead of a status code, yet it yields the same alert type as a 503.
        _app.Server.On("/api/signingkeys/get-galmeno-key", _ => throw new HttpRequestException("refused"));

        await Assert.ThrowsAsync<Exception>(() => _app.Get<IGetSystemKeyApi>().GetSystemKey());

        Assert.Equal(AlertType.ServiceUnavailable, alerts.Single().Type);
    }

    [Fact]
    public async Task Api_client_returns_the_status_and_the_body_of_a_refusal_without_throwing()
    {
        _app.Server.Status = HttpStatusCode.BadRequest;
        _app.Server.On("/api/v2/authenticate/login", new LoginResultModel { Error = "Incorrect email or password" });

        var result = await _app.Get<IApiClient>().PostEntity<LoginResultModel, LoginModel>("/api/v2/authenticate/login", new LoginModel());

        Assert.Equal(HttpStatusCode.BadRequest, result.StatusCode);
        Assert.Equal("Incorrect email or password", result.Entity.Error);
    }

    public void Dispose() => _app.Dispose();
}
