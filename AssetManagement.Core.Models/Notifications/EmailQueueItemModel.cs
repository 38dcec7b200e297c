using AssetManagement.Core.Models.Users;

namespace AssetManagement.Core.Models.Notifications
{
    /// <summary>
    /// One pending e-mail on the queue, identified by user, user type and notification type.
    /// </summary>
    public class EmailQueueItemModel
    {
        public string UserId { get; set; } = default!;
        public UserType UserType { get; set; }
        public NotificationType NotificationType { get; set; }

        /// <summary>
        /// Time email was processed and added to queue
        /// </summary>
        public DateTime EnqueTimestamp { get; set; }
        /// <summary>
        /// MessageId and PopReceipt stay null until the item has been read back from the queue.
        /// </summary>
        public string? MessageId { get; set; }
        public string? PopReceipt { get; set; }

        /// <summary>
        /// Only transaction emails have this value
        /// </summary>
        public int? TransactionId { get; set; }
    }
}
