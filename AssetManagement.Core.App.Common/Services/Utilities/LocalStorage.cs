/*
 * Passes each call straight through to the Blazored local storage service, which keeps that
 * library behind the app's own ILocalStorage interface.
 */
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using Blazored.LocalStorage;

namespace AssetManagement.Core.App.Common.Services.Utilities
{
    public class LocalStorage:ILocalStorage
    {
        private readonly ILocalStorageService _local;

        public LocalStorage(ILocalStorageService local)
        {
            _local = local;
        }

        public async ValueTask<T?> GetItemAsync<T>(string key, CancellationToken? cancellationToken = default)
        {
           
             // The value comes back deserialized as T; HttpClientService reads the auth token
             // through this method as a string.
             return  await _local.GetItemAsync<T>(key, cancellationToken);
        }

        public async ValueTask RemoveItemAsync(string key, CancellationToken? cancellationToken = default)
        {
            await _local.RemoveItemAsync(key, cancellationToken);
        }

        public async ValueTask SetItemAsync<T>(string key, T data, CancellationToken? cancellationToken = default)
        {
            // The cancellation token is passed through unchanged.
            await _local.SetItemAsync(key, data, cancellationToken);
        }
    }
}
