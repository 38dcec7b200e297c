/*
 * One labelled error, numbered 0, so the default value equals it.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.Users
{
    public enum UpdateAdvisorFeesReceiveAddressErrors
    {
        [Description("Invalid Bitcoin Address")]
        InvalidBitcoinAddress = 0
    }
}
