/*
 * Comparison operator for block-height filters; EqualTo is 0 and so the default.
 */
namespace AssetManagement.Core.Models.Common
{
    public enum BlockHeightFilterType
    {
        EqualTo = 0,
        GreaterThan = 1,
        GreaterThanOrEqualTo = 2,
        LessThan = 3,
        LessThanOrEqualTo = 4
    }
}
