/*
 * Carries an advisor's client invitation. Email, first name and last name are required, and the
 * email is checked for address format when validated.
 */
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorClientInviteModel
    {
        public string  AdvisorUserId { get; set; }

        [Required,EmailAddress]
        public string ClientEmail { get; set; }

        [Required]
        public string ClientFirstname { get; set; }

        [Required]
        public string ClientLastname { get; set; }
    }
}
