/*
 * One wallet that failed during a background run, with its failure reason as free text.
 */
namespace AssetManagement.Core.Models.BackgroundProcesses
{
    public class WalletBackgroundProcessedFailedItemModel
    {
        public int Id { get; set; }
        public int WalletBackgroundProcessedId { get; set; }
        public int WalletId { get; set; }
        public string FailedReason { get; set; }
    }
}
