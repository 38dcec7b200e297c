/*
 * Background job kinds numbered from 1, so 0 matches no member.
 */
namespace AssetManagement.Core.Models.BackgroundProcesses
{
    public enum WalletBackgroundProcessType
    {
        UpdateBalances = 1,
        CalculateCustodyFee = 2
    }
}
