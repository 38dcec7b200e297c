/*
 * Declares an asynchronous key-value store keyed by strings. Every call returns a ValueTask and
 * accepts an optional nullable cancellation token.
 */
namespace AssetManagement.Core.App.Common.Interfaces.Utilities;

public interface ILocalStorage
{
    ValueTask<T> GetItemAsync<T>(string key, CancellationToken? cancellationToken = null);
    ValueTask SetItemAsync<T>(string key, T data, CancellationToken? cancellationToken = null);
    ValueTask RemoveItemAsync(string key, CancellationToken? cancellationToken = null);
}
