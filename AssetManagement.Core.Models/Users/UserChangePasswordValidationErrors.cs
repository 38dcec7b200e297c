/*
 * Password-change failure codes numbered 1 to 5 with no labels; 0 matches none.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum UserChangePasswordValidationErrors
    {
        EmailIsNull = 1,
        CurrentPasswordIsNull = 2,
        NewPasswordIsNull = 3,
        IncorrectCurrentPassword = 4,
        NewPasswordConfirmationDoesNotMatch = 5
    }
}
