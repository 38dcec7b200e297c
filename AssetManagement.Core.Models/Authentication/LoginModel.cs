using AssetManagement.Core.Models.Users;
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Authentication
{
    /// <summary>
    /// Sent for every login step: password, second-factor PIN, and the device-signed reset of a lost authenticator.
    /// </summary>
    public class LoginModel
    {
        [Required(ErrorMessage = "Email is required.")]
        public string Email { get; set; }

        [Required(ErrorMessage = "Password is required.")]
        public string Password { get; set; }

        /// <summary>
        /// Not [Required]: the password form validates this same model before any PIN exists.
        /// </summary>
        public string TwoFactorPin { get; set; }

        public string SignaturePin { get; set; }
        public string AuthenticatorSecret { get; set; }
        public string Signature { get; set; }
        public UserType UserPortal { get; set; }
        public DateTime ClientTime { get; set; }
    }
}
