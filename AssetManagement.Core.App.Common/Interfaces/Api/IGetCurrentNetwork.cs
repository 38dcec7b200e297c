/*
 * Declares a synchronous call that reports which Bitcoin network is in use.
 */
using AssetManagement.Core.Models.Blockchain;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetCurrentNetwork
{
    BitcoinNetwork GetNetwork();
}
