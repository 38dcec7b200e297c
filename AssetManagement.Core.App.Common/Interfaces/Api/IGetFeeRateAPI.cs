/*
 * Declares fee-rate calls: one rate for a target number of blocks, and a full set of estimates.
 */
using AssetManagement.Core.Models.APIResponses;
using AssetManagement.Core.Models.FeeEstimator;

namespace AssetManagement.Core.App.Common.Interfaces.Api;

public interface IGetFeeRateAPI
{
    Task<APIGetEntityResponse<decimal>> GetFeeRate(int includedWithinBlocks);
    Task<APIGetEntityResponse<FeeEstimatorModel>> GetFeeRateEstimates();
}
