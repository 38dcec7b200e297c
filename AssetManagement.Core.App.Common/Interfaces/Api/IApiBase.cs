/*
 * Declares a helper that turns an HTTP response into a typed result.
 */
namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IApiBase
{
    Task<T> ParseResponseContent<T>(HttpResponseMessage response);
}
