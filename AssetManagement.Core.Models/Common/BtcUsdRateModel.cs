/*
 * Holds one bitcoin-to-dollar rate together with its timestamp.
 */
namespace AssetManagement.Core.Models.Common
{
    public class BtcUsdRateModel
    {
        public DateTime TimeStamp { get; set; }
        public decimal Rate { get; set; }
    }
}
