/*
 * Posts null-body requests to two authenticate routes that send confirmation email for an advisor
 * or a client. It deserializes each reply into an action response itself with System.Text.Json
 * instead of using the shared parser, so it needs only the HTTP client.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.App.Common.Services.Api;

public class SendConfirmEmailApi : ISendConfirmEmailApi
{

    private readonly IHttpClientService _httpClient;

    public SendConfirmEmailApi(IHttpClientService httpClient)
    {
        _httpClient = httpClient;
    }
    public async Task<APIActionResponse> SendAdvisor()
    {
        var response = await _httpClient.PostAsync("api/authenticate/send-confirm-email-advisor", null);

        // Reads the whole body as a string before deserializing. The status code is not read, so
        // the body alone decides the result.
        var json = await response.Content.ReadAsStringAsync(); 
        // Case-insensitive matching lets lower-case JSON names such as message fill the model's
        // properties. An empty or non-JSON body makes Deserialize throw a JsonException, and a
        // literal null body yields null.
        return System.Text.Json.JsonSerializer.Deserialize<APIActionResponse>(json, new System.Text.Json.JsonSerializerOptions { PropertyNameCaseInsensitive = true });
    }

    public async Task<APIActionResponse> SendClient()
    {
        var response = await _httpClient.PostAsync("api/authenticate/send-confirm-email-client", null);

        var json = await response.Content.ReadAsStringAsync(); 
        // Same steps as SendAdvisor on the client route; a new options object is built on each
        // call.
        return System.Text.Json.JsonSerializer.Deserialize<APIActionResponse>(json, new System.Text.Json.JsonSerializerOptions { PropertyNameCaseInsensitive = true });
    }

}
