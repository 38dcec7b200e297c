/*
 * Causes of Trezor device errors, each carrying a human-readable Description message; None has an
 * empty one.
 */
using System.ComponentModel;

namespace AssetManagement.UI.Common.Code;

public enum TrezorResponseErrorIssue
{
    [Description("")] 
    None, 

    [Description("Error in Trezor API")]
    General, 

    [Description("Trezor Session Error - Remove device and re-try")]
    Session, 

    /// <summary>
    /// AddressNotPresent shares the "Incorrect Device" text with IncorrectDevice, so the
    /// description alone cannot tell the two apart.
    /// </summary>
    [Description("Incorrect Device")]
    AddressNotPresent, 

    [Description("Action Cancelled")]
    Cancelled,

    [Description("Not Authenticated")]
    AccessDenied,

    [Description("Incorrect Device")]
    IncorrectDevice,

    [Description("Trezor Version Error - Press Cntrl and F5 to refresh page")]
    WrongConnectVersion,

    [Description("Please ensure Trezor Bridge is running")] 
    Network,

    [Description("Disconnected")] 
    Disconnected,

}
