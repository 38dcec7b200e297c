using System.Text.Json;
using AssetManagement.Core.App.Common.Interfaces.Utilities;

namespace AssetManagement.Tests;

/// <summary>
/// Local storage kept in a dictionary, stored as JSON the way the browser keeps it.
/// </summary>
public class FakeLocalStorage : ILocalStorage
{
    public Dictionary<string, string> Items { get; } = new();

    public ValueTask<T> GetItemAsync<T>(string key, CancellationToken? cancellationToken = null) =>
        ValueTask.FromResult(Items.TryGetValue(key, out var json) ? JsonSerializer.Deserialize<T>(json) : default);

    public ValueTask SetItemAsync<T>(string key, T data, CancellationToken? cancellationToken = null)
    {
        Items[key] = JsonSerializer.Serialize(data);
        return ValueTask.CompletedTask;
    }

    public ValueTask RemoveItemAsync(string key, CancellationToken? cancellationToken = null)
    {
        Items.Remove(key);
        return ValueTask.CompletedTask;
    }
}
