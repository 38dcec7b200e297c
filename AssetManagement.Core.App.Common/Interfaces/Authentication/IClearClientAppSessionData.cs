/*
 * Declares a single synchronous, parameterless call with no return value that clears session data.
 */
namespace AssetManagement.Core.App.Common.Interfaces.Authentication;

public interface IClearClientAppSessionData
{

    void ClearSessionData();
}
