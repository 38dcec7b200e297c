/*
 * Pin input whose Required attribute fails validation on a null, empty or whitespace-only pin.
 */
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Authentication
{
    public class ConfirmEmailModel
    {
        [Required(ErrorMessage = "Pin is required.")]
        public string TwoFactorPin { get; set; }
    }
}
