/*
 * Adds a client name to the base notification fields; it starts null until assigned.
 */
namespace AssetManagement.Core.Models.Notifications
{
    public class NotifyClientLostKeyProcessInitiatedModel : UserNotificationBaseModel
    {
        public string ClientName { get; set; } = default!;

        public NotifyClientLostKeyProcessInitiatedModel()
        {
        }
    }
}
