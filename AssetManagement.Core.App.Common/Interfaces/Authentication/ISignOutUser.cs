/*
 * Declares one parameterless asynchronous sign-out call that completes without returning a value.
 */
namespace AssetManagement.Core.App.Common.Interfaces.Authentication;

public interface ISignOutUser
{
    Task SignOut();
}
