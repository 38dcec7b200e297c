/*
 * Wraps the named "api" HttpClient so that every request first copies the bearer token from local
 * storage into the default Authorization header. The post methods and GetAsync catch any exception
 * and return an empty response with status 503. GetAsJsonAsync and GetStringAsync let exceptions
 * through. Because the header is set on the client itself, a token applies to all later requests
 * from this instance.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using AssetManagement.Core.App.Common.Interfaces.Utilities;

namespace AssetManagement.Core.App.Common.Services.Utilities
{
    public class HttpClientService : IHttpClientService
    {
        private readonly HttpClient _client;
        private readonly ILocalStorage _localStorage;
        private readonly IHttpClientFactory _httpClientFactory;

        public HttpClientService(ILocalStorage localStorage, IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
            // One client is created per service instance and reused, so settings registered for
            // the "api" name apply to all its calls.
            _client = _httpClientFactory.CreateClient("api");
            _localStorage = localStorage;
        }

        private async Task TrySetAuthToken()
        {
            string? savedToken = await _localStorage.GetItemAsync<string>("authToken");
            // With no stored token the current header is kept, including one set earlier through
            // SetAuthHeader.
            if (savedToken != null)
            {
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", savedToken);
            }

        }

        public Uri? BaseAddress
        {
            get
            {
                return _client.BaseAddress;
            }
            set
            {
                _client.BaseAddress = value;
            }
        }

        public HttpRequestHeaders DefaultRequestHeaders
        {
            get
            {
                return _client.DefaultRequestHeaders;
            }

        }

        /// <summary>
        /// A token set here is replaced on the next request if local storage holds a different
        /// token.
        /// </summary>
        public void SetAuthHeader(string token)
        {
            _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("bearer", token);
        }

        public async Task<HttpResponseMessage> PostAsJsonAsync<T>(string uri, T? value, JsonSerializerOptions? options = null, CancellationToken cancellationToken = default)
        {
            await TrySetAuthToken();
            // Created in advance so the catch block has a response to mark; on success it is
            // replaced by the real response.
            HttpResponseMessage response = new HttpResponseMessage();
            try
            {
                response = await _client.PostAsJsonAsync(uri, value, options, cancellationToken);

            }
            catch (Exception)
            {
                // Any failure, cancellation included, becomes a 503 status, so callers check the
                // status instead of catching.
                response.StatusCode = HttpStatusCode.ServiceUnavailable;
            }
            return response;
        }

        public async Task<HttpResponseMessage> PostAsync(string uri, HttpContent content)
        {
            await TrySetAuthToken();
            HttpResponseMessage response = new HttpResponseMessage();
            try
            {
                response = await _client.PostAsync(uri, content);
            }
            catch (Exception)
            {
                response.StatusCode = HttpStatusCode.ServiceUnavailable;
            }
            return response;
        }


        public async Task<T?> GetAsJsonAsync<T>(string uri, CancellationToken cancellationToken = default)
        {
            await TrySetAuthToken();
            // There is no try/catch here, so failures, including non-success statuses reported by
            // GetFromJsonAsync, throw to the caller.
            return await _client.GetFromJsonAsync<T>(uri, cancellationToken);
           
        }

        public async Task<HttpResponseMessage> GetAsync(string uri)
        {
            await TrySetAuthToken();
            HttpResponseMessage response = new HttpResponseMessage();
            try
            {
                response =await _client.GetAsync(uri);
            }
            catch (Exception)
            {
                response.StatusCode=HttpStatusCode.ServiceUnavailable;
            }
            return response;
        }

        public async Task<string> GetStringAsync(string uri)
        {
            await TrySetAuthToken();
            // Like GetAsJsonAsync, exceptions propagate instead of becoming a 503 status.
            return await _client.GetStringAsync(uri);
        }

    }
}
