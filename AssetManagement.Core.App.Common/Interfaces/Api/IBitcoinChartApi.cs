/*
 * Declares a call that fetches Bitcoin candle chart data wrapped in a get-entity response.
 */
using AssetManagement.Core.Models.APIResponses;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IBitcoinChartApi
{
    Task<APIGetEntityResponse<AssetManagement.Core.Models.BitcoinCandleChartRoot>> GetCandleChartData();
}
