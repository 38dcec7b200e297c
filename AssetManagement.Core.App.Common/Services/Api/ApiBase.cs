/*
 * Turns an HTTP response from the server into a typed result for the API wrapper classes. A
 * success status yields the body deserialized as JSON with case-insensitive property names, and
 * any other status throws. Before throwing, a 401 logs the user out and sends the browser to
 * /login, and a 503 raises an app alert. Callers such as the password, email and chart services
 * make their own request and pass the response here.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.App.Common.Models;
using AssetManagement.Core.App.Common.Services.Authentication;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Authentication;
using AssetManagement.Core.Models.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Security.Principal;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class ApiBase : IApiBase
    {
        private readonly ApiAuthenticationStateProvider _authStateProvider;
        private readonly NavigationManager _navigationManager;
        private readonly ILogoutUserApi _logout;
        private readonly IClearClientAppSessionData _sessionData;
        private readonly IAlertsEngine _alerts;

        public ApiBase(NavigationManager navigationManager, ILogoutUserApi logout, ApiAuthenticationStateProvider authStateProvider, 
                          IClearClientAppSessionData sessionData, IAlertsEngine alerts)
        {
            _navigationManager = navigationManager;
            _logout = logout;
            _authStateProvider = authStateProvider;
            _sessionData = sessionData;
            _alerts = alerts;
        }
     
        public async Task<T> ParseResponseContent<T>(HttpResponseMessage response)
        {
            // The body is read before the status check so the error messages below can include it.
            string content = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                // An empty or non-JSON body makes the deserializer throw JsonException.
                return JsonSerializer.Deserialize<T>(content, new JsonSerializerOptions()
                {
                    PropertyNameCaseInsensitive = true
                });
            }
            else
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.Unauthorized:
                        // Logout is awaited before navigating, so the logout call finishes before
                        // /login loads. The exception that follows keeps the caller from carrying
                        // on as if it had data.
                        await _logout.Logout();
                        _navigationManager.NavigateTo("/login");
                        var logoutMsg = $"{response.StatusCode} - {response.ReasonPhrase} | {content}";
                        throw new Exception(logoutMsg);
                    case HttpStatusCode.ServiceUnavailable:
                        _alerts.RaiseAlertEvent(new AlertModel
                        {
                            Icon = AlertIcons.TriangleContainedExclamation,
                            Type = AlertType.ServiceUnavailable,
                            Message = "Could not reach server",
                            Timestamp = DateTime.Now
                        });
                        // Unlike the other cases, this message carries neither the status nor the
                        // body.
                        throw new Exception("Server is unavailable");
                    default:
                        // Example: a 404 with body "missing" gives "NotFound - Not Found |
                        // missing", since StatusCode prints as its enum name.
                        var msg = $"{response.StatusCode} - {response.ReasonPhrase} | {content}";
                        throw new Exception(msg);
                }
            }
        }
    }
}
