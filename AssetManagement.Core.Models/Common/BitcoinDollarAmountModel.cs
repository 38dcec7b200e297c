
/*
 * Pairs a bitcoin amount with a dollar rate; DollarAmount rounds their product to cents, e.g. 0.5
 * × 30123.456 = 15061.728 → 15061.73.
 */
namespace AssetManagement.Core.Models.Common
{
    public record BitcoinDollarAmountModel(decimal BitcoinAmount, decimal BitcoinDollarRate)
    {
        public decimal DollarAmount
        {
            get { return decimal.Round(BitcoinAmount * BitcoinDollarRate, 2); }
        } 
    }
}
