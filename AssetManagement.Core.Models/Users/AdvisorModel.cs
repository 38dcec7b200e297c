/*
 * Extends the user model with advisor data: referral links, fee percent, key-lost status and
 * client counts. It also holds the fee receiving address with its hash, change time, change IP and
 * confirmation flag. AdvisorPastReceivingAddressModel copies the advisor's current receiving
 * address fields into a separate record through FromAdvisorModel.
 */
using AssetManagement.Core.Models.SigningKeys;
using System;
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorModel : UserModel
    {
        public string AdvisorUserId { get; set; }
        public string ReferredByAdvisorId { get; set; }

        public string UniqueUserCode { get; set; }

        public decimal DefaultManagementFeePercent { get; set; }


        /// <summary>
        /// Required applies whenever an AdvisorModel is validated, so a null or empty
        /// FeesReceivingAddress fails validation.
        /// </summary>
        [Required]
        public string FeesReceivingAddress { get; set; }
        public string FeesReceivingAddressHash { get; set; }

        public DateTime? FeesReceivingAddressLastChangedTimestamp { get; set; }

        public string FeesReceivingAddressLastChangedIpAddress { get; set; }

        public bool FeesReceivingAddressConfirmed { get; set; }

        public bool IsKeyLost { get; set; }

        public int ClientCountLive { get; set; }

        public int ClientCountPending { get; set; }
    }

    public class AdvisorPastReceivingAddressModel
    {
        public int Id { get; set; }
        public string AdvisorUserId { get; set; }
        public string ReceivingAddress { get; set; }

        public string ReceivingAddressHash { get; set; }
        public DateTime ReceivingAddressTimestamp { get; set; }

        public string ReceivingAddressIp { get; set; }


        /// <summary>
        /// Copies five address-related fields and leaves Id untouched. A null advisor throws
        /// NullReferenceException.
        /// </summary>
        public void FromAdvisorModel(AdvisorModel advisor)
        {
            AdvisorUserId = advisor.AdvisorUserId;
            ReceivingAddress = advisor.FeesReceivingAddress;
            ReceivingAddressHash= advisor.FeesReceivingAddressHash;
            ReceivingAddressIp = advisor.FeesReceivingAddressLastChangedIpAddress;
            // Value throws InvalidOperationException when the advisor's last-changed timestamp is
            // null, so that timestamp must be set before this call.
            ReceivingAddressTimestamp = advisor.FeesReceivingAddressLastChangedTimestamp.Value;

        }
    }
}
