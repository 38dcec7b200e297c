/*
 * Registers advisor and client accounts by posting a RegisterModel to each role's endpoint and
 * deserializing the reply into a RegisterResultModel with case-insensitive property names. Neither
 * method uses ParseResponseContent or checks the status code, so the body is deserialized whatever
 * the status. A body that is not valid JSON makes the deserializer throw JsonException.
 */
using AssetManagement.Core.App.Common.Interfaces.Authentication;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Authentication;
using Microsoft.AspNetCore.Components.Authorization;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace AssetManagement.Core.App.Common.Services.Authentication
{
    public class ClientAuthService : IClientAuthService
    {
        private readonly IHttpClientService _httpClient;
        private readonly AuthenticationStateProvider _authenticationStateProvider;

        public ClientAuthService(IHttpClientService httpClient, AuthenticationStateProvider authenticationStateProvider)
        {
            _httpClient = httpClient;
            _authenticationStateProvider = authenticationStateProvider;
        }

        public async Task<RegisterResultModel> RegisterAdvisor(RegisterModel registerModel)
        {
            var response = await _httpClient.PostAsJsonAsync<RegisterModel>("api/authenticate/registeradvisor", registerModel);
            // An empty body throws JsonException here rather than returning null.
            return JsonSerializer.Deserialize<RegisterResultModel>(await response.Content.ReadAsStringAsync(),
               new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }

        public async Task<RegisterResultModel> RegisterClient(RegisterModel registerModel)
        {
            var response = await _httpClient.PostAsJsonAsync<RegisterModel>("api/authenticate/registerclient", registerModel);
            return JsonSerializer.Deserialize<RegisterResultModel>(await response.Content.ReadAsStringAsync(),
               new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }
    }
}
