/*
 * Queries the server's block explorer endpoints for several things: whether an address is in the
 * mempool or has received a transaction, the unspent outputs for an address or a wallet, and a
 * transaction's hex. Each method POSTs its single argument as the JSON body. None of these go
 * through ParseResponseContent, so a 401 triggers no logout here. The four JSON methods
 * deserialize the body without checking the status, and a body that is not valid JSON for the
 * target type makes the deserializer throw JsonException.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Transactions;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace AssetManagement.Core.App.Common.Services.Api
{
    public class BlockExplorerApi : IBlockExplorerApi
    {
        private readonly IHttpClientService _httpClient;

        public BlockExplorerApi(IHttpClientService httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<bool> AddressExistsInMempool(string address)
        {
            // The address is serialized as a JSON string, so the request body is the quoted
            // address.
            var response = await _httpClient.PostAsJsonAsync("api/explorer/addressexistsinmempool", address);
            var json = await response.Content.ReadAsStringAsync();
            return JsonSerializer.Deserialize<bool>(json, new JsonSerializerOptions()
            {
                PropertyNameCaseInsensitive = true
            });
        }

        public async Task<bool> AddressHasReceivedTransaction(string address)
        {
            var response = await _httpClient.PostAsJsonAsync("api/explorer/receivedtransaction", address);
            var json = await response.Content.ReadAsStringAsync();
            return JsonSerializer.Deserialize<bool>(json, new JsonSerializerOptions()
            {
                PropertyNameCaseInsensitive = true
            });
        }

        public async Task<List<UnspentTransactionOutputModel>> GetUtxoForAddress(string address)
        {
            var response = await _httpClient.PostAsJsonAsync("api/explorer/getuxto", address);
            var json = await response.Content.ReadAsStringAsync();
            // A body of JSON null returns null rather than an empty list.
            return JsonSerializer.Deserialize<List<UnspentTransactionOutputModel>>(json, new JsonSerializerOptions()
            {
                PropertyNameCaseInsensitive = true
            });
        }

        public async Task<List<UnspentTransactionOutputModel>> GetUtxoForWallet(int walletId)
        {
            // The wallet id is sent as a bare JSON number.
            var response = await _httpClient.PostAsJsonAsync("api/explorer/wallet-utxo", walletId);
            var json = await response.Content.ReadAsStringAsync();
            return JsonSerializer.Deserialize<List<UnspentTransactionOutputModel>>(json, new JsonSerializerOptions()
            {
                PropertyNameCaseInsensitive = true
            });
        }

        /// <summary>
        /// Returns the raw body without any JSON parsing. An error status throws
        /// HttpRequestException rather than passing the error body on as if it were hex.
        /// </summary>
        public async Task<string> GetTransactionHex(string transactionId)
        {
            // The transaction id is sent as a quoted JSON string, like the address calls.
            var response = await _httpClient.PostAsJsonAsync("api/explorer/gettransactionhex", transactionId);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
    }
}
