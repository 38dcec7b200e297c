/*
 * Invite failure codes 0 to 3; EmailRequired is 0 and so the default.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum AdvisorClientInviteValidationErrors
    {
        EmailRequired = 0,
        FirstnameRequired = 1,
        LastnameRequired = 2,
        AdvisorSigningKeyNotSet = 3
    }
}
