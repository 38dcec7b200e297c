/*
 * Email-confirmation failures numbered 1 to 3; 0 matches none.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum UserConfirmEmailValidationErrors
    {
        EmailAlreadyConfirmed = 1,
        Failed = 2,
        TwoFactorTokenIsNull = 3
    }
}
