/*
 * Carries one advisor's referral of another advisor. Email, first name and last name are required,
 * and the email is checked for address format when validated.
 */
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Users
{
    public class ReferAdvisorModel
    {
        public string ReferringAdvisorUserId { get; set; }

        [Required, EmailAddress]
        public string AdvisorEmail { get; set; }

        [Required]
        public string AdvisorFirstname { get; set; }

        [Required]
        public string AdvisorLastname{ get; set; }


    }
}
