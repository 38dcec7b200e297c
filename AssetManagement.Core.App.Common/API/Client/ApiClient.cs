using System.Net;
using System.Text.Json;
using AssetManagement.Core.App.Common.Interfaces.Utilities;

namespace AssetManagement.API.Client;

public class ApiClientResult<T>
{
    public HttpStatusCode StatusCode { get; set; }
    public T? Entity { get; set; }
}

public interface IApiClient
{
    Task<ApiClientResult<TResult>> PostEntity<TResult, TBody>(string url, TBody body);
}

/// <summary>
/// Posts JSON through the app's "api" client and stored token. It never throws on a status:
/// the caller gets the status and, when there is a body, the body read case-insensitively.
/// </summary>
public class ApiClient : IApiClient
{
    private static readonly JsonSerializerOptions Options = new() { PropertyNameCaseInsensitive = true };
    private readonly IHttpClientService _httpClient;

    public ApiClient(IHttpClientService httpClient)
    {
        _httpClient = httpClient;
    }

    public async Task<ApiClientResult<TResult>> PostEntity<TResult, TBody>(string url, TBody body)
    {
        HttpResponseMessage response = await _httpClient.PostAsJsonAsync(url, body);
        string content = await response.Content.ReadAsStringAsync();
        return new ApiClientResult<TResult>
        {
            StatusCode = response.StatusCode,
            Entity = string.IsNullOrWhiteSpace(content) ? default : JsonSerializer.Deserialize<TResult>(content, Options)
        };
    }
}
