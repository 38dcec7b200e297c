/*
 * Defines the base user record that the advisor and client models extend, with required names and
 * email. It controls which fields System.Text.Json emits. A separate profile type carries one
 * signing-key setup flag.
 */
using AssetManagement.Core.Models.Wallet;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace AssetManagement.Core.Models.Users
{
    public class UserModel: ModelBase
    {
        /// <summary>
        /// Id, PhoneNumber, PhoneNumberConfirmed and CountryCode are ignored in both directions by
        /// System.Text.Json, while PublicId is serialized.
        /// </summary>
        [JsonIgnore]
        public string Id { get; set; }

        public int PublicId { get; set; }

        /// <summary>
        /// Omitted from JSON output only while it is null.
        /// </summary>
        [JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault)]
        public string ReferringAdvisorUserId { get; set; }

        public UserType UserType { get; set; }

        [Required]
        public string FirstName { get; set; }
        [Required]
        public string LastName { get; set; }

        [Required, EmailAddress]
        public string Email { get; set; }
        public bool EmailConfirmed { get; set; }

        [JsonIgnore]
        public string PhoneNumber { get; set; }
        [JsonIgnore]
        public bool PhoneNumberConfirmed { get; set; }

        [JsonIgnore]
        public string CountryCode { get; set; }

        /// <summary>
        /// Omitted while it holds DateTime.MinValue, the default for a DateTime that was never set.
        /// </summary>
        [JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault)]
        public DateTime SignedUpDateTimeUtc { get; set; }
    }

    public class UserProfileModel
    {
        public UserProfileModel() { }

        public bool HasSetupSigningKey{ get; set; }
    }

    
}
