/*
 * Data shapes for a candle-chart payload. A root object holds a data object, whose ohlc list
 * carries one item per candle. Every price, volume and timestamp is kept as a string.
 */
using System.Collections.Generic;

namespace AssetManagement.Core.Models
{
    public class BitcoinCandleChartData
    {
        public List<BitcoinCandleChartDataItem> ohlc { get; set; }
    }

    public class BitcoinCandleChartDataItem
    {
        public string close { get; set; }
        public string high { get; set; }
        public string low { get; set; }
        public string open { get; set; }
        public string timestamp { get; set; }
        public string volume { get; set; }
    }

    public class BitcoinCandleChartRoot
    {
        public BitcoinCandleChartData data { get; set; }
    }

}
