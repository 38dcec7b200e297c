/*
 * Declares two calls that both return a BTC to USD rate model wrapped in a get-entity response.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.Common;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetCurrenciesApi
{
    Task<APIGetEntityResponse<BtcUsdRateModel>> GetBtcUsdRate();
    Task<APIGetEntityResponse<BtcUsdRateModel>> GetCurrentBtcUsdRate();
}
