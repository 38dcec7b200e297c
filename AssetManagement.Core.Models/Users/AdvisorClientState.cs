/*
 * PendingKey is 1, and Ready, given no number, follows as 2.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum AdvisorClientState
    {
        PendingKey = 1,
        Ready
    }
}
