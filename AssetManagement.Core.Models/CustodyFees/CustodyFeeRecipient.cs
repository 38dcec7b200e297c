/*
 * Fee recipients 1 to 3; AdvisorReferrer alone lacks a Description label.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.CustodyFees
{
    public enum CustodyFeeRecipient
    {
        [Description("Advisor")]
        Advisor =  1,
        [Description("GalmeNo")]
        Galmeno = 2,
        AdvisorReferrer = 3
    }
}
