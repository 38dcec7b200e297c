/*
 * Adds a health alert name to the base notification fields.
 */
namespace AssetManagement.Core.Models.Notifications
{
    public class NotifyHealthAlertModel : UserNotificationBaseModel
    {
        public string HealthAlertName { get; set; } = default!;
        public NotifyHealthAlertModel()
        {
        }
    }
}
