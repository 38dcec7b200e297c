/*
 * Declares an empty block type whose only member is a parameterless constructor.
 */
namespace AssetManagement.Core.Models.Blockchain
{
    public class BitcoinBlock
    {
        public BitcoinBlock()
        {
        }
    }
}
