/*
 * Defines the result shape for Trezor device calls and maps a Trezor error message to a
 * TrezorResponseErrorIssue by substring match, in the same way as the Ledger helper.
 */
namespace AssetManagement.UI.Common.Code
{
    public class TrezorReponseModel
    {
        /// <summary>
        /// Starts false; the helper sets only ErrorType, so Success and Error keep their defaults.
        /// </summary>
        public bool Success { get; set; } = false;
        public string Error { get; set; }
        public TrezorResponseErrorIssue ErrorType { get; set; }
    }

    public class TrezorConfirmKeyResponseModel : TrezorReponseModel
    {
        public bool AddressConfirmed { get; set; } = false;
    }

    public static class TrezorResponseHelper
    {
        // Potential Errors: https://github.com/trezor/connect/blob/524d6526a1e3a58fd9f9be7b63a974e619d32cba/src/js/constants/errors.js
        public static TrezorReponseModel HandleConfirmAddressResponse(string error)
        {
            // error must not be null, since Contains is called on it. Tests run in order and the
            // first match wins. The match is case-sensitive, so "Action cancelled by user" is not
            // caught by the "Cancelled" test and reaches its own test further down, which also
            // maps it to Cancelled.
            var res = new TrezorReponseModel();
            res.ErrorType = TrezorResponseErrorIssue.None;

            if (error.Contains("Can't encode address"))
            {
                res.ErrorType = TrezorResponseErrorIssue.AddressNotPresent;
            }
            else if (error.Contains("Pubkey not found in multisig script"))
            {
                // Three different messages about keys, key paths and output compilation all map to
                // IncorrectDevice.
                res.ErrorType = TrezorResponseErrorIssue.IncorrectDevice;
            }
            else if (error.Contains("Forbidden key path"))
            {
                res.ErrorType = TrezorResponseErrorIssue.IncorrectDevice;
            }
            else if (error.Contains("Failed to compile output"))
            {
                res.ErrorType = TrezorResponseErrorIssue.IncorrectDevice;
            }
            else if (error.Contains("Popup closed"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Cancelled;
            }
            else if (error.Contains("Device call in progress"))
            {
                // Messages about a call already in progress, another window and lost or wrong
                // sessions all share the Session category.
                res.ErrorType = TrezorResponseErrorIssue.Session;
            }
            else if (error.Contains("Device is used in another window"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Session;
            }
            else if (error.Contains("Cancelled"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Cancelled;
            }
            else if (error.Contains("other call in progress"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Session;
            }
            else if (error.Contains("device disconnected during action"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Disconnected;
            }
            else if (error.Contains("Permissions not granted"))
            {
                res.ErrorType = TrezorResponseErrorIssue.AccessDenied;
            }
            else if (error.Contains("wrong previous session"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Session;
            }
            else if (error.Contains("session not found"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Session;
            }
            else if (error.Contains("Output change script_type should be set to PAYTOMULTISIG"))
            {
                // This message maps to WrongConnectVersion rather than IncorrectDevice.
                res.ErrorType = TrezorResponseErrorIssue.WrongConnectVersion;
            }
            else if (error.Contains("Network request failed"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Network;
            }
            else if (error.Contains("Transport is missing"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Network;
            }
            else if (error.Contains("Action cancelled by user"))
            {
                res.ErrorType = TrezorResponseErrorIssue.Cancelled;
            }
            else
            {
                // Messages that match no test are rethrown as a plain Exception carrying the
                // original text.
                throw new System.Exception(error);
            }

            return res;
        }
    }
}
