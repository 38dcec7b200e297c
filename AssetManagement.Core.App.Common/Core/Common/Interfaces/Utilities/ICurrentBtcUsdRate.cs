using AssetManagement.Core.Models.Common;

namespace AssetManagement.Core.Common.Interfaces.Utilities;

/// <summary>
/// The latest known BTC/USD rate, or null while none is known; read on every render, so it must be cheap.
/// </summary>
public interface ICurrentBtcUsdRate
{
    BtcUsdRateModel? GetBtcUsdRate();
}
