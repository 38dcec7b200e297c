/*
 * Declares one parameterless asynchronous logout call that completes without a result value.
 */
namespace AssetManagement.Core.App.Common.Interfaces.Authentication;

public interface ILogoutUserApi
{
    Task Logout();
}
