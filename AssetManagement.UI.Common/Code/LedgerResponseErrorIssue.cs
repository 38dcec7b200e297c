/*
 * Causes of Ledger device errors, each carrying a human-readable Description; None has an empty
 * description.
 */
using System.ComponentModel;

namespace AssetManagement.UI.Common.Code;

public enum LedgerResponseErrorIssue
{
    [Description("")]
    None,
    [Description("Ensure device is connected")]
    EnsureDeviceConnected,
    [Description("User cancelled")]
    UserCancelled,
    [Description("Ensure device is ready")]
    EnsureDeviceReady,
    [Description("Ensure correct bitcoin app is open on device")]
    EnsureCorrectApp
}
