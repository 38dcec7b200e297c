/*
 * Defines the result shape for Ledger device calls and maps a Ledger error message to a
 * LedgerResponseErrorIssue by substring match, so the UI can show a category instead of the raw
 * text.
 */
namespace AssetManagement.UI.Common.Code
{
    public class LedgerResponseModel
    {
        /// <summary>
        /// Starts false; HandleLedgerResponse sets neither this nor Error, and fills only
        /// ErrorType.
        /// </summary>
        public bool Success { get; set; } = false;
        public string Error { get; set; }
        public LedgerResponseErrorIssue ErrorType { get; set; }
    }

    /// <summary>
    /// Adds the outcome of an on-device address confirmation to the shared result fields.
    /// </summary>
    public class LedgerConfirmKeyResponseModel : LedgerResponseModel
    {
        public bool AddressConfirmed { get; set; } = false;
    }

    public static class LedgerResponseHelper
    {
        public static LedgerResponseModel HandleLedgerResponse(string error)
        {
            // error must not be null, since Contains is called on it. Tests run in order and the
            // first case-sensitive match wins; for example, text containing "Security not
            // satisfied" gives EnsureDeviceReady. Text that matches no test is rethrown as a plain
            // Exception with the same message, so unknown Ledger errors still reach the caller.
            var res = new LedgerResponseModel();
            res.ErrorType = LedgerResponseErrorIssue.None;

            if (error.Contains("Access denied to use Ledger device"))
            {
                res.ErrorType = LedgerResponseErrorIssue.EnsureDeviceConnected;
            }

            else if (error.Contains("Ledger device: Condition of use not satisfied (denied by the user?)"))
            {
                res.ErrorType = LedgerResponseErrorIssue.UserCancelled;
            }
            else if (error.Contains("Security not satisfied"))
            {
                res.ErrorType = LedgerResponseErrorIssue.EnsureDeviceReady;
            }
            else if (error.Contains("UNKNOWN_ERROR (0x6511)"))
            {
                res.ErrorType = LedgerResponseErrorIssue.EnsureCorrectApp;
            }
            else if (error.Contains("UNKNOWN_ERROR (0x6d02)"))
            {
                res.ErrorType = LedgerResponseErrorIssue.EnsureDeviceReady;
            }
            else if (error.Contains("dongle locked or have invalid access rights"))
            {
                res.ErrorType = LedgerResponseErrorIssue.EnsureDeviceReady;
            }
            else if (error.Contains("Cannot read properties of undefined"))
            {
                res.ErrorType = LedgerResponseErrorIssue.UserCancelled;
            }
            else
            {
                throw new System.Exception(error);
            }

            return res;
        }
    }
}
