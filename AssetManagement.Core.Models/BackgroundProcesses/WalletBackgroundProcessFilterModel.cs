/*
 * Holds an optional process type; null leaves that criterion unset.
 */
namespace AssetManagement.Core.Models.BackgroundProcesses
{
    public class WalletBackgroundProcessFilterModel
    {
        public WalletBackgroundProcessType? ProcessType { get; set; }
    }
}
