/*
 * Mirrors an HttpClient-style surface: a settable base address, default headers, JSON and string
 * GETs, JSON and raw POSTs, and an auth-header setter. GetAsJsonAsync returns a deserialized value
 * that may be null, while the other requests return the raw response or a string.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;

namespace AssetManagement.Core.App.Common.Interfaces.Utilities;

public interface IHttpClientService
{
    Uri BaseAddress { get; set; }

    HttpRequestHeaders DefaultRequestHeaders { get; }

    Task<T?> GetAsJsonAsync<T>(string uri, CancellationToken cancellationToken = default);

    Task<HttpResponseMessage> GetAsync(string uri);

    Task<string> GetStringAsync(string uri);

    Task<HttpResponseMessage> PostAsJsonAsync<T>(string uri, T? value, JsonSerializerOptions? options = null,
        CancellationToken cancellationToken = default);

    Task<HttpResponseMessage> PostAsync(string uri, HttpContent content);
    /// <summary>
    /// Takes the token as a bare string, and the signature leaves the header scheme to the
    /// implementation.
    /// </summary>
    void SetAuthHeader(string token);
}
