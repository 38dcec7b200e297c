/*
 * Admin is 1; Advisor and Client follow implicitly as 2 and 3.
 */
namespace AssetManagement.Core.Models.Users
{
    public enum ForgotPasswordOrigin
    {
        Admin = 1,
        Advisor,
        Client
    }
}
