/*
 * Pairs a filter type with the block height it compares against.
 */
namespace AssetManagement.Core.Models.Common
{
    public class BlockHeightFilterModel
    {
        public BlockHeightFilterType FilterType { get; set; }
        public int Height { get; set; }
    }
}
