namespace AssetManagement.Core.UnitConversions
{
    /// <summary>
    /// Bitcoin and satoshi amounts; one bitcoin is 100,000,000 satoshis.
    /// </summary>
    public static class BitcoinUnitConversions
    {
        private const decimal SatoshisPerBitcoin = 100_000_000m;

        public static decimal SatoshisToBitcoin(decimal satoshis)
        {
            return satoshis / SatoshisPerBitcoin;
        }

        /// <summary>
        /// Whole satoshis, so ToString() gives an integer string ("50000000" for 0.5 BTC).
        /// </summary>
        public static long BitcoinToSatoshis(decimal bitcoin)
        {
            return (long)decimal.Round(bitcoin * SatoshisPerBitcoin);
        }
    }
}
