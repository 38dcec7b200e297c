/*
 * Single-field input whose Required attribute rejects a missing or blank email.
 */
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Authentication
{
    public class SendForgotPasswordModel
    {
        [Required(ErrorMessage = "Email is required.")]
        public string UserEmail { get; set; }
    }
}
