/*
 * Roles 1 to 3, matching the UserType numbers for Administrator, Advisor and Client.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum UserRole
    {
        Admin = 1, 
        Advisor = 2,
        Client = 3
    }
}
