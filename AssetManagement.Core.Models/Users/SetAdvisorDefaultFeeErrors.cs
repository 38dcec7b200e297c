/*
 * Fee-range errors 0 and 1, each with a Description label; BelowMinimum is the default.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.Users
{
    public enum SetAdvisorDefaultFeeErrors
    {
        [Description("Below Minimum")]
        BelowMinimum = 0,
        [Description("Above Maximum")]
        AboveMaximum = 1,
    }
}
