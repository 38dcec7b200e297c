/*
 * Password-reset failure codes numbered 1 to 4; 0 matches none.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum UserForgotPasswordValidationErrors
    {
        EmailIsNull = 1,
        PasswordResetTokenIsNull = 2,
        NewPasswordIsNull = 3,
        PasswordDoNotMatch = 4
    }
}
