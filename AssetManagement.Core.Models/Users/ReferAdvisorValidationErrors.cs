/*
 * Referral failure codes 0 to 3; AdvisorAlreadyRegistered is the default value.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum ReferAdvisorValidationErrors
    {
        AdvisorAlreadyRegistered = 0,
        EmailRequired = 1,
        FirstnameRequired = 2,
        LastnameRequired = 3
    }
}
