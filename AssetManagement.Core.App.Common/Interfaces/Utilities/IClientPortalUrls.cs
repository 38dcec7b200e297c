/*
 * Declares three parameterless methods that each return a portal URL as a plain string.
 */
namespace AssetManagement.Core.App.Common.Interfaces.Utilities;

public interface IClientPortalUrls
{
    string ClientPortalUrl();
    string AdviserPortalUrl();
    string AdminPortalUrl();
}
