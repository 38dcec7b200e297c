/*
 * Outcome of a lost-authenticator reset: a success flag and one error string.
 */
namespace AssetManagement.Core.Models.Authentication
{
    public class ResetLostTwoFactorAuthenticatorResponseModel
    {
        public bool Succeeded { get; set; }
        public string Error { get; set; }
    }
}
