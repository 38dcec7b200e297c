/*
 * Pairs an authenticator secret key with a TOTP code entered against it.
 */
namespace AssetManagement.Core.Models.TwoFactor
{
    public class InitialGoogleAuthVerifyModel
    {
        public string SecretKey { get; set; }
        public string TotpCode { get; set; }
    }
}
