/*
 * User model that adds an AdminUserId string to what UserModel provides.
 */
namespace AssetManagement.Core.Models.Users
{
    public class AdminModel : UserModel
    {
        public string AdminUserId { get; set; }
    }

}
