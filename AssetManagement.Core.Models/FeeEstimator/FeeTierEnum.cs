/*
 * Fee tiers whose values fall as the tier rises: Low is 10 and High is 1.
 */
namespace AssetManagement.Core.Models.FeeEstimator
{
    public enum FeeTierEnum
    {
        Low = 10,
        Economy = 5,
        Normal = 3,
        High = 1
    }
}
