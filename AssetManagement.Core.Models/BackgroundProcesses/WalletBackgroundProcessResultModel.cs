/*
 * Summary of one wallet background run, with FailedItems created empty by the constructor.
 */
using System;
using System.Collections.Generic;

namespace AssetManagement.Core.Models.BackgroundProcesses
{
    public class WalletBackgroundProcessResultModel
    {
        public int Id { get; set; }
        public DateTime Timestamp { get; set; }
        public int RecordsProcessedCount { get; set; }
        public int RecordsWithIssueCount { get; set; }
        /// <summary>
        /// BackgroundProcessTypeId and ProcessType are separate properties; nothing here keeps them
        /// in step, nor keeps RecordsWithIssueCount equal to FailedItems.Count.
        /// </summary>
        public int BackgroundProcessTypeId { get; set; }
        public WalletBackgroundProcessType ProcessType { get; set; }
        public List<WalletBackgroundProcessedFailedItemModel> FailedItems { get; set; }

        public WalletBackgroundProcessResultModel()
        {
            FailedItems = new List<WalletBackgroundProcessedFailedItemModel>();
        }
    }

}
