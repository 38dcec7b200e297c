/*
 * Registration failure codes numbered 1 to 12, every one with a Description label; 0 matches no
 * member.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.Users
{
    public enum UserRegisterValidationErrors
    {
        [Description("Email exists")]
        EmailAddressExists = 1,
        [Description("Phone number exists")]     
        PhoneNumberExists = 2,
        [Description("Email required")]
        EmailAddressRequired = 3,
        [Description("Firstname required")]
        FirstnameRequired = 4,
        [Description("Lastname required")]
        LastnameRequired = 5,
        /// <summary>
        /// Codes 6, 7, 11 and 12 concern the chosen advisor's code or key rather than the
        /// registrant's own details.
        /// </summary>
        [Description("Advisor code required")]
        AdvisorUniqueCodeRequired = 6, 
        [Description("Advisor code not found")]
        AdvisorUniqueCodeNotFound = 7,
        [Description("Phone number required")]
        PhoneNumberRequired = 8,
        [Description("Invalid phone number")]
        PhoneNumberNotValid = 9,
        [Description("Cannot register as own advisor")]
        AdvisorCannotRegisterAsOwnClient = 10,
        [Description("Advisor has not yet added their HD")]
        AdvisorKeyNotSet = 11,
        /// <summary>
        /// AdvisorKeyLost here is 12, while CreateTransactionValidationErrors has its own
        /// AdvisorKeyLost at 31.
        /// </summary>
        [Description("Advisor key lost, please select a different advisor")]
        AdvisorKeyLost = 12,
    }
}
