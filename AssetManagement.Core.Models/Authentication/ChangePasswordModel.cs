namespace AssetManagement.Core.Models.Authentication
{
    /// <summary>
    /// A password change; the fields follow UserChangePasswordValidationErrors.
    /// </summary>
    public class ChangePasswordModel
    {
        public string Email { get; set; }
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmNewPassword { get; set; }
    }
}
