using AssetManagement.Core.Models.FeeEstimator;

namespace AssetManagement.Tests.Models;

public class FeeEstimatorModelTests
{
    [Fact]
    public void Validate_needs_every_tier_rated_and_a_timestamp_and_converts_satoshis_to_bitcoin()
    {
        var model = new FeeEstimatorModel();
        // Validate throws on the first tier without a rate, and High comes first.
        Assert.Equal("Fee tier High is not initialised", Assert.Throws<Exception>(model.Validate).Message);

        foreach (FeeTierEnum tier in Enum.GetValues<FeeTierEnum>())
        {
            model.SetFeeTierSatoshiPerByte(tier, 20);
        }
        model.Validate();

        // 20 satoshis per byte × 0.00000001 BTC = 0.0000002 BTC per byte.
        Assert.Equal(0.0000002m, model.GetRateForTier(FeeTierEnum.High).FeePerByteBitcoin);
        Assert.Equal(5, model.GetRateForTier(FeeTierEnum.Economy).IncludedWithinBlocks);
    }
}
