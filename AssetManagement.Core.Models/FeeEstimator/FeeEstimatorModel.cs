/*
 * Holds satoshi-per-byte fee rates for each fee tier. The constructor seeds four tiers with block
 * targets 10, 5, 3 and 1 and a rate of 0. SetFeeTierSatoshiPerByte fills one tier's rate and
 * restamps TimeStamp with UTC now. Validate then checks that each enum value has a tier with a
 * positive rate and that a timestamp exists, so a newly built model fails until rates are set.
 * JsonInclude lets System.Text.Json use the private setters.
 */
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.FeeEstimator
{
    public class FeeEstimatorModel
    {
        [JsonInclude]
        public DateTime TimeStamp { get; private set; }
        [JsonInclude]
        public List<FeeTierModel> FeesTiers { get; private set; }

        public FeeEstimatorModel()
        {
            FeesTiers = new List<FeeTierModel>();
            FeesTiers.Add(new FeeTierModel(FeeTierEnum.Low, 10));
            FeesTiers.Add(new FeeTierModel(FeeTierEnum.Economy, 5));
            FeesTiers.Add(new FeeTierModel(FeeTierEnum.Normal, 3));
            FeesTiers.Add(new FeeTierModel(FeeTierEnum.High, 1));            
        }

        public void SetFeeTierSatoshiPerByte(FeeTierEnum feeTier, decimal satoshiPerByte)
        {
            // Single throws if the tier is absent or listed twice; TimeStamp reflects the latest
            // single-tier update, not when all tiers were filled.
            FeesTiers.Single(x => x.FeeTier == feeTier).SetFeeTierSatoshiPerByte(satoshiPerByte);
            TimeStamp = DateTime.UtcNow;
        }

        public FeeTierModel GetRateForTier(FeeTierEnum tier)
        {
            return FeesTiers.Single(x => x.FeeTier == tier);
        }

        public void Validate()
        {
            // Reads the tiers from the enum itself, so an enum member with no seeded tier makes
            // Validate throw the missing message.
            List<FeeTierEnum> mandatoryItems = Enum.GetValues(typeof(FeeTierEnum)).Cast<FeeTierEnum>().ToList();
            foreach (FeeTierEnum tier in mandatoryItems)
            {
                // SingleOrDefault throws instead of returning null if a tier appears twice.
                FeeTierModel? tierModel = FeesTiers.SingleOrDefault(t => t.FeeTier == tier);
                if(tierModel == null)
                {
                    throw new Exception("Fee tier " + tier.ToString() + " is missing");
                }
                if(tierModel.FeePerByteSatoshi <= 0)
                {
                    throw new Exception("Fee tier " + tier.ToString() + " is not initialised");
                }
            }
            // A default DateTime means no rate setter ever stamped the model.
            if(TimeStamp == default(DateTime))
            {
                throw new Exception("Timestamp not set");
            }
        }
    }

    public class FeeTierModel
    {
        [JsonInclude]
        public FeeTierEnum FeeTier { get; private set; }
        [JsonInclude]
        public decimal FeePerByteSatoshi { get; private set; }
        [JsonInclude]
        public int IncludedWithinBlocks { get; private set; }

        [JsonInclude]
        public decimal FeePerByteBitcoin
        {
            // Derived on each read from the satoshi rate; JsonInclude makes it part of serialized
            // output.
            get { return UnitConversions.BitcoinUnitConversions.SatoshisToBitcoin(FeePerByteSatoshi); }
        }
        public FeeTierModel(FeeTierEnum feeTier, int includedWithinBlocks)
        {
            FeeTier = feeTier;
            IncludedWithinBlocks = includedWithinBlocks;
        }
        public void SetFeeTierSatoshiPerByte(decimal feePerByteSatoshi)
        {
            FeePerByteSatoshi = feePerByteSatoshi;
        }
    }
}
