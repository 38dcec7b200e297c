/*
 * Declares a memberless type with only an empty constructor and no base class.
 */
namespace AssetManagement.Core.Models.Notifications
{
    public class VerifyMobileSMSNotificationModel
    {
        public VerifyMobileSMSNotificationModel()
        {
        }
    }
}
