/*
 * Network choices numbered from 1, so an unset value matches none.
 */
namespace AssetManagement.Core.Models.Blockchain
{
    public enum BitcoinNetwork
    {
        MainNet = 1,
        TestNet = 2,
        RegTest = 3
    }
}
