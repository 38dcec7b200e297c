/*
 * Reset-password form input; every field is Required, and validation also demands that the
 * confirmation equals the new password.
 */
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Authentication
{
    public class ForgotPasswordModel
    {
        [Required(ErrorMessage = "Email is required.")]
        public string UserEmail { get; set; }

        [Required(ErrorMessage = "Password reset token is required.")]
        public string PasswordResetToken { get; set; }

        [Required(ErrorMessage = "New password is required.")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Compare finds NewPassword by its name string, so renaming that property without updating
        /// the string breaks the match check.
        /// </summary>
        [Required(ErrorMessage = "Confirm new password is required.")]
        [Compare("NewPassword", ErrorMessage = "The password and confirmation password do not match.")]
        public string ConfirmNewPassword { get; set; }
    }
}
