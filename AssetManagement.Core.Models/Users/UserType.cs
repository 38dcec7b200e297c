/*
 * The three UserRole numbers plus System at 4, with Administrator standing where UserRole has
 * Admin.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum UserType
    {
        Administrator = 1, 
        Advisor = 2,
        Client = 3,
        System = 4
    }
}
