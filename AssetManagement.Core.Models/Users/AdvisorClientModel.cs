/*
 * Holds an advisor-client link with its timestamp, management fee percent and IsCurrent flag. Two
 * request shapes follow, for setting an advisor's default fee and fee receiving address.
 */
using AssetManagement.Core.Models.Wallet;
using System;
using System.ComponentModel.DataAnnotations;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorClientModel
    {
        public int Id { get; set; }
        public string AdvisorUserId { get; set; }
        public string ClientUserId { get; set; }

        public DateTime Timestamp { get; set; }

        public decimal ManagementFeePercent { get; set; }

        public bool IsCurrent { get; set; }
    }

    public class SetAdvisorFeeModel
    {
        public string AdvisorUserId { get; set; }
        [Required]
        public decimal DefaultManagementFeePercent { get; set; }
    }
    public class SetAdvisorFeeReceivingAddressModel
    {
        public string AdvisorUserId { get; set; }        

        [Required]
        public string FeesReceivingAddress { get; set; }

    }

}
