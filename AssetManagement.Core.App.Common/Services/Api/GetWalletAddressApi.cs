/*
 * Fetches wallet addresses in two styles. The filtered calls wrap a filter and pagination in a
 * FilterEntityRequestModel, post it, and let the shared API base parse a paged result. The
 * id-based calls use GET, read the body as text, and deserialize it with System.Text.Json using
 * case-insensitive property names.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.APIRequests;
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;
using AssetManagement.Core.Models.Wallet;
using System.Text.Json;


namespace AssetManagement.Core.App.Common.Services.Api
{
    public class GetWalletAddressApi : IGetWalletAddressApi
    {
        private readonly IHttpClientService _httpClient;
        private readonly IApiBase _apiBase;

        public GetWalletAddressApi(IHttpClientService httpClient, IApiBase apiBase)
        {
            _apiBase = apiBase;
            _httpClient = httpClient;
        }

        /// <summary>
        /// This is the advisor variant of Get: it uses the same request shape but posts to the
        /// advisor route for a client's addresses.
        /// </summary>
        public async Task<APIGetEntityResponse<PagedResults<WalletAddressModel>>> AdvisorGet(WalletAddressFilterModel filter, PaginationModel pagination)
        {
            var request = new FilterEntityRequestModel<WalletAddressFilterModel>();
            request.Filter = filter;
            request.Pagination = pagination;

            var response = await _httpClient.PostAsJsonAsync("api/walletaddress/advisorgetclientwalletaddresses", request);
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<PagedResults<WalletAddressModel>>>(response);
        }

        public async Task<APIGetEntityResponse<PagedResults<WalletAddressModel>>> Get(WalletAddressFilterModel filter, PaginationModel pagination)
        {
            var request = new FilterEntityRequestModel<WalletAddressFilterModel>();
            request.Filter = filter;
            request.Pagination = pagination;
            var response = await _httpClient.PostAsJsonAsync("api/walletaddress/getclientwalletaddresses", request);
            return await _apiBase.ParseResponseContent<APIGetEntityResponse<PagedResults<WalletAddressModel>>>(response);
        }

        /// <summary>
        /// The body is deserialized straight into a bare list rather than the APIGetEntityResponse
        /// wrapper, so the reply must be a JSON array. Case-insensitive matching lets lower-camel
        /// JSON keys fill Pascal-case properties.
        /// </summary>
        public async Task<List<WalletAddressModel>> GetByWalletId(int walletId)
        {
            // This is the same path as the POST in Get, but sent as a GET with walletId in the
            // query.
            var response = await _httpClient.GetAsync($"api/walletaddress/getclientwalletaddresses?walletId={walletId}");
            string json = await response.Content.ReadAsStringAsync();
            return JsonSerializer.Deserialize<List<WalletAddressModel>>(json, options: new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }

        public async Task<List<WalletAddressModel>> GetByAccountId(int accountId)
        {
            var response = await _httpClient.GetAsync($"api/walletaddress/getclientaccountaddresses?accountId={accountId}");
            string json = await response.Content.ReadAsStringAsync();
            return JsonSerializer.Deserialize<List<WalletAddressModel>>(json, options: new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }

        public async Task<APIGetEntityResponse<WalletAddressModel>> GetById(int addressId)
        {
            var response = await _httpClient.GetAsync($"api/walletaddress/getbyid?addressId={addressId}");
            string json = await response.Content.ReadAsStringAsync();
            // Here the text is parsed into the wrapper type rather than a list, using the same
            // case-insensitive options. A new options instance is built on each call.
            return JsonSerializer.Deserialize<APIGetEntityResponse<WalletAddressModel>>(json, options: new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        }
    }
}
