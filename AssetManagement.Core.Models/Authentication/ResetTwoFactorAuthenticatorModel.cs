/*
 * Holds a new authenticator setup, a success flag, a signing pin and numeric values;
 * ThirdDerivation is nullable, so unlike the other ints its absence differs from zero.
 */
using AssetManagement.Core.Models.TwoFactor;

namespace AssetManagement.Core.Models.Authentication
{
    public class ResetTwoFactorAuthenticatorModel
    {
        public GoogleAuthSetupModel NewGoogleAuthSetup { get; set; }
        public bool Successful { get; set; }
        public string TwoFactorSigningPin { get; set; }
        public int Bip { get; set; }
        public int FirstDerivation { get; set; }
        public int SecondDerivation { get; set; }
        public int? ThirdDerivation { get; set; }
    }
}
