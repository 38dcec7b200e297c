/*
 * Authenticator check failures numbered 0 to 3; PinRequired is the default value, and
 * NoUserIdProvided alone has no Description label.
 */
using System.ComponentModel;

namespace AssetManagement.Core.Models.TwoFactor
{
    public enum GoogleAuthVerifyFailedReasons
    {
        [Description("Pin Required")]
        PinRequired = 0,
        [Description("Invalid Pin")]
        InvalidPin = 1,
        NoUserIdProvided = 2,
        [Description("Two Factor Auth Disabled")]
        AuthenticatorNotEnabled = 3

    }
}
