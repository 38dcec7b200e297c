/*
 * Reads the Bitcoin network and the three portal addresses from configuration on every call, with
 * no caching, and serves as both IGetCurrentNetwork and IClientPortalUrls.
 */
using AssetManagement.Core.App.Common.Interfaces.Api;
using AssetManagement.Core.App.Common.Interfaces.Utilities;
using AssetManagement.Core.Models.Blockchain;

namespace AssetManagement.Client;

/// <summary>
/// The network and the portals' addresses, from wwwroot/appsettings.json.
/// </summary>
public class AppSettings : IGetCurrentNetwork, IClientPortalUrls
{
    private readonly IConfiguration _config;

    public AppSettings(IConfiguration config)
    {
        _config = config;
    }

    /// <summary>
    /// Enum.Parse is case-sensitive and throws if Network is missing or is not the name of a
    /// BitcoinNetwork member.
    /// </summary>
    public BitcoinNetwork GetNetwork() => Enum.Parse<BitcoinNetwork>(_config["Network"]);

    public string ClientPortalUrl() => _config["ClientPortalUrl"];

    public string AdviserPortalUrl() => _config["AdviserPortalUrl"];

    public string AdminPortalUrl() => _config["AdminPortalUrl"];
}
