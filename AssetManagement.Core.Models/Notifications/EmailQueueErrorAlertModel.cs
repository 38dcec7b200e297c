/*
 * Alert payload with failure counts per notification type and error messages; the empty
 * constructor leaves both collections null.
 */
namespace AssetManagement.Core.Models.Notifications
{
    public class EmailQueueErrorAlertModel : UserNotificationBaseModel
    {
        public Dictionary<NotificationType, int> FailedTypeCount { get; set; } = default!;
        public List<string> ErrorMessages { get; set; } = default!;
        public EmailQueueErrorAlertModel()
        {
        }
    }
}
